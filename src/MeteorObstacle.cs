/*
 * A falling meteor obstacle built on the EntityClass state machine and reused from an object pool.
 * Each enable resets its stats, places the meteor sprite 800 units above a red shadow, and starts
 * a chain of TTCoroutineManager coroutines. First the shadow grows as a warning, then the meteor
 * drops; the current state's OnUpdate runs only after it lands. It takes damage like an enemy, and
 * it recycles itself eight seconds after being enabled, whether destroyed or not.
 */
using UnityEngine;
using System.Collections;


	

public class MeteorObstacle : EntityClass {

	private tk2dSpriteAnimator _meteor;
	private tk2dSprite _shadow;

	private Vector3 _tempPos;
	/// <summary>
	/// Handle of the running warning or fall coroutine, kept so StartMeteorFall can stop it before
	/// starting a new one.
	/// </summary>
	private TTCoroutineBase _crFall;

	private bool _onGround;
	public float _velocity = 3000f;
	public float _gravity = 800f;
	private float _pShadow = 0.2f;

	/// <summary>
	/// Lifetime in seconds; _destroyCounter counts down from it in Update.
	/// </summary>
	private float _destroyOn = 8f;
	private float _destroyCounter = 8f;

	public MeteorObstacle()
	{
		
	}



	protected override void Awake()
	{
		this._isMeteor = true;
		this._healthBar = base.transform.FindChild("HealthBarPrefab").gameObject;
		this._healthGauge = base.transform.FindChild("HealthBarPrefab/HealthBarGauge").gameObject;
		this.HideHealthBar();
		this.InitFSM();
	}
	
	/// <summary>
	/// Called on every enable, so a pooled meteor starts alive, airborne, at full health and at the
	/// starting fall speed.
	/// </summary>
	protected override void InitStats()
	{
		this._maxHealth = 2000f;
		this._bulletType = 4;
		this._isDead = false;
		this._destroyCounter = this._destroyOn;
		this._health = this._maxHealth;
		this._isDead = false;
		this._onScreen = false;
		this._onGround = false;
		this._isPause = false;
		this._pShadow = 0.2f;
		this._healthP = 1f;
		this._moveType = 0;
		this._sprite.color = Color.white;
		this._velocity = 3000f;
		this._gravity = 800f;

	}
	
	protected override void OnEnable()
	{
		// Children are looked up again on each enable. InitStats runs before the state change and
		// base.OnEnable, and the fall starts last.
		this._meteor = base.transform.FindChild("Meteor").gameObject.GetComponent<tk2dSpriteAnimator>();
		this._shadow = base.transform.FindChild("Shadow").gameObject.GetComponent<tk2dSprite>();
		this._sprite = this._meteor.gameObject.GetComponent<tk2dSprite>();
		this._shadow.GetComponent<MeshRenderer>().enabled = true;

		this.InitStats();
		base.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		this._meteor.transform.localPosition = new Vector3(0f, 800f, -4f);
		this._shadow.transform.localPosition = new Vector3(0f, 0f, -3f);
		this._shadow.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		this._shadow.color = Color.red;
		this.GoToState(this.stMeteorPatternState);
		base.OnEnable();
		this.StartMeteorFall();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}
	
	protected override void FixedUpdate()
	{
		// While the game is paused, only the animation is paused and the state coroutine does not
		// advance.
		if (GameController.IsPause) {
			this.PauseAnimation();
		} else {
			base.CurrentState.OnCoroutineUpdate();
		}
	}

	private void StartMeteorFall()
	{
		if (this._crFall != null) {
			TTCoroutineManager.DestroyCoroutine(this._crFall);
		}
		this._crFall = TTCoroutineManager.StartCoroutine(this.MeteorShadowFallWarning());
	}

	private IEnumerator MeteorFallWarning()
	{
		GameController.PlaySound("sfxFall");
		this._shadow.color = Color.red;
		int i = 0;
		while (i < 6) {
			if (i % 2 == 1) {
				this._shadow.gameObject.SetActive(false);
			} else {
				this._shadow.gameObject.SetActive(true);
			}
			yield return new TTCoroutineManager.WaitForSeconds(0.25f);
			i++;
		}
		this._shadow.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		this._shadow.color = Color.white;
		this._shadow.gameObject.SetActive(true);
		this._crFall = TTCoroutineManager.StartCoroutine(this.MeteorFall());
	}

	/// <summary>
	/// The shadow's scale grows by 0.008 per wait from 0.2 until it reaches 0.9, about 88 steps.
	/// Then the fall starts, and its handle replaces this one in _crFall.
	/// </summary>
	private IEnumerator MeteorShadowFallWarning() {
		GameController.PlaySound("sfxFall");

		float shadow = 0.2f;
		this._shadow.gameObject.SetActive(true);
		while (shadow < 0.9f) {
			shadow += 0.008f;
			this._shadow.transform.localScale = new Vector3(shadow, shadow, 1f);
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		this._crFall = TTCoroutineManager.StartCoroutine(this.MeteorFall());
	}

	/// <summary>
	/// Velocity grows by _gravity each step, not each second. With deltaTime 0.016, the first step
	/// moves 3000 × 0.016 = 48 units, from 800 to 752, and velocity becomes 3800.
	/// </summary>
	private IEnumerator MeteorFall()
	{

		this._tempPos = this._meteor.transform.localPosition;
		this._shadow.transform.localPosition = new Vector3(0f, 0f, -0.5f);
		while (this._tempPos.y > 0f) {

			this._pShadow = 0.9f - this._tempPos.y / 1000f;
			this._tempPos += Vector3.down * this._velocity * Time.deltaTime;
			this._velocity += this._gravity;
			// On the step that reaches or passes zero, the meteor is snapped to the ground and the
			// loop ends.
			if (this._tempPos.y <= 0f) {
				this._meteor.transform.localPosition = new Vector3(0f, 0f, -1f);
				this._shadow.transform.localPosition = new Vector3(0f, 0f, -0.5f);
				this._onGround = true;
				this._onScreen = true;
				this._meteor.Play("Meteor");
				GameController.PlaySound("sfxGiantStep");

			} else {
				this._meteor.transform.localPosition = this._tempPos;
			}
			yield return new TTCoroutineManager.WaitForSeconds(0);
		}

		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
	}

	public override void GetDamage(int damage)
	{
		// Once dead, further hits are ignored. A killing hit hides the shadow, reports the
		// destruction and plays the crash animation.
		if (this._isDead) {
			return;
		}
		this._health -= damage;
		if (this._health <= 0f) {
			this._isDead = true;
			this.HideHealthBar();
			this._shadow.GetComponent<MeshRenderer>().enabled = false;
			EventsManager.EnemyDestroyed(base.transform);
			this._meteor.transform.position += new Vector3(-6.293188f, 7.019328f, 0f);
			GameController.PlaySound("sfxEnemyDestroy");
			this._meteor.Play("MeteorCrash");
		} else {
			this.ShowHealthBar();
			this.UpdateHealthBar();
			// Flashing starts only if it is not already running.
			if (this.crFlashing == null) {
				this.crFlashing = TTCoroutineManager.StartCoroutine(this.Flashing());
			}
		}
	}

	protected override void Update()
	{
		if (this._onGround) {
			base.CurrentState.OnUpdate();
		}
		// The timer runs whether or not the meteor has landed or been destroyed.
		this._destroyCounter -= Time.deltaTime;
		if (this._destroyCounter <= 0f) {
			this._destroyCounter = this._destroyOn;
			this._isDead = true;
			ObjectPoolExtensions.Recycle<MeteorObstacle>(this);
		}
	}
}
