/*
 * A Bullet subclass that replaces the base setup. Its empty Awake skips the trail and PlayerInfo
 * reads, and its OnEnable sets speed 600, sizes and damages the bullet from the pegacorn duration
 * level, starts its own Shoot with StartCoroutine and lifts it 120 units. Start marks it piercing
 * and static. A static bullet follows the hero's x while rising; otherwise it moves along
 * transform.up. It recycles at y 500.
 */
using UnityEngine;
using System.Collections;

public class RainbowBullet : Bullet
{
	
	protected override void Awake () {
		
	}
	// Use this for initialization
	void Start ()
	{
		_isPiercing = true;
		_isStatic = true;
		InitBullet ();

	}
	
	protected override void OnEnable ()
	{
		_shootSpeed = 600;
		InitBullet ();
		StartCoroutine (Shoot ());
		_isDead = false;
		
		transform.position += new Vector3 (0, 120, 0); 

	}

	/// <summary>
	/// Hides Bullet.InitBullet, which is not virtual. Calls made from Bullet's own code still reach
	/// the base version, but this class's Start and OnEnable call this one. For example, level 2
	/// gives scale (4.5, 2, 1) and damage 20.
	/// </summary>
	protected void InitBullet ()
	{
		int _lvl = PlayerInfo.Instance.pegacornDurationLevel;
		switch (_lvl) {
		case 0:
		  	transform.localScale = new Vector3(1.2f,1,1);
			_BulletDamage = 6;
			break;
		case 1:
			transform.localScale = new Vector3(1.2f,1,1);
			_BulletDamage = 6;
			break;
		case 2:
			transform.localScale = new Vector3(4.5f,2,1);
			_BulletDamage = 20;
			break;
		case 3:
			transform.localScale = new Vector3(5f,3,1);
			_BulletDamage = 50;
			break;
		case 4:
			transform.localScale = new Vector3(5f,3,1);
			_BulletDamage = 50;
			break;
		case 5:
			transform.localScale = new Vector3(5f,3,1);
			_BulletDamage = 50;
			break;
		case 6:
			transform.localScale = new Vector3(5f,3,1);
			_BulletDamage = 50;
			break;
		default:
			break;
		}
	}

	protected override IEnumerator Shoot ()
	{
		float travelledDistance = 0;
		while (transform.position.y < 500) {
			if (!_isStatic) 
				transform.position += transform.up * (_shootSpeed * Time.deltaTime);
			else {
				// At 600 units per second and a 0.02 s frame, a static bullet rises 12 units, with
				// x pinned to the hero and z fixed at -5.8.
				float ypos = transform.position.y + _shootSpeed * Time.deltaTime;
				transform.position = new Vector3(heroClass.Instance.transform.position.x, ypos, -5.8f);
			}
			yield return 0;
		}
		this.Recycle ();
	}
}
