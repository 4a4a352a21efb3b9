/*
 * Moves this object along a Bezier curve through p0 to p3, rebuilt each frame so moving control
 * points are followed.
 */
using UnityEngine;

public class MyBezier : MonoBehaviour 
{
	Bezier bz;
	private float t;
	
	public Transform p0;
	public Transform p1;
	public Transform p2;
	public Transform p3;
	
	void Start() 
	{
		bz = new Bezier(p0.position,p1.position,p2.position, p3.position);
	}
	
	void Update() 
	{
		// in realtime
		 bz = new Bezier(p0.position,p1.position,p2.position, p3.position);
		 Vector3 pos = bz.GetPointAtTime(t);
		 transform.position = pos;
		
		// t wraps to 0 after it passes 1.
		t+= 0.01f;
		if (t>1) t = 0;
	}
}
