/*
 * A pooled explosion effect that plays "BossExplotion" from frame 0 on every enable. It recycles
 * itself when the clip stops playing or after 2 seconds, whichever comes first.
 */
using UnityEngine;

public class BossExplotion : MonoBehaviour {

	private tk2dSpriteAnimator _anim;
	private bool _isDead;
	private float _destroyOn = 2.0f;
	private float _destroyCounter = 2.0f;
	
	void Awake() {
	}
	void Start() {
		_anim = GetComponent<tk2dSpriteAnimator>();
	}
	void OnEnable() {
		_isDead = false;
		// Pooled instances are re-enabled, so the timer must restart here and not keep its old
		// value.
		_destroyCounter = _destroyOn;
		_anim = GetComponent<tk2dSpriteAnimator>();
		_anim.Play("BossExplotion");
		_anim.PlayFrom(0);
	}
	
	void FixedUpdate() {
	    if (_isDead)
	        return;
	    if (!_anim.IsPlaying("BossExplotion")) {
	        _isDead = true;
	        this.Recycle();
	    }
	}
	
	// Update is called once per frame
	void Update () {
		_destroyCounter -= Time.deltaTime;
		if (_destroyCounter <= 0) {
			_destroyCounter = _destroyOn;
			_isDead = true;
	        this.Recycle();
		}
	}
}
