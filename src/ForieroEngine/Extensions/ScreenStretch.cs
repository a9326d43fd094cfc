using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ForieroEngine.Extensions
{
    public enum ScreenStretch
    {
        /// <summary>
        /// None is 0, the default for an unset field.
        /// </summary>
        None,
        Width,
        Height,
        Both,
        FitToWidth,
        FitToHeight
    }

}
