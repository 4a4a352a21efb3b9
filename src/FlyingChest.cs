/*
 * Flying-chest enemy. Awake sets its type, bullet type and health. Each time it is enabled, it
 * rescales health from the stage and distance and then enters the fly-in state. getDamage
 * subtracts damage, updates and shows the health bar and flashes. On reaching zero it switches to
 * the dead frame, spawns power-ups and enters the destroyed state.
 */
using UnityEngine;
using pumpkin.display;

public class FlyingChest : EnemyClass
{

	public FlyingChest()
	{
	}

	protected override void Awake()
	{
		this._type = 0;
		this._bulletType = 2;
		this.maxHealth = 20f;
		this.health = this.maxHealth;
		base.Awake();
	}

	protected override void OnEnable()
	{
		// Health grows with stage and distance. Example: stage 2 at distance 100 gives 2 + 100/20
		// = 7.
		this.maxHealth = 1f * GameController.Stage + DistanceManager.Distance / 20f;
		this.health = this.maxHealth;
		base.OnEnable();
		base.GoToState(this.stChestStateMoveFlyIn);
	}

	public override void getDamage(int dmg)
	{
		// Hits after death are ignored, so the death sequence runs only once.
		if (base.isDead)
		{
			return;
		}
		this.health -= (float)dmg;
		this.UpdateHealthBar(this.health, this.maxHealth);
		this.ShowHealthBar();
		base.StartCoroutine(this.Flash(0.05f, 0.02f));
		if (this.health <= 0f)
		{
			this.health = 0f;
			this.mv.movieClip.gotoAndStop(2);
			this.enemyDeadMv = (MovieClip)this.mv.movieClip.getChildByName("dead");
			this.enemyDeadMv.gotoAndPlay(1);
			GameController.PlaySound("sfxEnemyDestroy");
			this.HideHealthBar();
			// Resetting isStop lets EnemyStateDestroyed freeze the dead clip at frame 20 once.
			this.isStop = false;
			UnityEngine.Debug.Log("Dead animation");
			EventsManager.SpawnPowerUpsMethod(base.transform);
			// isDead must be true before the destroyed state runs, because its OnUpdate checks it.
			base.isDead = true;
			base.GoToState(this.stEnemyStateDestroyed);
		}
	}
}
