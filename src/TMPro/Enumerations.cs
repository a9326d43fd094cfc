/*
 * Defines TextMesh Pro option sets: font weights from 100 to 900, caret side, bit-valued font
 * styles, masking kind and offset units, and distance-transform progress states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    // Font Weights
    public enum FontWeights
    {
        Thin = 100,
        ExtraLight = 200,
        Light = 300,
        Normal = 400,
        Medium = 500,
        SemiBold = 600,
        Bold = 700,
        Heavy = 800,
        Black = 900
    }

        public enum CaretPosition
        {
            None,
            Left,
            Right
        }

    /// <summary>
    /// Each style is its own bit, so styles combine with bitwise OR: Bold | Underline gives 0x5,
    /// and Normal (0) means no bits set.
    /// </summary>
    public enum FontStyles
    {
        Normal = 0x0,
        Bold = 0x1,
        Italic = 0x2,
        Underline = 0x4,
        LowerCase = 0x8,
        UpperCase = 0x10,
        SmallCaps = 0x20,
        Strikethrough = 0x40,
        Superscript = 0x80,
        Subscript = 0x100,
        Highlight = 0x200
    }


    // Masking Types
    public enum MaskingTypes
    {
        MaskOff = 0,
        MaskHard = 1,
        MaskSoft = 2
    }

    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }

    /// <summary>
    /// Parameter type to query from the Compute_DistanceTransform_EventHandler
    /// </summary>
    public enum Compute_DistanceTransform_EventTypes { Processing, Completed }
}
