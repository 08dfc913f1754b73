using UnityEngine;

public class LayoutHelper {

	/// <summary>
	/// Maps a layout made for 1024x640 onto the screen.
	/// </summary>
	public static Matrix4x4 PlacementMatrix () {
		return Matrix4x4.Scale(new Vector3(Screen.width / 1024f, Screen.height / 640f, 1));
	}
}
