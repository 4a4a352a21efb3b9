using UnityEngine;

public class CoinColliderClass : MonoBehaviour {
    public GameObject _hero;
	// Use this for initialization
	void Start () {
	} 
	
	// Update is called once per frame
	void Update () {
        // Keeps the coin trigger on the hero every frame.
        transform.position = _hero.transform.position;
	}
}
