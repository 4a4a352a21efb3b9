/*
 * Bullet subclass that sets its damage to 8 once, in Start.
 */
using UnityEngine;

public class BulletType2 : Bullet
{
	void Start ()
	{
		_BulletDamage = 8;
	}
}
