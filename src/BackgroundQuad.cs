/*
 * Finds the child named BaseBackground in Start and exposes it through a read-write property,
 * which stays null until Start runs.
 */
using UnityEngine;

public class BackgroundQuad : MonoBehaviour {
	private GameObject _baseBackground;
	// Use this for initialization
	void Start () {
		_baseBackground = this.transform.FindChild("BaseBackground").gameObject;
	}
	
	public GameObject BaseBackground { get { return _baseBackground; } set { _baseBackground = value; } }
}
