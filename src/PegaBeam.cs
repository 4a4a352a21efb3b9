/*
 * A beam used during pegacorn mode. Its width and damage come from the pegacorn duration level,
 * read on enable and again each time the beam appears. The handler for onChangePegacornMode shows
 * the beam after a delay or hides it. While the mode flag is set, each contact with a living boss
 * deals one hit of damage. Contacts tagged Enemy are ignored.
 */
using UnityEngine;
using System.Collections;

public class PegaBeam : MonoBehaviour
{

	MeshRenderer _mr;
	bool _pegaMode;
	private MovieClipBehaviour _mv;
	/// <summary>
	/// Holds 6 until InitBullet runs. A level outside 0 to 6 keeps the previous value.
	/// </summary>
	private int _BulletDamage = 6;

	void Start ()
	{
		_mr = GetComponent<MeshRenderer> ();
		// Keeps the beam invisible until shootPegaCornBeam shows it.
		_mr.enabled = false;
	}

	/// <summary>
	/// For example, level 3 gives scale (1.6, 3, 1) and damage 60. Levels outside 0 to 6 leave both
	/// scale and damage unchanged.
	/// </summary>
	protected void InitBullet ()
	{
		int _lvl = PlayerInfo.Instance.pegacornDurationLevel;
		switch (_lvl) {
		case 0:
			transform.localScale = new Vector3(1f, 1f, 1f);
			_BulletDamage = 8;
			break;
		case 1:
			transform.localScale = new Vector3(1.2f, 1f, 1f);
			_BulletDamage = 20;
			break;
		case 2:
			transform.localScale = new Vector3(1.4f, 2f, 1f);
			_BulletDamage = 40;
			break;
		case 3:
			transform.localScale = new Vector3(1.6f, 3f, 1f);
			_BulletDamage = 60;
			break;
		case 4:
			transform.localScale = new Vector3(1.8f, 3f, 1f);
			_BulletDamage = 80;
			break;
		case 5:
			transform.localScale = new Vector3(1.9f, 3f, 1f);
			_BulletDamage = 100;
			break;
		case 6:
			transform.localScale = new Vector3(2f, 3f, 1f);
			_BulletDamage = 150;
			break;
		default:
			break;
		}
	}
	
	private void OnEnable ()
	{
		_mv = GetComponent<MovieClipBehaviour> ();
		InitBullet ();
		EventsManager.onChangePegacornMode += HandleonChangePegacornMode ;
	}
	
	private void OnDisable ()
	{
		EventsManager.onChangePegacornMode -= HandleonChangePegacornMode ;
	}
	
	/// <summary>
	/// On start the beam appears after 1.5 s; on end it is hidden immediately, and a beam still
	/// waiting to appear is stopped.
	/// </summary>
	private void HandleonChangePegacornMode (bool value) {
		
		_pegaMode = value;
		
		if (value) {
			StartCoroutine (shootPegaCornBeam ());
		} else {
			StopAllCoroutines ();
			_mv.movieClip.stop ();
			_mr.enabled = false;
		}
	}
	
	private IEnumerator shootPegaCornBeam ()
	{
		yield return new WaitForSeconds (1.5f);
		_mr.enabled = true;
		InitBullet ();
		_mv.movieClip.play ();
	}
	

	/// <summary>
	/// Damage is applied on trigger entry, not per frame, so a boss inside the beam is hit once per
	/// contact.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D obj) {
		if (!_pegaMode) {
			return;
		}
		
		switch (obj.tag) {
		case "Enemy":
			break;
		case "Boss":
			if (!obj.gameObject.GetComponent<BossClass> ().IsDead ()) {
				Debug.Log("Beam Hitted boss damaged");
				GameController.PlaySound("sfxEnemyHitAnime");
				obj.gameObject.GetComponent<BossClass> ().getDamage (_BulletDamage);
			}
			break;
		}
	}

}
