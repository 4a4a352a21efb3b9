/*
 * A falling hazard driven by its MovieClip's frames. On enable it disables its collider, plays a
 * fall sound and shows its mesh after one second. FixedUpdate watches the clip: from frame 60 it
 * lands, enabling the collider and playing a step sound, and from frame 75 it stops the clip. Once
 * landed, Update scrolls it down at game speed until y -800, then hides and recycles it. A game
 * state other than InGame or Pause does the same cleanup.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class EnemyTypeF : MonoBehaviour {

	private bool _isTouchDown = false;
	private MovieClipBehaviour _mv;
	CircleCollider2D _collider;
	MeshRenderer _mr;
	
	void Start () {
		_collider = GetComponent<CircleCollider2D> ();
		_mr = GetComponent<MeshRenderer> ();
	}
	
	private void OnEnable () {
		_isTouchDown = false;
		_mv = GetComponent<MovieClipBehaviour> ();
		_mv.movieClip.gotoAndStop (1);
		_collider = GetComponent<CircleCollider2D> ();
		_mr = GetComponent<MeshRenderer> ();
		_collider.enabled = false;
		
		GameController.PlaySound("sfxFall");
		_mv.movieClip.play ();
		// StartCoroutine runs StartFall up to its first yield at once. Its gotoAndStop(1)
		// therefore halts the clip just started, and playback resumes one second later.
		StartCoroutine (StartFall());
		
		
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	protected virtual void OnDisable ()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}
	
	private void HandleonChangeGameStateEvent (GameController.GameState state) {
		
		switch (state) {
		case GameController.GameState.InGame:
			break;
		case GameController.GameState.Pause:
			break;
		default:
			_mv.movieClip.gotoAndStop (100);
			Debug.Log ("Remove Enemy Outside Ingame camera");
			_isTouchDown = false;
			_collider.enabled = false;
			_mr.enabled = false;
			this.Recycle ();
			break;
		}
	}
	
	private IEnumerator StartFall(){
		_mv.movieClip.gotoAndStop (1);
		yield return new WaitForSeconds (1f);
		_mr.enabled = true;
		_mv.movieClip.play ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!_isTouchDown || GameController.IsPause) {
			return;
		}
		
		if (transform.position.y > -800) {
			transform.position += transform.up * -1f * (GameController.Speed * Time.deltaTime);
		} else {
			// Jumping to frame 100 and disabling the collider and mesh before recycling means a
			// reused hazard starts hidden and harmless until its fall sequence runs again.
			_mv.movieClip.gotoAndStop (100);
			_isTouchDown = false;
			_collider.enabled = false;
			_mr.enabled = false;
			this.Recycle ();
		}
	}
	
	private void FixedUpdate () {
		if (GameController.IsPause) {
			return;
		}
		
		// Before landing, only the frame-60 check matters. After landing, each step goes to the
		// second branch, which stops the clip from frame 75 and shows frame 80 once the hazard is
		// below y -600.
		if (!_isTouchDown && _mv.movieClip.currentFrame >= 60) {
			_isTouchDown = true;
			_collider.enabled = true;
			GameController.PlaySound ("sfxGiantStep");
		} else if (_mv.movieClip.currentFrame >= 75) {
			
			_mv.movieClip.stop ();
			if (transform.position.y < -600f) {
				_mv.movieClip.gotoAndStop (80);
			}
		}
		
	}
	public bool IsTouchDown {
		get {
			return _isTouchDown;
		}
		
	}
}
