/*
 * A pooled hit effect that plays "BulletHit" when character 1 is selected and "BulletHit2"
 * otherwise. It recycles itself when that clip stops playing or after 2 seconds, whichever comes
 * first.
 */
using UnityEngine;

public class BulletExplotion : MonoBehaviour {

	private tk2dSpriteAnimator _anim;
	private bool _isDead;
	private float _destroyOn = 2.0f;
	private float _destroyCounter = 2.0f;
	private string _bulletAnimation = "BulletHit";
	
	void Awake() {
	}
	void Start() {
		_anim = GetComponent<tk2dSpriteAnimator>();
	}
	void OnEnable() {
		_isDead = false;
		_destroyCounter = _destroyOn;
		_anim = GetComponent<tk2dSpriteAnimator>();
		if (PlayerInfo.Instance._characterSelected == 1) {
			_bulletAnimation = "BulletHit";
		}
		else {
			_bulletAnimation = "BulletHit2";
		}
		_anim.Play(_bulletAnimation);
		_anim.PlayFrom(0);
	}
	
	void FixedUpdate() {
	    if (_isDead)
	        return;
	    // Checks the clip chosen in OnEnable, so the stop test matches the animation that is
	    // actually playing.
	    if (!_anim.IsPlaying(_bulletAnimation)) {
	        _isDead = true;
			this.Recycle();
		}
	}
	
	void Update () {
		_destroyCounter -= Time.deltaTime;
		if (_destroyCounter <= 0) {
			_destroyCounter = _destroyOn;
			_isDead = true;
	        this.Recycle();
		}
	}
}
