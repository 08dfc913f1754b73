/*
 * Shows the driver's latest headset values as a column of labels in a fixed screen area while
 * enableDebugOutput is set; the driver is looked up once, at Start, on this same object.
 */
using UnityEngine;

/// <summary>
/// The headset's values as text, while enabled. Sits on the "ThinkGear" object beside its driver.
/// </summary>
public class DebugOutput : MonoBehaviour {

	public bool enableDebugOutput = false;

	private DataController thinkGearClient;

	public void Start () {
		thinkGearClient = GetComponent(typeof(DataController)) as DataController;
	}

	public void OnGUI () {
		if( !enableDebugOutput ) return;

		// Reading headsetData on every GUI call picks up the new object the driver creates when it
		// disconnects.
		HeadsetData data = thinkGearClient.headsetData;
		// The twelve labels are laid out in a 200 by 320 pixel area at (10, 40).
		GUILayout.BeginArea(new Rect(10, 40, 200, 320));
		GUILayout.Label("Poor signal: " + data.poorSignalValue);
		GUILayout.Label("Attention: " + data.attention);
		GUILayout.Label("Meditation: " + data.meditation);
		GUILayout.Label("Delta: " + data.delta);
		GUILayout.Label("Theta: " + data.theta);
		GUILayout.Label("Low alpha: " + data.lowAlpha);
		GUILayout.Label("High alpha: " + data.highAlpha);
		GUILayout.Label("Low beta: " + data.lowBeta);
		GUILayout.Label("High beta: " + data.highBeta);
		GUILayout.Label("Low gamma: " + data.lowGamma);
		GUILayout.Label("High gamma: " + data.highGamma);
		GUILayout.Label("Raw: " + data.raw);
		GUILayout.EndArea();
	}
}
