// Stand-in for Unity's standard camera script MouseOrbit: it follows its target without mouse orbiting.
using UnityEngine;

public class MouseOrbit : MonoBehaviour {

	public Transform target;
	public float distance = 10;

	// Keeps the camera distance away from the target, behind it (-z) and a little above.
	public void LateUpdate ()
	{
		if( target ) transform.position = target.position + new Vector3(0, 0.25f, -1).normalized * distance;
	}
}
