using UnityEngine;
using DG.Tweening;

public enum HintArrowDirection
{
    /// <summary>
    /// Values follow declaration order, starting with Left at 0.
    /// </summary>
    Left, Right, Up, Down
}
