using UnityEngine;

/// <summary>
/// One visualization's settings, a child of the VisualizationController.
/// </summary>
public class VisualizationParameters : MonoBehaviour {

	public string visualizationName;
	public Color[] lineColors = new Color[8]; // one a band
	public Material lineMaterial;
	public float lineWidth = 0.05f;
	public float cameraDistance = 10;
	public float captureInterval = 0.5f; // seconds between captured curves
	public int captureHistorySize = 10;
	public float captureColorMultiplicative = 0.8f; // alpha of captured curves
	public bool growCapturedCurves = true;
	public float growthSpeed = 20;
	public float lineSmoothness = 40;
	public float lineDamping = 0.5f; // seconds the anchors take to follow their targets
}
