/*
 * Draws the eight EEG band powers as a closed, smoothly animated loop with fading captured copies.
 * SetTargetPoints runs once a second and turns each band's log power into an anchor's distance
 * from the center. Each frame, SetCurrentPoints damps the anchors toward those targets and derives
 * Bezier control points. CreateCurve then samples the loop into mainCurve, which RenderCurve sends
 * to the LineRenderer. CaptureCurveState periodically snapshots mainCurve into a newest-first
 * history. Visualizations are VisualizationParameters children selected by index, and
 * Start/StartVisualization must run before Update because every step reads currentVisualization.
 */
using UnityEngine;

[System.Serializable]
public class VisualizationController : MonoBehaviour {

	public GUIText visualizationDisplay;
	public bool showCenterPoint = false;
	public PowerSpectrumGraph powerSpectrumGraph;
	public Rect normalizedRect;

	/// <summary>
	/// One history per axis, in the same band order as the values array in SetTargetPoints; its
	/// NormalizedValue sets anchor length.
	/// </summary>
	private GraphData[] data;

	private int axesCount = 8;
	/// <summary>
	/// A float so segmentIndex/segmentCount in CreateCurve divides without truncating.
	/// </summary>
	private float segmentCount = 20;
	private LineRenderer line;
	private Vector3[] targetAnchor;
	private Vector3[] currentControlLeft;
	private Vector3[] currentControlRight;
	private Vector3[] currentAnchor;
	private float[] anchorVelocityX;
	private float[] anchorVelocityY;
	private Vector3[] mainCurve;
	private int vertexCount;
	private float extent;
	private Vector3 centerPoint;
	private Vector3 offset;
	private Vector3 cameraDistanceVector;
	private Color targetColor;
	public Color currentColor;
	/// <summary>
	/// These four lists are kept in step, index for index, newest capture at index 0.
	/// </summary>
	private UnityScript.Lang.Array oldCurves;
	private UnityScript.Lang.Array oldLines;
	private UnityScript.Lang.Array oldCurveColors;
	private UnityScript.Lang.Array oldLineObjects;

	private VisualizationParameters[] visualizations;
	private int visualizationIndex = 0;

	//state
	private VisualizationParameters currentVisualization;	
	private GameObject centerPointObject;	
	private DataController client;
	private Camera mainCamera;

	public VisualizationController () {}


	//Unity methods
	public virtual void  Awake (){
		data = new GraphData[axesCount];
		for(int i=0; i<data.Length; i++){
			data[i] = new GraphData(20);
		}		
		
		Component[] tempVisualizations = GetComponentsInChildren(typeof(VisualizationParameters));
		visualizations = new VisualizationParameters[tempVisualizations.Length];
		
		for (int j=0; j<tempVisualizations.Length; j++) {
			visualizations[j] = (VisualizationParameters)tempVisualizations[j];			
		}
		
		// Create the main line as a child of the visualization controller
		GameObject lineObject = new GameObject("MainLine");
		line = (LineRenderer)lineObject.AddComponent(typeof(LineRenderer)); 
		
		// Preallocate the arrays
		currentControlLeft = new Vector3[axesCount];
		currentControlRight = new Vector3[axesCount];
		currentAnchor = new Vector3[axesCount];
		targetAnchor = new Vector3[axesCount];
		anchorVelocityX = new float[axesCount];
		anchorVelocityY = new float[axesCount];			
		
		// Allocate enough vertices
		vertexCount = (int)(axesCount * segmentCount + 1);
		mainCurve = new Vector3[vertexCount];
		
		// Preallocate the captured curves stack
		oldCurves = new UnityScript.Lang.Array();
		oldLines = new UnityScript.Lang.Array();
		oldCurveColors = new UnityScript.Lang.Array();
		oldLineObjects = new UnityScript.Lang.Array();
		
		client = GameObject.Find("ThinkGear").GetComponent(typeof(DataController)) as DataController;
		mainCamera = Camera.main;
		
		// Sets extent before Start's first SetTargetPoints reads it.
		Relayout();
	}

	public virtual void  Start (){
		line.SetVertexCount(vertexCount);
		for (int i = 0; i < axesCount; i ++) {
			currentControlLeft[i] = Vector3.zero;
			currentControlRight[i] = Vector3.zero;
		}
		
		//Start it up!
		StartVisualization();	
		SetTargetPoints();
		// Copies the targets into the current anchors so the first frame starts at the data, not
		// at the origin.
		InitializeCurrentPoints();
		SetCurrentPoints();
		
		// Repeated so that a change in screen size moves the center.
		InvokeRepeating("Relayout", 0, 0.5f);
	}

