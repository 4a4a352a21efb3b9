/*
 * Holds the player's persistent profile: currency, consumables, upgrade levels, run statistics and
 * one-off flags, each stored in PlayerPrefs under its own key. Awake publishes the singleton and
 * loads at once. A missing Gold key means no saved profile, so every field is zeroed, mission and
 * achievement state is reset through their managers, and everything is written out. Mutators
 * change fields in memory, and only some of them save straight away.
 */
using UnityEngine;
using System.Collections;

public class PlayerInfo : MonoBehaviour {
	private static PlayerInfo instance;
	//levelup
	public ArrayList bulletDamagePriceList= new ArrayList(){ 500.0f,2000.0f,5000.0f,10000.0f,20000.0f,50000.0f,999999.0f,999999.0f	};
	public ArrayList fireRatePriceList= new ArrayList(){500.0f,2000.0f,5000.0f,10000.0f,20000.0f,50000.0f,999999.0f,999999.0f	};
	public ArrayList powerUpDurationPriceList= new ArrayList(){500.0f,2000.0f,5000.0f,10000.0f,20000.0f,50000.0f,999999.0f,999999.0f	};
	public ArrayList pegacornDurationPriceList= new ArrayList(){500.0f,2000.0f,5000.0f,10000.0f,20000.0f,50000.0f,999999.0f,999999.0f};
	/// <summary>
	/// Seven firing intervals stepping down by 0.02, from 0.22 at index 0 to 0.10 at index 6.
	/// </summary>
	public ArrayList fireRateList = new ArrayList (){0.22f,0.20f,0.18f,0.16f,0.14f,0.12f,0.10f}; //more faster

	/// <summary>
	/// Levels start at 0 and rise by one per Upgrade call; ShopData reads level n as the first n
	/// items of that row being bought.
	/// </summary>
	public int bulletDamageLevel;
	public int fireRateLevel;
	public int pegacornDurationLevel;
	public int powerUpDurationLevel;

	public float gold;
	public  int unicornGoo;
	/// <summary>
	/// Only dash1 carries the chosen stage, set by PurchaseDash; dash2 and dash3 are only loaded or
	/// cleared in this class.
	/// </summary>
	public  int dash1;
	public  int dash2;
	public  int dash3;
	public  int extraLife;
	public  int fairy;
	public  int fairyLeft;
	public  int fairyRight;
	public  int _characterSelected=1;
	public  int _introTutorialPlayed=0;

	public int distance =0;
	public int kill =0;
	public int combo =0;
	public float score=0;
	public float highScore=0;
	public int introPlayed=0;
	public int _endingPlayed=0;
	public int rainbowBulletTrail=0;
	public int doubleCoin=0;
	public int doublePowerUp=0;
	public int _armor=0;

	public int likeFacebook=0;
	public int followTwitter=0;
	public int subscribeYoutube=0;
	public int downloadGames=0;
	public int likeJojoFacebook=0;
	public int followJojoTwitter=0;
	public int _endingEnable=0;
	public int _acceptFreeLife=0;
	public int _fistTimeMissionNotification=0;
	public int _gotNewAchievement=0;
	public int _gotCompleteNewMission=0;
	public int _showLoginTT=0;
	public int _buyIapCounter=0;

	public static PlayerInfo Instance
	{
		get{ return instance;}
	}

	/// <summary>
	/// Loading in Awake fills the fields before Start methods run, such as ShopData.Init, which
	/// reads them.
	/// </summary>
	public void Awake(){
		instance = this;
		LoadData();
	}

