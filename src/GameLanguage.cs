public enum GameLanguage
{
    /// <summary>
    /// AutoDetect is 0, so an unset field means auto-detect.
    /// </summary>
    AutoDetect,
    English,
    Frech,
    German,
    Portuguese,
    Spanish,
    Italian,
    Dutch
}
