using UnityEngine;

/// <summary>
/// Eight bars, delta first, each as high as its log10 band power and tinted with its bar colour.
/// </summary>
public class PowerSpectrumGraph : MonoBehaviour {

	public Rect normalizedRect;
	public Texture2D barTexture;
	public float maxValue = 7; // the log10 band power of a full bar
	public float[] values = new float[8];
	public Color[] barColors = new Color[8];

	/// <summary>
	/// Each bar's column in GUI pixels, left to right.
	/// </summary>
	public Rect[] getPowerRects () {
		Rect[] rects = new Rect[barColors.Length];
		float width = normalizedRect.width * Screen.width / rects.Length;
		for( int i = 0; i < rects.Length; i++ )
			rects[i] = new Rect(normalizedRect.x * Screen.width + i * width, normalizedRect.y * Screen.height, width, normalizedRect.height * Screen.height);
		return rects;
	}

	public void OnGUI () {
		GUI.depth = 5;

		Rect[] rects = getPowerRects();
		for( int i = 0; i < rects.Length; i++ ) {
			// Bars grow from the bottom of their column, with a fifth of the column left as a gap
			float height = rects[i].height * Mathf.Clamp(values[i] / maxValue, 0, 1);
			GUI.color = barColors[i];
			GUI.DrawTexture(new Rect(rects[i].x + rects[i].width * 0.1f, rects[i].y + rects[i].height - height, rects[i].width * 0.8f, height), barTexture);
		}
	}
}
