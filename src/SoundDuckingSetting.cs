/*
 * Whether ducking applies to no sound, only effects, only music, or all sound.
 */
using DG.Tweening;
using UnityEngine;

public enum SoundDuckingSetting
{
    DoNotDuck,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll
}
