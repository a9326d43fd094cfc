using UnityEngine;
using System;

namespace I2.Loc
{
    /// <summary>
    /// None is 0, the default mode.
    /// </summary>
    public enum eSpreadsheetUpdateMode {None, Replace, Merge, AddNewTerms};

    /// <summary>
    /// Values follow declaration order, with Text at 0.
    /// </summary>
    public enum eTermType {
        Text, Font,
        Texture, AudioClip, GameObject,
        Sprite,  Material,  TK2dFont, TK2dCollection, TextMeshPFont, Object}

    public enum eTransTag_Input  {Any, PC, Touch};
    public enum eTransTag_Plural {Any, Zero, One, Many};

    public enum eLanguageDataFlags
    {
        /// <summary>
        /// Single bit flag. Zero means no flags set.
        /// </summary>
        DISABLED    = 0x01
    }

	#region Interfaces

    /// <summary>
    /// This indirection is used when Localization asks for resources as it allow the option,
    /// of loading the resources first from a bundle and fallback on Resources if not found.
    /// It is necessary to overwrite  the behaviour of what the managers load( e.g. from Resources,
    /// AssetBundles, DB, etc) without touching the UI components logic.
    /// For example:
    ///             I2.Loc.ResourceManager.pInstance = new MyResourceManager ( I2.Loc.ResourceManager.pInstance );
    /// </summary>
    public interface IResourceManager_Bundles
	{
		/// <summary>
		/// T is limited to UnityEngine.Object, so only Unity assets can be requested.
		/// </summary>
		T LoadFromBundle<T>(string path) where T : UnityEngine.Object;
	}
	#endregion
}
