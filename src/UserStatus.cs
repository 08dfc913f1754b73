using UnityEngine;

/// <summary>
/// Flags that the screens set and read to stay out of each other's way.
/// </summary>
public class UserStatus {

	public static bool hasBannerDisplayed;
	public static bool isMenuDisplayed;
	public static bool isHelpEnabled;
	public static bool isMouseIdle;
	public static bool isAdvancedModeEnabled;
}
