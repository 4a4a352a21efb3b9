using UnityEngine;

/// <summary>
/// A cubic curve through v0 and v3, pulled by the absolute control points v1 and v2. t runs from 0
/// to 1.
/// </summary>
public class Bezier
{
	Vector3 p0;
	Vector3 p1;
	Vector3 p2;
	Vector3 p3;

	public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
	{
		p0 = v0;
		p1 = v1;
		p2 = v2;
		p3 = v3;
	}

	public Vector3 GetPointAtTime(float t)
	{
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}
}