	public void LoadData(){
     // The Gold key marks a saved profile. Any other key that is missing then reads as 0 from
     // GetInt or GetFloat.
     if(PlayerPrefs.HasKey("Gold")){
		bulletDamageLevel =  PlayerPrefs.GetInt("BulletDamageLevel");
		fireRateLevel =  PlayerPrefs.GetInt("FireRateLevel");
		pegacornDurationLevel = PlayerPrefs.GetInt("PegacornDurationLevel");
		powerUpDurationLevel = PlayerPrefs.GetInt("PowerUpDurationLevel");
		gold =  PlayerPrefs.GetFloat("Gold");
		unicornGoo =  PlayerPrefs.GetInt("UnicornGoo");
		if(unicornGoo<0){
			unicornGoo=0;
		}
		dash1 = PlayerPrefs.GetInt("Dash1");
		dash2 = PlayerPrefs.GetInt("Dash2");
		dash3 = PlayerPrefs.GetInt("Dash3");
		extraLife =  PlayerPrefs.GetInt("ExtraLife");
		fairy =  PlayerPrefs.GetInt("Fairy");
		fairyLeft =  PlayerPrefs.GetInt("FairyLeft");
		fairyRight =  PlayerPrefs.GetInt("FairyRight");
		distance =  PlayerPrefs.GetInt("Distance");
		kill =  PlayerPrefs.GetInt("Kill");
		combo =  PlayerPrefs.GetInt("Combo");
		highScore =  PlayerPrefs.GetFloat("HighScore");
		score =  PlayerPrefs.GetFloat("Score");
		introPlayed =  PlayerPrefs.GetInt("Intro");
		_endingPlayed =  PlayerPrefs.GetInt("EndingPlayed");
		rainbowBulletTrail =  PlayerPrefs.GetInt("RainbowBulletTrail");
		likeFacebook =  PlayerPrefs.GetInt("LikeFacebook");			
		followTwitter =  PlayerPrefs.GetInt("FollowTwitter");			
		subscribeYoutube =  PlayerPrefs.GetInt("SubscribeYoutube");			
		downloadGames =  PlayerPrefs.GetInt("DownloadGames");			
		likeJojoFacebook =  PlayerPrefs.GetInt("LikeJojoFacebook");			
		followJojoTwitter =  PlayerPrefs.GetInt("FollowJojoTwitter");			
		doubleCoin =  PlayerPrefs.GetInt("DoubleCoin");			
		doublePowerUp =  PlayerPrefs.GetInt("DoublePowerUp"); 
		_armor =  PlayerPrefs.GetInt("Armor");		
		_acceptFreeLife =  PlayerPrefs.GetInt("AcceptFreeLife");	
		_introTutorialPlayed =  PlayerPrefs.GetInt("IntroTutorialPlayed");	
		_endingEnable =  PlayerPrefs.GetInt("EndingEnable");
		_fistTimeMissionNotification =  PlayerPrefs.GetInt("FistTimeMissionNotification");
		_showLoginTT =  PlayerPrefs.GetInt("ShowLoginTT");
		_buyIapCounter =  PlayerPrefs.GetInt("BuyIapCounter",0);
     }else{
        // ResetData calls AchievementManager.Instance and MissionManager.Instance, so both must
        // already be set here. SaveData then writes the zeroed fields.
        ResetData();
        SaveData();
     }
	}

	/// <summary>
	/// Sets the three perks in memory only; nothing is written until SaveData runs.
	/// </summary>
	public void TestDoubleCoin(){
		doubleCoin=1;
		doublePowerUp=1;
		_armor=1;
	}
	public void RemoveDoubleCoin(){
		doubleCoin=0;
		doublePowerUp=0;
		_armor=0;
	}

