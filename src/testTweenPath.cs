/*
 * Moves this object along a named iTween path over ten seconds and restarts the move each time it
 * completes.
 */
using UnityEngine;

public class testTweenPath : MonoBehaviour {

	// Use this for initialization
	void Start () {
		setPath();
	}
	
	private void setPath () {
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"path", iTweenPath.GetPath("pathCirlceLeft"),
			"time", 10,
			"easetype", iTween.EaseType.easeInOutSine,
			"oncomplete", "OnPathComplete"));
	}

	/// <summary>
	/// iTween calls this by name through the oncomplete key, so renaming it silently stops the
	/// loop.
	/// </summary>
	private void OnPathComplete()
	{
		setPath();
	}
}
