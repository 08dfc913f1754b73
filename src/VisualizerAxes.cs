/*
 * Each frame, this fits the largest square that fits inside the visualization's normalized
 * rectangle, in screen pixels, and centres it along the longer side. OnGUI draws the English or
 * Chinese axes texture into that square at GUI depth 10. The language is switched from outside
 * through ChangeIntoCN and ChangeIntoEN.
 */
using UnityEngine;

[RequireComponent(typeof(VisualizationController))]
public class VisualizerAxes : MonoBehaviour {
	
	public Texture axes;
	public Texture axes_cn;
	
	private Rect axesRect;
	private VisualizationController controller;
	
	private bool isChinese;
	
	public void Start () {
		
		controller = GetComponent(typeof(VisualizationController)) as VisualizationController;
	
	}
	
	public void Update ()
	{
		// These read width and height as right and bottom edges, subtracting x and y. For example,
		// on a 1024 x 640 screen with x 0.1, width 0.9, y 0 and height 1: w = 819, h = 640 and d =
		// 640. The square then starts at 102.4 + (819 - 640) / 2 = 191.9.
		int w = (int)(Screen.width * (controller.normalizedRect.width - controller.normalizedRect.x));
		int h = (int)(Screen.height * (controller.normalizedRect.height - controller.normalizedRect.y));
		
		int d = Mathf.Min(w, h);
		
		if( w < h )
		{
			axesRect.x = controller.normalizedRect.x * Screen.width;
			axesRect.y = (controller.normalizedRect.y * Screen.height) + ((h - d)/2f);
		}

		else 
		{
			axesRect.x = (controller.normalizedRect.x * Screen.width) + ((w - d)/2f);
			axesRect.y = controller.normalizedRect.y * Screen.height;
		}
		
		// The square side is the shorter of the two spans, so the texture keeps a 1:1 shape.
		axesRect.width = axesRect.height = d;
	}
	
	public void ChangeIntoCN () { isChinese = true; }
	public void ChangeIntoEN () { isChinese = false; }
	
	public void OnGUI ()
	{
		// A depth of 10 puts the axes beneath the menu (depth 1).
		GUI.depth = 10;
		
		if( isChinese )
			GUI.Label(axesRect, axes_cn);
		else
			GUI.Label(axesRect, axes);
	}
}