	public virtual void  Relayout (){
		centerPoint = new Vector3((normalizedRect.width-normalizedRect.x)*Screen.width/2f, Screen.height-(normalizedRect.height-normalizedRect.y)*Screen.height/2f, 0);
		extent = 200;
		
		offset = centerPoint + cameraDistanceVector;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
		SetCurrentPoints();
		CreateCurve (mainCurve, currentAnchor, currentControlLeft, currentControlRight);
		
  		// Pushes captured curves outward each frame so older snapshots drift away from the live
  		// line.
  		if (currentVisualization.growCapturedCurves) {
			for (int i = 0; i < oldLines.length-1; i++) {
				ExpandCurve(oldCurves[i] as Vector3[], Time.deltaTime*currentVisualization.growthSpeed);
			}
		}	   
		
		// Eases the line toward the dominant band's color; deltaTime*2 closes most of the gap
		// within about half a second.
		currentColor = Color.Lerp(currentColor, targetColor, Time.deltaTime*2);					
		RenderCurve(mainCurve, line, currentColor);
		
		
		for (int i = 0; i < oldLines.length-1; i++) {
				RenderCurve(oldCurves[i] as Vector3[], oldLines[i] as LineRenderer, (Color)oldCurveColors[i]);
		}
		
		if (visualizationDisplay)
			visualizationDisplay.text = currentVisualization.visualizationName;
	}

	public virtual void  NextVisualization (){
		CleanupVisualization();
		// Wraps to index 0 after the last visualization.
		visualizationIndex = (visualizationIndex + 1) % visualizations.Length;			
		StartVisualization();
	}

	public virtual void  PreviousVisualization (){
		CleanupVisualization();
		// Adding Length keeps the operand non-negative; with 3 visualizations, index 0 goes to
		// (0-1+3)%3 = 2.
		visualizationIndex = (visualizationIndex - 1 + visualizations.Length) % visualizations.Length;			
		StartVisualization();
	}
	
	public virtual void  StartVisualization (){
		currentVisualization = visualizations[visualizationIndex];
		currentColor = currentVisualization.lineColors[0];
		line.material = currentVisualization.lineMaterial;
		line.SetWidth(currentVisualization.lineWidth, currentVisualization.lineWidth);
		line.SetColors(currentColor, currentColor);
		cameraDistanceVector = new Vector3(0, 0, currentVisualization.cameraDistance);
		
		// Both timers are cancelled by CleanupVisualization, so each switch restarts them instead
		// of stacking a second copy.
		InvokeRepeating("SetTargetPoints", 0, 1);

		InvokeRepeating("CaptureCurveState", 0, currentVisualization.captureInterval);
		
		// Set the bar colors to have the same lighting as the current line colors
		if (powerSpectrumGraph) {
			// Needs lineColors and barColors to hold at least axesCount entries.
			for (int i=0; i<axesCount; i++) {
				Color tempColor = currentVisualization.lineColors[i];
				tempColor.a = tempColor.a * 0.7f;
				powerSpectrumGraph.barColors[i] = tempColor;
			}
		}	
	}
	
	public virtual void  CleanupVisualization (){
		CancelInvoke("SetTargetPoints");
		CancelInvoke("CaptureCurveState");
	}	
	
	//Helper methods
    public virtual void  ExpandCurve (Vector3[] curve, float amount){
		for (var i = 0; i < curve.Length; i++) {
			// Moves each point along its direction from the origin, so the loop grows by amount
			// without changing shape.
			curve[i] = curve[i]+curve[i].normalized*amount;
		}
	}
	
	public virtual void  RenderCurve (Vector3[] curve, LineRenderer lineObject, Color color){		
		lineObject.SetColors(color, color);
		lineObject.enabled = true;
		for (var i = 0; i < curve.Length; i++) {		
			// Curve coordinates are scaled by 0.01 to world units.
			lineObject.SetPosition(i, 0.01f*curve[i]);
		}
	}
		
	/// <summary>
	/// curvePoints must hold anchorPoints.Length*segmentCount+1 entries. The segment from anchor k
	/// to k+1 uses k's left control and k+1's right control. For the first segment these are
	/// controlLeft[0] and controlRight[1].
	/// </summary>
	public virtual void  CreateCurve (Vector3[] curvePoints, Vector3[] anchorPoints, Vector3[] controlLeft, Vector3[] controlRight){
		var firstPoint = 0;
		var leftControlIndex = 0;
		var rightControlIndex = 1;		
		
		var i = 0;
		
		//Interpolate between anchor points
		for (var anchorIndex = 0; anchorIndex < anchorPoints.Length; anchorIndex++) {
			
			// First point is the anchor
			curvePoints[i++] = anchorPoints[firstPoint];
			// The modulo makes the last anchor's segment return to anchor 0.
			var nextPoint = (firstPoint+1)%axesCount;
			
			for (var segmentIndex = 1.0f; segmentIndex < segmentCount; segmentIndex+=1.0f) {				
				curvePoints[i++] = CustomTransform.Bezier (anchorPoints[firstPoint], controlLeft[leftControlIndex], controlRight[rightControlIndex], anchorPoints[nextPoint], segmentIndex/segmentCount);
			}
			
			// Next point is control, followed by anchor
			leftControlIndex = nextPoint;
			rightControlIndex = (nextPoint+1)%axesCount;
			firstPoint = nextPoint;
		}
		
		//Final curve point to close the loop (or try, at least)
		curvePoints[i] = anchorPoints[0];		
	}


		
	public virtual void  InitializeCurrentPoints (){
		for (var i = 0; i < axesCount; i++) {
			currentAnchor[i] = targetAnchor[i];
		}		
	}
	
