/*
 * Two pocket modes, additive or subtractive, with Additive as the zero default.
 */
using ForieroEngine.Extensions;
using UnityEngine;

public enum SoundPocketType
{
    Additive,
    Subtractive
}
