/*
 * Plays the "Explotion" animation from frame 0 each time the object is enabled. It then hands the
 * object to Recycle when the animation stops playing or 2 seconds pass, whichever comes first.
 */
using UnityEngine;

public class EnemyExplotion : MonoBehaviour {

	tk2dSpriteAnimator _anim;
	bool _isDead = false;
	float _destroyOn = 2;
	float _destroyCounter = 2;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		_anim = GetComponent<tk2dSpriteAnimator> ();
	}

	void OnEnable () {
		_isDead = false;
		_destroyCounter = _destroyOn;
		_anim = GetComponent<tk2dSpriteAnimator> ();
		_anim.Play ("Explotion");
		_anim.PlayFrom (0); 
	}

	void FixedUpdate () {
		// _isDead stops FixedUpdate from recycling again once either path has already fired.
		if (_isDead) { 
			return;
		}
		if (!_anim.IsPlaying ("Explotion")) {
			_isDead = true;
			this.Recycle ();
		}
	}
	void Update () {
		_destroyCounter-=Time.deltaTime;
		if (_destroyCounter <= 0) {
			_destroyCounter = _destroyOn;
			_isDead = true;
			this.Recycle ();
		}
	}
}
