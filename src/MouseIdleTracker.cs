using UnityEngine;

public class MouseIdleTracker : MonoBehaviour
{
	// Declare public variables 
	public float timeBeforeIdle = 2.5f;

	// Mouse tracking state
	public Vector3 lastMousePosition;
	public float lastMouseMoveTime;
	
	public void Update ()
	{
		// Start timer when it stops moving
		if( Time.time > lastMouseMoveTime + timeBeforeIdle )
			UserStatus.isMouseIdle = true;
		else
			UserStatus.isMouseIdle = false;
	}
	
	public void OnGUI ()
	{
		Vector2 curMousePosition = Event.current.mousePosition;
		// Movement is measured in OnGUI from Event.current, in GUI coordinates.
		if( curMousePosition != (Vector2)lastMousePosition ) lastMouseMoveTime = Time.time;
		lastMousePosition = curMousePosition;
	}
}
