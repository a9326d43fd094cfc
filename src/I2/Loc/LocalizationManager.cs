using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        /// <summary>
        /// Returns the text to substitute for the named parameter.
        /// </summary>
        string GetParameterValue ( string Param );
    }

    /// <summary>
    /// AutoTranslated_All is 255, every bit of the byte, so it includes both other flags.
    /// </summary>
    public enum TranslationFlag : byte {AutoTranslated_Normal=1, AutoTranslated_Touch=2, AutoTranslated_All=255};

    public struct TranslationRequest
    {
        public string     Term;
        public string     Text;
        public string     LanguageCode;
        public string[]   TargetLanguagesCode;
        public string[]   Results;
    }

}