	/// <summary>
	/// Writes every persisted field; _characterSelected and the two _got flags have no key and live
	/// only in memory. PlayerPrefs holds these writes until PlayerPrefs.Save runs or the
	/// application quits.
	/// </summary>
	public void SaveData(){
		PlayerPrefs.SetInt("BulletDamageLevel", bulletDamageLevel);
		PlayerPrefs.SetInt("FireRateLevel", fireRateLevel);
		PlayerPrefs.SetInt("PegacornDurationLevel", pegacornDurationLevel);
		PlayerPrefs.SetInt("PowerUpDurationLevel", powerUpDurationLevel);
		PlayerPrefs.SetFloat("Gold", gold);
		if(unicornGoo<0){
			unicornGoo=0;
		}
		PlayerPrefs.SetInt("UnicornGoo", unicornGoo);

		PlayerPrefs.SetInt("Dash1", dash1);
		PlayerPrefs.SetInt("Dash2", dash2);
		PlayerPrefs.SetInt("Dash3", dash3);
		PlayerPrefs.SetInt("ExtraLife", extraLife);
		PlayerPrefs.SetInt("Fairy", fairy);
		PlayerPrefs.SetInt("FairyLeft", fairyLeft);
		PlayerPrefs.SetInt("FairyRight", fairyRight);
		PlayerPrefs.SetInt("Distance", distance);
		PlayerPrefs.SetInt("Kill", kill);
		PlayerPrefs.SetInt("Combo", combo);
		PlayerPrefs.SetFloat("HighScore", highScore);
		PlayerPrefs.SetFloat("Score", score);
		PlayerPrefs.SetInt("Intro", introPlayed);
		PlayerPrefs.SetInt("EndingPlayed", _endingPlayed);
		PlayerPrefs.SetInt("RainbowBulletTrail", rainbowBulletTrail);
		PlayerPrefs.SetInt("LikeFacebook", likeFacebook);
		PlayerPrefs.SetInt("FollowTwitter", followTwitter);
		PlayerPrefs.SetInt("SubscribeYoutube", subscribeYoutube);
		PlayerPrefs.SetInt("DownloadGames", downloadGames);
		PlayerPrefs.SetInt("LikeJojoFacebook", likeJojoFacebook);
		PlayerPrefs.SetInt("FollowJojoTwitter", followJojoTwitter);
		PlayerPrefs.SetInt("DoubleCoin", doubleCoin);
		PlayerPrefs.SetInt("DoublePowerUp", doublePowerUp);
		PlayerPrefs.SetInt("Armor", _armor);
		PlayerPrefs.SetInt("IntroTutorialPlayed", _introTutorialPlayed);
		PlayerPrefs.SetInt("AcceptFreeLife", _acceptFreeLife);
		PlayerPrefs.SetInt("EndingEnable", _endingEnable);
		PlayerPrefs.SetInt("FistTimeMissionNotification", _fistTimeMissionNotification);
		PlayerPrefs.SetInt("ShowLoginTT", _showLoginTT);
		PlayerPrefs.SetInt("BuyIapCounter", _buyIapCounter);
	}

    /// <summary>
    /// Zeroes the persisted fields, leaving _characterSelected and the two _got flags as they are.
    /// It then resets achievement and mission state, which save themselves. Player fields are saved
    /// by LoadData right afterwards.
    /// </summary>
    public  void ResetData(){
    	bulletDamageLevel=0;
     	fireRateLevel=0;
		pegacornDurationLevel=0;
		powerUpDurationLevel=0;
		gold=0;
		unicornGoo=0;
		dash1=0;
		dash2=0;
		dash3=0;
		extraLife=0;
		fairy=0;
		fairyLeft=0;
		fairyRight=0;

		distance =0;
		kill =0;
		combo =0;
		highScore =0;
		score=0;
		introPlayed=0;
		_endingPlayed=0;
		rainbowBulletTrail=0;
		doubleCoin=0;
		doublePowerUp=0;
		_armor=0;
		likeFacebook=0;
		followTwitter=0;
		subscribeYoutube=0;
		downloadGames=0;
		likeJojoFacebook=0;
		followJojoTwitter=0;
		_introTutorialPlayed=0;
		_acceptFreeLife=0;
		_endingEnable=0;
		_fistTimeMissionNotification=0;
		_buyIapCounter = 0;
		_showLoginTT=0;

	    AchievementManager.Instance.ResetAchievementCounters();
	    AchievementManager.Instance.ResetAchievementData();
	    MissionManager.Instance.ResetMissionCounters();
	    MissionManager.Instance.ResetMissionData();
    }
    
