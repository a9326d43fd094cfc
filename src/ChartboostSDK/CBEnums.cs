namespace ChartboostSDK
{
	/* SDK errors related to user interactions */
	public enum CBClickError
	{
		/// <summary>
		/// Values are explicit, so reordering members keeps their numbers.
		/// </summary>
		UriInvalid              = 0, 
		UriUnrecognized         = 1,
		AgeGateFailure          = 2,
		Internal                = 3
	};
	
	/* Level types used when analytics event */
	public enum CBLevelType
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is not a level type.
		/// </summary>
		HIGHEST_LEVEL_REACHED   = 1,
		CURRENT_AREA            = 2,
		CHARACTER_LEVEL         = 3,
		OTHER_SEQUENTIAL        = 4,
		OTHER_NONSEQUENTIAL     = 5
	};

	// Specify how the SDK should behave with respect to the device's status bar.
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Ignore is 0, the default for an unset field.
		/// </summary>
		Ignore          = 0, // An SDK implicitly set <status bar hidden> flag will be ignored.
		RespectButtons  = 1, // Show/Hide the StatusBar , per internal button's needs.
		Respect         = 2, // Always respect the Show/Hide of the Status Bar as implied by the SDK.
	}
}
