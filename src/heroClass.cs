/*
 * Controls the player hero: it shows one of three child character rigs, plays that rig's
 * movie-clip loops every frame, turns lethal trigger contacts into a death, and runs the death,
 * continue and re-entry sequence. Most flags are static, so they are shared by every instance and
 * read or set by other code through the static properties; Instance returns whichever object ran
 * Awake last. Control arrives through EventsManager events wired in OnEnable. A death event plays
 * the death frames, Update waits for frame 110 to raise a popup or end the game, and a continue
 * calls StartHeroEntry, which resets stats, swaps the rig, blinks and slides the hero back up.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class heroClass : MonoBehaviour
{
	/// <summary>
	/// _mv and _ms point at components of whichever child SwitchCharacter last activated; every
	/// animation call goes through _mv, so it must be set before Update or any handler runs.
	/// </summary>
	MeshRenderer _ms;
	MovieClipBehaviour _mv;
	
	/// <summary>
	/// Child rigs found by exact name in Awake; renaming a child in the scene makes Awake fail on
	/// the null lookup.
	/// </summary>
	GameObject _pegacorn;
	GameObject _pegacornArmored;
	GameObject _daisyCoat;
	/// <summary>
	/// When true, both trigger handlers and PegacornDead return at once, so nothing can kill the
	/// hero.
	/// </summary>
	public bool _godMode = false;

	/// <summary>
	/// Static flags outlive this object, which is why ResetStats clears several of them again at
	/// each game start and entry.
	/// </summary>
	static bool _pegacornMode = false;
	static bool _isInvincible = false;
	static bool _isDead = false;
	static bool _isEnter = false;
	static bool _isDash = false;

	static bool _haveFairies = false;
	static bool _leftFairies = false;
	static bool _rightFairies = false;

	/// <summary>
	/// Read from PlayerInfo._armor in PerformHeroEntry; picks the armored rig and makes meteor
	/// entities take damage instead of killing the hero.
	/// </summary>
	static bool _equipArmor = false;

	static bool _isFireSpreadPowerUp = false;
	static bool _isCoinMagnet = false;
	static bool _isShield = false;
	
	GameObject _objfairieLeft;
	GameObject _objfairieRight;

	/// <summary>
	/// Cached from the state-change event; Update stops animation and looping sounds whenever it is
	/// not InGame.
	/// </summary>
	GameController.GameState _gameState;

	static heroClass _instance = null;
	
	/// <summary>
	/// Trigger radius switched between 60 (normal) and 150 (pegacorn mode).
	/// </summary>
	public CircleCollider2D _coinCollider;

	void Awake()
	{

		_objfairieLeft = transform.FindChild("FairiesPrefabLeft").gameObject;
		_objfairieRight = transform.FindChild("FairiesPrefabRight").gameObject;

		_pegacorn = transform.FindChild("Pegacorn").gameObject;
		_pegacornArmored = transform.FindChild("PegacornArmorMode").gameObject;
		_daisyCoat = transform.FindChild("DaisyCoat").gameObject;
		
		// Selecting a rig here gives _mv a value before any event can reach the handlers; Start
		// repeats it, so a character choice changed between Awake and Start still takes effect.
		SwitchCharacter();
		_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		SwitchCharacter();
	}

	/// <summary>
	/// Rewinds all three clips to frame 1, hides and deactivates them, then enables exactly one.
	/// Character 2 gets the daisy coat; otherwise _equipArmor picks armored or plain. Example:
	/// character 1 with armor true gives the armored rig.
	/// </summary>
	private void SwitchCharacter()
	{

		_pegacorn.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
		_pegacorn.GetComponent<MovieClipBehaviour>().movieClip.visible = false;
		
		_pegacornArmored.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
		_pegacornArmored.GetComponent<MovieClipBehaviour>().movieClip.visible = false;
		
		_daisyCoat.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
		_daisyCoat.GetComponent<MovieClipBehaviour>().movieClip.visible = false;
		
		_pegacorn.SetActive(false);
		_pegacornArmored.SetActive(false);
		_daisyCoat.SetActive(false);
		
		
		if(PlayerInfo.Instance._characterSelected == 2)
		{
			_daisyCoat.SetActive(true);
			_daisyCoat.GetComponent<MovieClipBehaviour>().movieClip.visible = true;
			_mv = _daisyCoat.GetComponent<MovieClipBehaviour>();
			_ms = _daisyCoat.GetComponent<MeshRenderer>();
			// Character 2 has no armored variant, so the flag is cleared and the meteor-armor rule
			// in the trigger handlers stays off.
			_equipArmor = false;

		}
		else if(_equipArmor == true)
		{
			_pegacornArmored.SetActive(true);
			_pegacornArmored.GetComponent<MovieClipBehaviour>().movieClip.visible = true;
			_mv = _pegacornArmored.GetComponent<MovieClipBehaviour>();
			_ms = _pegacornArmored.GetComponent<MeshRenderer>();

		}
		else
		{
			_pegacorn.SetActive(true);
			_pegacorn.GetComponent<MovieClipBehaviour>().movieClip.visible = true;
			_mv = _pegacorn.GetComponent<MovieClipBehaviour>();
			_ms = _pegacorn.GetComponent<MeshRenderer>();
		}
		
		if( _mv.movieClip == null)
		{
			Debug.Log("mv = zero");	
		}
		
	}
	public static heroClass Instance
	{
		get { return _instance; }
	}
	
	//----------------------------------
	//Event Handler
	
	void OnEnable()
	{
		EventsManager.onHeroDeadEvent += HandleonHeroDeadEvent;
		EventsManager.onChangePegacornMode += HandleonChangePegacornMode;
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
		EventsManager.onPerformDashEvent += HandleonPerformDashEvent;
		EventsManager.onUseContinueGameEvent += HandleonUseContinueGameEvent;
		EventsManager.onUpdateFairyIsDeadEvent += HandleonUpdateFairyIsDeadEvent;
		EventsManager.onUpdateStartGameEvent += HandleonUpdateStartGameEvent;
		
	}
	
	void OnDisable()
	{
		EventsManager.onHeroDeadEvent -= HandleonHeroDeadEvent;
		EventsManager.onChangePegacornMode -= HandleonChangePegacornMode;
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
		EventsManager.onPerformDashEvent -= HandleonPerformDashEvent;
		EventsManager.onUseContinueGameEvent -= HandleonUseContinueGameEvent;
		EventsManager.onUpdateFairyIsDeadEvent -= HandleonUpdateFairyIsDeadEvent;
		EventsManager.onUpdateStartGameEvent -= HandleonUpdateStartGameEvent;
	}
	
	void HandleonUpdateStartGameEvent ()
	{
		ResetStats();
	}


	void HandleonPerformDashEvent (bool value)
	{

	}

	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		_gameState = state;
		switch (state)
		{
		case GameController.GameState.InGame:
			ResumeAnimation ();
			break;
		// A dead hero keeps its death clip. Otherwise, outside pegacorn mode the clip is sent to
		// frame 1, and Update then stops it each frame while not InGame.
		case GameController.GameState.Pause:
			if (_isDead)
				return;
			if (_pegacornMode) {
			} else {
				_mv.movieClip.gotoAndPlay(1);
			}
			break;
		case GameController.GameState.EndGame:
			_mv.movieClip.gotoAndPlay(1);
			break;
				default:
				break;
		
		}	
	}
	
	/// <summary>
	/// Only the true-to-false change restores radius 60 and jumps to frame 46; every other pair of
	/// old and new values, including false to false, sets radius 150.
	/// </summary>
	void HandleonChangePegacornMode (bool value)
	{

		if (value == false && _pegacornMode == true) {
			ResetCoinColliderRadius ();
			_mv.movieClip.gotoAndPlay (46);
		} else {
			SetPegacornCoinColliderRadius ();
		}

		// Stored after the branch because the test above needs the previous value.
		_pegacornMode = value;
	}

	public void ResetCoinColliderRadius ()
	{
		_coinCollider.radius = 60.0f;
	}

	public void SetPegacornCoinColliderRadius ()
	{
		_coinCollider.radius = 150.0f;
	}
	
	void HandleonHeroDeadEvent (bool value)
	{
		PegacornDead (value);
	}


	/// <summary>
	/// Raises the same death event as a lethal contact, so PegacornDead runs the normal death
	/// sequence.
	/// </summary>
	public void Suicide()
	{
		_isDead = true;
		EventsManager.HeroIsDead (_isDead);
	}
	
	/// <summary>
	/// Runs every physics step while overlapping, so a hero already touching an enemy dies as soon
	/// as invincibility or pegacorn mode ends. The guards skip god mode, states other than InGame
	/// and a hero already dead.
	/// </summary>
	void OnTriggerStay2D(Collider2D obj)
	{
		
		if (_godMode == true)
						return;
		
		if (GameController.CurrentGameState != GameController.GameState.InGame)
			return;
		
		if (_isDead)
			return;
		switch (obj.tag) {
		case "Enemy2D":
			// An armored hero destroys a meteor entity with 10000 damage and, because of the
			// else-if, is never killed by it.
			if(obj.gameObject.GetComponent<EntityClass>()._isMeteor == true && _equipArmor == true)
			{
				obj.gameObject.GetComponent<EntityClass>().GetDamage(10000);	
			}
			else if (obj.gameObject.GetComponent<EntityClass>().OnScreen == true && _pegacornMode == false && _isInvincible == false) {
				// The static flag is set before the event so PegacornDead receives true and later
				// contacts are ignored.
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
		case "Meteor":
		
			// Meteor-tagged objects are lethal only after IsTouchDown is set.
			if (obj.gameObject.GetComponent<EnemyTypeF>().IsTouchDown == true && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
	
		case "Enemy":
		
			// Dead enemies and bosses are ignored, as are all contacts during pegacorn mode or
			// invincibility.
			if (obj.gameObject.GetComponent<EnemyClass>().IsDead () == false && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
		case "Boss":
			
			if (obj.gameObject.GetComponent<BossClass>().IsDead () == false && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
		default:
				break;
		}
	}
	
	/// <summary>
	/// Same rules as OnTriggerStay2D for the first frame of contact; the two switch blocks must
	/// change together to keep the rules identical.
	/// </summary>
	void OnTriggerEnter2D(Collider2D obj)
	{
		
		if (_godMode == true)
						return;
		
		if (GameController.CurrentGameState != GameController.GameState.InGame)
			return;
		
		if (_isDead)
			return;
		switch (obj.tag) {
		case "Enemy2D":
		
			if(obj.gameObject.GetComponent<EntityClass>()._isMeteor == true && _equipArmor == true)
			{
				obj.gameObject.GetComponent<EntityClass>().GetDamage(10000);	
			}
			else if (obj.gameObject.GetComponent<EntityClass>().OnScreen == true && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
		case "Meteor":
		
			if (obj.gameObject.GetComponent<EnemyTypeF>().IsTouchDown == true && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
			
		case "Enemy":
		
			if (obj.gameObject.GetComponent<EnemyClass>().IsDead () == false && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
		case "Boss":
			
			if (obj.gameObject.GetComponent<BossClass>().IsDead () == false && _pegacornMode == false && _isInvincible == false) {
				_isDead = true;
				EventsManager.HeroIsDead (_isDead);
			}
			break;
		default:
				break;
		}
	}
	

	
	public void startInvincible()
	{
		StartCoroutine(performBlinking());
	}

	/// <summary>
	/// Blinking alternates opaque white with a fully transparent tint (alpha 0).
	/// </summary>
	protected Color[] colors = new Color[] { Color.white, new Color(1, 1, 0, 0) };
	/// <summary>
	/// The loop runs for counter 0 through 30, 31 steps at 0.1 s, so invincibility lasts about 3.1
	/// s. The last step uses index 30, which selects white, leaving the rig visible.
	/// </summary>
	IEnumerator performBlinking()
	{
		int blinkCounter = 0;
		int index = 0;
		
		_isInvincible = true;
		while(blinkCounter <= 30)
		{
			_mv.movieClip.colorTransform = colors[index % 2];
			index++;
			blinkCounter++;
			yield return new WaitForSeconds(0.1f);
		}
		_isInvincible = false;
		yield return new WaitForSeconds(0.1f);
		// The HUD pegacorn button is refreshed only after invincibility has ended.
		EventsManager.UpdatePegacornButtonHudMethod();
	}
	
	/// <summary>
	/// The setters write the static fields directly, with no checks and no events.
	/// </summary>
	public static bool PegacornMode
	{
		get { return _pegacornMode; }
		set { _pegacornMode = value; }
	}
	
	public static bool IsInvincible
	{
		get { return _isInvincible; }
		set { _isInvincible = value; }
	}

	public static bool IsFireSpreadPowerUp
	{
		get { return _isFireSpreadPowerUp; }
		set { _isFireSpreadPowerUp = value; }
	}

	public static bool IsShield
	{
		get { return _isShield; }
		set { _isShield = value; }
	}

	public static bool IsCoinMagnet
	{
		get { return _isCoinMagnet; }
		set { _isCoinMagnet = value; }
	}

	public static bool HaveFairies
	{
		get { return _haveFairies; }
		set { _haveFairies = value; }
	}

	public static bool LeftFairies
	{
		get { return _leftFairies; }
		set { _leftFairies = value; }
	}

	public static bool RightFairies
	{
		get { return _rightFairies; }
		set { _rightFairies = value; }
	}
	
	public static bool IsDead
	{
		get { return _isDead; }
		set { _isDead = value; }
	}
	
	public static bool IsEnter
	{
		get { return _isEnter; }
		set { _isEnter = value; }
	}
	
	public static bool IsDash
	{
		get { return _isDash; }
		set { _isDash = value; }
	}

	void ResumeAnimation()
	{
		_mv.movieClip.play();
	}

	/// <summary>
	/// Outside InGame the clip and both looping sounds are stopped every frame.
	/// </summary>
	void Update ()
	{
		if (_gameState != GameController.GameState.InGame) {
			_mv.movieClip.stop ();
			AudioController.Stop("sfxGallop");
			AudioController.Stop("sfxFlappingWings");
			return;
		}


		if (_isDead == false)
				{
						//runningState
						if (_pegacornMode == false) {
								// Run cycle: reaching frame 14 plays the gallop and loops to 1.
								// Frame 64 also loops to 1, so the frames after 46 (the pegacorn
								// exit) play once before the run resumes.
								if (_mv.movieClip.currentFrame == 14)
                                    {
                                        GameController.PlaySound("sfxGallop");
										_mv.movieClip.gotoAndPlay (1);
								}
								else if (_mv.movieClip.currentFrame == 64)
										_mv.movieClip.gotoAndPlay (1);
						} 
						else 
						{
						// Flight cycle loops frames 33 to 45, playing the wing sound on each pass.
						if (_mv.movieClip.currentFrame == 45)
						{
                            GameController.PlaySound("sfxFlappingWings");
                            _mv.movieClip.gotoAndPlay(33);
                        }
				}
		} 
		else 
		{
						//pegacorn dead
						 if (_isDead == true && _mv.movieClip.currentFrame >= 110) {
			Debug.Log ("tuto " +PlayerInfo.Instance._introTutorialPlayed );
			// Tutorial flag 1 offers the free life first; with lives left the continue popup
			// shows; with none the game goes straight to SaveEndGame.
			if (PlayerInfo.Instance._introTutorialPlayed == 1)
			{
				EventsManager.ShowFreeLifePopUpMethod();
				_mv.movieClip.gotoAndStop(109);
				transform.position = new Vector3 (0, -800, -6);
			}
			else if (GameController.Instance._life > 0)
			{
				EventsManager.ShowContinuePopUpMethod();
				_mv.movieClip.gotoAndStop(109);
				transform.position = new Vector3 (0, -800, -6);
			}
			else
			{
				EventsManager.ChangeGameState (GameController.GameState.SaveEndGame);
				_isDead = false;
			}
				}
		}
	}


	public void AcceptFreeLife()
	{
		// Runs once per save: it sets _acceptFreeLife to 1 and the tutorial flag to 2, so Update
		// never offers the free-life popup again, then grants 3 lives and 3 goo.
		if(PlayerInfo.Instance._acceptFreeLife <= 0)
		{
			PlayerInfo.Instance._acceptFreeLife = 1;
			PlayerInfo.Instance.AddExtraLife (3);
			PlayerInfo.Instance.AddUnicornGoo (3);
			PlayerInfo.Instance._introTutorialPlayed = 2;
			PlayerInfo.Instance.SaveData ();
		}
	}

	void PegacornDead (bool value)
	{
		
		if(_godMode == true)
						return;
			
		// Clearing _isEnter marks the hero as not on screen until PerformHeroEntry finishes.
		_isEnter = false;
		_isDead = value;
		
		// Starting at 81 lets the death animation run to frame 110, where Update takes over.
		_mv.movieClip.gotoAndPlay (81);
		
		if (PlayerInfo.Instance._characterSelected == 1) {
						GameController.PlaySound ("sfxPegacornDied");
						GameController.PlaySound ("sfxDie");
				}
				else
				{
						GameController.PlaySound ("sfxDieDaisy");
						GameController.PlaySound ("sfxDie");
			       }
		
		// Invincibility, shield and power-up spawn counters are cleared so the next life starts
		// without them.
		IsInvincible = false;
		GameController.PowerUpSpawnCount = 0;
		GameController.MagnetUpSpawnCount = 0;
		GameController.ShieldUpSpawnCount = 0;
		IsShield = false;
		
		EventsManager.EndPowerUpDuratioMethod ((int)GameController.PowerUpType.ShieldItem); 
	}

	void HandleonUseContinueGameEvent (bool value)
	{
		// Accepting spends a life, refreshes the HUD and restarts play from y = -800;
		// PerformHeroEntry then raises the hero. Declining freezes on 110 and ends the game.
		if (value == true) {
			PlayerInfo.Instance.UseExtraLive ();
			EventsManager.UpdateLifeHudMethod ();
			EventsManager.UpdateGooHudMethod (PlayerInfo.Instance.unicornGoo);
			transform.position = new Vector3 (0, -800, 0);
			GameController.Instance._useLife = true;
			EventsManager.ChangeGameState (GameController.GameState.InGame);
			_isDead = false;
			StartHeroEntry ();
			
				} else {
						_mv.movieClip.gotoAndStop (110);
						EventsManager.ChangeGameState (GameController.GameState.SaveEndGame);
						_isDead = false;
	
				}
		
	}

	void HandleonUpdateFairyIsDeadEvent (int pos)
	{
		// Position 0 is the left fairy; any other value clears the right one. The shared flag
		// drops only when both are gone.
		if (pos == 0) {
						_leftFairies = false;
				} else {
						_rightFairies = false;
				}
				
				if (_leftFairies == false && _rightFairies == false)
						_haveFairies = false;
	}

	/// <summary>
	/// Both fairies are activated first, then each side stays visible only if its PlayerInfo flag
	/// equals 1. Example: fairy 2, left 1, right 0 shows the left fairy and hides the right one,
	/// marked dead. With fairy below 1, both are hidden and fairy 0 is saved.
	/// </summary>
	void CheckFairy ()
	{
		int fairyCount = PlayerInfo.Instance.fairy;
		int fairyLeft = PlayerInfo.Instance.fairyLeft;
		int fairyRight = PlayerInfo.Instance.fairyRight;
		_objfairieLeft.SetActive(true);
		_objfairieRight.SetActive(true);
		
		
		Debug.Log("fairies is " +  fairyCount + "   fleft = " + fairyLeft + "  , fright = " + fairyRight);
		
		if(fairyCount >= 1)
		{
			_haveFairies = true;


			if(fairyLeft == 1) 
			{
				_leftFairies = true;
				_objfairieLeft.GetComponent <MeshRenderer>().enabled = true;
			}
			else
			{
				_leftFairies = false;
				_objfairieLeft.GetComponent <MeshRenderer>().enabled = false;
				_objfairieLeft.GetComponent<FairyClass>().IsDead = true;
				_objfairieLeft.SetActive(false);
			}
			
			if(fairyRight == 1)
			{
				_rightFairies = true;
				_objfairieRight.GetComponent <MeshRenderer>().enabled = true;
			}
			else
			{
				_rightFairies = false;
				_objfairieRight.GetComponent <MeshRenderer>().enabled = false;
				_objfairieRight.GetComponent<FairyClass>().IsDead = true;
				_objfairieRight.SetActive(false);
			}
		}
		else
		{
			_haveFairies = false;
			_leftFairies = false;
			_rightFairies = false;
			_objfairieLeft.GetComponent<FairyClass>().IsDead = true;
			_objfairieRight.GetComponent<FairyClass>().IsDead = true;
			
			_objfairieLeft.GetComponent <MeshRenderer>().enabled = false;
			_objfairieRight.GetComponent <MeshRenderer>().enabled = false;
			_objfairieLeft.SetActive(false);
			_objfairieRight.SetActive(false);
			
			PlayerInfo.Instance.fairy = 0;
			PlayerInfo.Instance.SaveData();
			Debug.Log ("_objfairies  hide +_+__+_+_+_+_+_+_+_+_+_+__+_+_+_+_+_+_+__+_+_+_+_+__+_");
		}
	}
	/// <summary>
	/// Clears power-up flags, hides both fairies and restores radius 60; _isDead, _isInvincible and
	/// the fairy flags are left as they are.
	/// </summary>
	void ResetStats ()
	{
		_isShield = false;
		_pegacornMode = false;
		_isDash = false;
		_isCoinMagnet = false;
		_isFireSpreadPowerUp = false;
		_isShield = false;
		
		_objfairieLeft.SetActive(false);
		_objfairieRight.SetActive(false);
		
		ResetCoinColliderRadius ();
	}

	public void StartHeroEntry ()
	{
		StartCoroutine (PerformHeroEntry ());
	}

	/// <summary>
	/// SwitchCharacter must come before the blink coroutine, because blinking colors whatever clip
	/// _mv holds. The 3.1 s blink overlaps the 1.5 s wait and the climb.
	/// </summary>
	IEnumerator PerformHeroEntry ()
	{
		ResetStats ();

		if(PlayerInfo.Instance._armor == 1)
		{
			_equipArmor = true;
		}
		else
		{
			_equipArmor = false;
		}
		SwitchCharacter();

		EventsManager.HidePowerUpIndicatorMethod(0);
	
		_isEnter = false;
		StartCoroutine (performBlinking ());
		yield return new WaitForSeconds(1.5f);
		_mv.movieClip.gotoAndPlay(1);
		// Rises 20 units per step. Starting from -800, 23 steps end at -340, the first value not
		// below -350. Each wait lasts at least one frame, so the speed depends on frame rate.
		while(transform.position.y < -350)
		{
			
			transform.position += new Vector3 (0, 20, 0);
			yield return new WaitForSeconds (0.01f);
		}
		yield return new WaitForSeconds (0.1f);
		
		// Fairies, the dash button and enemy spawning start only after the hero reaches position.
		_isEnter = true;
		CheckFairy ();
		EventsManager.HeroEnterScreenMethod (true);
		EventsManager.showDashButtonMethod ();
		EnemyDispenser.Instance().StartEnemyDispenser();

	}

}