    /// <summary>
    /// Clears only the per-run score and the goo count; high score and totals stay.
    /// </summary>
    public  void ResetGame(){
		score=0;
		unicornGoo=0;
    }

	/// <summary>
	/// Decrements in memory and writes only this key, and only when it already exists from an
	/// earlier save.
	/// </summary>
	public void UseExtraLive()
	{
		extraLife--;
		if (PlayerPrefs.HasKey("ExtraLife")) {
		    PlayerPrefs.SetInt("ExtraLife", extraLife);
		}
	}

	/// <summary>
	/// Same pattern as UseExtraLive; a negative goo count is clamped to 0 by the next SaveData or
	/// LoadData.
	/// </summary>
	public void UsePegacorn()
	{
		unicornGoo--;
		if (PlayerPrefs.HasKey("UnicornGoo")) {
		    PlayerPrefs.SetInt("UnicornGoo", unicornGoo);
		}
	}

	/// <summary>
	/// The Upgrade methods only raise a level; they neither charge gold nor save, leaving both to
	/// the caller.
	/// </summary>
	public void UpgradeBulletDamage()
	{
		bulletDamageLevel++;
		Debug.Log("bulletDamageLevel++");
	}

	public void UpgradePegacornDuration()
	{
		pegacornDurationLevel++;
	}

	public void UpgradePowerUpDurationLevel()
	{
		powerUpDurationLevel++;
	}

	public void UpgradeFireRateLevel()
	{
		fireRateLevel++;
	}

	public void EnableDash(int dash)
	{
	}
	
	/// <summary>
	/// Clears all three dash fields whatever type is passed.
	/// </summary>
	public void UseDash(int type)
	{
		dash1 = 0;
		dash2 = 0;
		dash3 = 0;
	}

	/// <summary>
	/// Every dash type is stored in dash1 as its stage number, which ShopData.Init switches on.
	/// Types other than 1 to 3 change nothing.
	/// </summary>
	public void PurchaseDash(int type)
	{
		if (type==1){
			dash1 = 1;
		}else if(type == 2){
			dash1 = 2;
		}else if(type == 3){
			dash1 = 3;
		}
	}

	public void AddExtraLife(int value)
	{
		extraLife += value;
	}
	public void ResetUnicornGoo()
	{
		unicornGoo = 0;
	}
	public void AddUnicornGoo(int value)
	{
		unicornGoo += value;
	}
	/// <summary>
	/// Adds five fairies and sets both side flags to 1, without saving.
	/// </summary>
	public void PurchaseFairies()
	{
		fairy += 5;
		fairyLeft =1;
		fairyRight =1;
	}

	/// <summary>
	/// Removes one fairy and saves the whole profile.
	/// </summary>
	public void FairyDestroyed(int value)
	{
		fairy -- ;
		SaveData();
	}


	/// <summary>
	/// Adds the amount, plays a sound and saves; MissionManager pays mission bonuses through here.
	/// </summary>
	public void addMoney(float value){
		Debug.Log("bonus = "+value);
		GameController.PlaySound ("sfxItem");
        gold = gold+value;
		SaveData();
	}

	/// <summary>
	/// Subtracts the price with no balance check of its own. The price, truncated to int (499.9
	/// becomes 499), goes to achievement check type 3, and the logs show AchievementCounters[2]
	/// around that call.
	/// </summary>
	public void UseMoney(float price){
		gold = gold - price;
		Debug.Log("Use money Before "+price+" Achievement counter "+AchievementManager.AchievementCounters[2]);
		AchievementManager.Instance.AchievementCheck (3,(int)price);
		GameController.PlaySound ("sfxPurchase");
		SaveData();

		Debug.Log("Use money after "+price+" Achievement counter "+AchievementManager.AchievementCounters[2]);
	}
}
