/*
 * Sets the engine's target frame rate from frameRate on every frame and can show the measured
 * rate.
 */
using UnityEngine;

public class FramerateLimiter : MonoBehaviour {

	public float frameRate = 60;
	public bool enableFrameRateDisplay = false;

	private int frames;
	private float measureStartTime;
	private float measuredFrameRate;

	public void Update () {
		// The cast truncates, so 59.9 becomes 59.
		Application.targetFrameRate = (int)frameRate;

		// Frames a second, measured over each second
		frames++;
		if( Time.time - measureStartTime >= 1 ) {
			// For example, 61 frames over 1.02 seconds give 59.8.
			measuredFrameRate = frames / (Time.time - measureStartTime);
			frames = 0;
			measureStartTime = Time.time;
		}
	}

	public void OnGUI () {
		if( enableFrameRateDisplay ) GUI.Label(new Rect(10, Screen.height - 30, 200, 20), measuredFrameRate.ToString("0.0") + " fps");
	}
}
