using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled prop that scrolls down with game speed and recycles itself once it is below y -650.
/// </summary>
public class ProbClass : MonoBehaviour {
	private Vector3 offsetSpeed;
	private tk2dSprite _sprite;
	
	void Start () {
		_sprite = GetComponent<tk2dSprite>();
	}
	
	void OnEnable() {
	}
	
	public void SetRandomSideSprite(ArrayList[] sideProp) {
		// Fetched again here because Spawn can return before Start has run on a new instance.
		_sprite = GetComponent<tk2dSprite>();
		_sprite.SetSprite(GetRandomSideSprite(sideProp));
	}
	
	/// <summary>
	/// A row is returned when the roll is at or below the summed weights of the rows up to and
	/// including it. Any roll beyond the sum of all rows yields sprite 39.
	/// </summary>
	private int GetRandomSideSprite(ArrayList[] sideProp) {
		int weightSum = 0;
		int rnd = Random.Range(0, 101);
		for (int i = 0; i < sideProp.Length; i++) {
			weightSum += (int)sideProp[i][1];
			if (rnd <= weightSum) {
				return (int)sideProp[i][0];
			}
		}
		return 39;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameController.IsPause)
			return;
		float speed = (GameController.Speed * -1f) * Time.smoothDeltaTime;
		offsetSpeed = new Vector3(0, speed, -0.01f);
		if (this.transform.position.y > -650) {
			
			this.transform.Translate(offsetSpeed);
		} else {
			this.Recycle();
		}
	}
}
