using UnityEngine;

public class CustomTransform {

	/// <summary>
	/// The point at t of the cubic Bezier curve from p0 to p1 with the controls c0 and c1.
	/// </summary>
	public static Vector3 Bezier (Vector3 p0, Vector3 c0, Vector3 c1, Vector3 p1, float t) {
		float u = 1 - t;
		return p0 * (u * u * u) + c0 * (3 * u * u * t) + c1 * (3 * u * t * t) + p1 * (t * t * t);
	}

	/// <summary>
	/// v turned by angle radians about the z axis.
	/// </summary>
	public static Vector3 Rotate (float angle, Vector3 v) {
		float cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
		return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
	}
}
