/*
 * Internal contract for driving a value by a progress fraction and checking whether its target is
 * valid.
 */
using UnityEngine;


namespace TMPro
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
    }
}
