/*
 * Serializable record of font asset generation options: source path, sizing, padding, packing
 * mode, atlas size, character set, style, render mode and kerning. Most of these are stored as
 * plain integers.
 */
namespace TMPro
{
    [System.Serializable]
    public struct FontCreationSetting
    {
        public string fontSourcePath;
        public int fontSizingMode;
        public int fontSize;
        public int fontPadding;
        public int fontPackingMode;
        public int fontAtlasWidth;
        public int fontAtlasHeight;
        public int fontCharacterSet;
        public int fontStyle;
        public float fontStlyeModifier;
        public int fontRenderMode;
        public bool fontKerning;
    }
}