	//Set target points
	public virtual void  SetTargetPoints (){
		
		// 2π/8 puts the axes 45 degrees apart, starting at angle 0.
		var angleStep = 2*Mathf.PI/axesCount;
		var angle = 0.0f;
		var anchor = 0;
		var longestLength = 0.0f;
		
		float[] values = new float[] {	Mathf.Log10(client.headsetData.delta),
						Mathf.Log10(client.headsetData.theta),
						Mathf.Log10(client.headsetData.lowAlpha),
						Mathf.Log10(client.headsetData.highAlpha),
						Mathf.Log10(client.headsetData.lowBeta),
						Mathf.Log10(client.headsetData.highBeta),
						Mathf.Log10(client.headsetData.lowGamma),
						Mathf.Log10(client.headsetData.highGamma)};
						
		for (var i = 0; i < axesCount; i++) {
			data[i].Add(values[i]);

			// A NormalizedValue of 0 gives 0.6 and 1 gives 1.0, so with extent 200 anchors sit 120
			// to 200 units out. Off the head, every length is 1.0, which draws a plain circle.
			var length = client.IsOffHead ? 1.0f : Mathf.Clamp(data[i].NormalizedValue*0.4f+0.6f, 0.2f, 1.0f); 
			
			// Strict comparison keeps the earliest band on ties; the winner's color becomes
			// targetColor.
			if (length > longestLength) {
				longestLength = length;
				anchor = i;
			}

			targetAnchor[i] = CustomTransform.Rotate(angle, new Vector3(0, extent*length, 0));

			angle += angleStep;
		}
		targetColor = currentVisualization.lineColors[anchor];
	}
		
	public virtual void  CaptureCurveState (){
		LineRenderer oldLine;
		// Trims the oldest entries from the end until one slot is free, so after the Unshift the
		// history holds at most captureHistorySize curves.
		while (oldCurves.length >= currentVisualization.captureHistorySize) {
			oldLine = oldLines.Pop() as LineRenderer;
			oldLine.enabled = false;
			oldCurves.Pop();
			Destroy(oldLineObjects.Pop() as Object);
			oldCurveColors.Pop();
		}
			
		var newObject = new GameObject("Line" + Time.time);
		var newLine = (LineRenderer)newObject.AddComponent(typeof(LineRenderer));
		newLine.material = currentVisualization.lineMaterial;
		newLine.SetWidth(currentVisualization.lineWidth, currentVisualization.lineWidth);
		newLine.SetColors(currentColor, currentColor);
		newLine.SetVertexCount(vertexCount);
		
		oldLineObjects.Unshift(newObject);
		// Cloned so later writes to mainCurve in Update leave the snapshot unchanged.
		oldCurves.Unshift(mainCurve.Clone());
		oldLines.Unshift(newLine);
		// Multiplying by white with alpha captureColorMultiplicative scales only the alpha, fading
		// captured copies.
		oldCurveColors.Unshift(currentColor * new Color(1,1,1, currentVisualization.captureColorMultiplicative));
		
		// Hidden until Update's RenderCurve fills its positions and enables it.
		newLine.enabled = false;		
	}
	
	public virtual void  SetCurrentPoints (){
		// Control distance scales with screen width; at 1200 pixels and lineSmoothness 1, controls
		// sit 1 unit from their anchor.
		var controlPointScale = mainCamera.pixelWidth/1200.0f*currentVisualization.lineSmoothness;
		for (var i = 0; i < axesCount; i++) {
			// SmoothDamp keeps a per-axis velocity in anchorVelocityX/Y, so each anchor eases in
			// over about lineDamping seconds.
			currentAnchor[i].x = Mathf.SmoothDamp(currentAnchor[i].x, targetAnchor[i].x, ref anchorVelocityX[i], currentVisualization.lineDamping);
			currentAnchor[i].y = Mathf.SmoothDamp(currentAnchor[i].y, targetAnchor[i].y, ref anchorVelocityY[i], currentVisualization.lineDamping);
			
			var anchor = currentAnchor[i];
			// (-y, x) is the anchor turned 90 degrees counterclockwise; dividing by magnitude
			// makes the offset length controlPointScale, tangent to the loop.
			currentControlRight[i] = anchor + new Vector3(-anchor.y, anchor.x, 0)*(controlPointScale/anchor.magnitude);
			currentControlLeft[i] = anchor + new Vector3(anchor.y, -anchor.x, 0)*(controlPointScale/anchor.magnitude);
		}		
	}

	/// <summary>
	/// Places a small sphere at the world position of a screen point; the caller owns the returned
	/// object.
	/// </summary>
	public virtual GameObject DrawPoint (Vector3 point){
		GameObject pointObject = GameObject.CreatePrimitive (PrimitiveType.Sphere);
		pointObject.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);			
		pointObject.transform.localPosition = mainCamera.ScreenToWorldPoint (point);
		return pointObject;
	}
		
	public virtual void  Main (){}
}
