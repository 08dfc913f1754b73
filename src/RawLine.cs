using UnityEngine;

/// <summary>
/// A scrolling line of the raw wave across its part of the screen, newest on the right.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class RawLine : MonoBehaviour {

	public float targetValue;
	public Rect normalizedRect;
	public int historySize = 200;
	public float maxValue = 2048; // the raw value at the top of the area
	public float cameraDistance = 10;

	private float[] history;
	private LineRenderer line;

	public void Awake () {
		history = new float[historySize];
		line = GetComponent(typeof(LineRenderer)) as LineRenderer;
		line.SetVertexCount(historySize);
	}

	public void Update () {
		System.Array.Copy(history, 1, history, 0, history.Length - 1);
		history[history.Length - 1] = targetValue;

		for( int i = 0; i < history.Length; i++ ) {
			float x = (normalizedRect.x + normalizedRect.width * i / (history.Length - 1)) * Screen.width;
			float y = (normalizedRect.y + normalizedRect.height * (0.5f + 0.5f * Mathf.Clamp(history[i] / maxValue, -1, 1))) * Screen.height;
			line.SetPosition(i, Camera.main.ScreenToWorldPoint(new Vector3(x, y, cameraDistance)));
		}
	}
}
