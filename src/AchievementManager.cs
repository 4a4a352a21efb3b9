/*
 * Tracks achievement progress and shows unlock banners one at a time. Game code calls
 * AchievementCheck with a type from 1 to 13, and that type's counter is updated.
 * PerformUnlockAchievement then walks the rows of that type in order. For each row whose goal the
 * counter meets, it saves the unlock flag through ES2, pays the bonus and raises a notification
 * event. That event comes back to HandleonShowAchiementNotificationEvent, which spawns a pooled
 * banner and queues it; each banner's finish event starts the next one. Counters and flags are
 * loaded in Start, so AchievementCheck relies on them being loaded by then.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;


public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Banners spawned and filled in but not yet shown; ShowAchievement takes them off one at a
	/// time.
	/// </summary>
	private Queue _achievementQueue;
	/// <summary>
	/// One running total per achievement type, at index type - 1; replaced by the saved array, or
	/// by a fresh zeroed one, when loaded.
	/// </summary>
	public static int[] _achievementCounters = new int[13];


	/// <summary>
	/// One row per entry of _achievementList, in the same order. Column 0 holds the entry's type,
	/// and column 1 is 1 once unlocked, else 0.
	/// </summary>
	public static int[,] _achievementData;


	private AchievementNotification _achievementPrefab;


	private static AchievementManager _instance;

	/// <summary>
	/// True from ShowAchievement until the banner reports it has finished, so new banners wait in
	/// the queue instead of overlapping.
	/// </summary>
	private bool _achievementShowing;


	//	1 = Play
	//	2 = Coin
	//	3 = Spend
	//	4 = Rich
	//	5 = Travel
	//	6 = Sprint Distance
	//	7 = Kill total
	//	8 = Kill boss

	//	9 = Kill on single play
	//	10= Avoid meteor
	//	11= Special Mode
	//	12= No Special Mode
	//	13= Retry

	public static ArrayList[] _achievementList = new ArrayList[]{
		
		new ArrayList(){0,1,"Ready to Go ","Play Pegacorn once",10,0,1,0,0},
		new ArrayList(){0,1,"Don't Give Up","Play Pegacorn 20 times",100,0,20,0,0},
		new ArrayList(){0,1,"Almost There","Play Pegacorn 60 times",200,0,60,0,0},
		new ArrayList(){0,1,"Keep Coming Back","Play Pegacorn 100 times",500,0,100,0,0},
		new ArrayList(){0,1,"Pegacorn Mania","Play Pegacorn 200 times",1000,0,200,0,0},
		
		new ArrayList(){0,2,"Collector","Collect 5000 coins",10,0,5000,0,0},
		new ArrayList(){0,2,"Good Job","Collect 10000 coins",100,0,10000,0,0},
		new ArrayList(){0,2,"Good Work","Collect 50000 coins",200,0,50000,0,0},
		new ArrayList(){0,2,"Thank You for Hard Work","Collect 100000 coins",500,0,100000,0,0},
		
		new ArrayList(){0,3,"Spender","Spend over 10000 coins in the shop",100,0,10000,0,0},
		new ArrayList(){0,3,"Big Spender","Spend over 50000 coins in the shop",1000,0,50000,0,0},

		new ArrayList(){0,5,"Just Starting","Run a total distance of 200m",10,0,200,0,0},
		new ArrayList(){0,5,"Short Trip","Run a total distance of 2000m",10,0,2000,0,0},
		new ArrayList(){0,5,"Country Trip","Run a total distance of 5000m",10,0,5000,0,0},
		

		new ArrayList(){0,6,"Sprint","Run 100m on single play",10,0,100,0,0},
		new ArrayList(){0,6,"1K Run","Run 1000m on single play",10,0,1000,0,0},
		new ArrayList(){0,6,"Marathon","Run 2000m on single play",10,0,2000,0,0},

		new ArrayList(){0,7,"Destroyer","Destroy 1000 enemies ",100,0,1000,0,0},
		new ArrayList(){0,7,"Monster Killer","Destroy 2000 enemies ",200,0,2000,0,0},
		new ArrayList(){0,7,"God Like","Destroy 3000 enemies ",300,0,3000,0,0},
		
		new ArrayList(){0,8,"Shoot the Big Eye","Destroy boss  1x",100,0,1,0,0},
		new ArrayList(){0,8,"Rage Mode","Destroy boss  6x",300,0,6,0,0},
		new ArrayList(){0,8,"Berserker Mode","Destroy boss 15x",500,0,15,0,0},
		new ArrayList(){0,8,"Specialist","Destroy boss 20x",1000,0,20,0,0},
		
		new ArrayList(){0,9,"First Kill","Destroy one enemy ",10,0,1,0,0},
		new ArrayList(){0,9,"Justice","Destroy 100 enemies in a single play",10,0,100,0,0},
		new ArrayList(){0,9,"Commando","Destroy 200 enemies in a single play",50,0,200,0,0},
		
		new ArrayList(){0,10,"Almost had Me","Avoid 100 meteors",100,0,100,0,0},
		new ArrayList(){0,10,"Evader","Avoid 200 meteors",200,0,200,0,0},
		
		new ArrayList(){0,11,"Tough One","Use Pegacorn mode once",100,0,1,0,0},
		new ArrayList(){0,11,"Helping Hand","Use Pegacorn mode 20x",200,0,20,0,0},
		
		new ArrayList(){0,12,"Master Mode","10 plays without using Pegacorn Mode",1000,0,10,0,0},
		new ArrayList(){0,13,"Fast Runner","Use retry button 20x",100,0,20,0,0},
		
		
	};

	/// <summary>
	/// Each list entry holds, by index: 0 unlocked flag, 1 type, 2 title, 3 detail, 4 coin bonus, 5
	/// bonus type, 6 goal. Entries are grouped by type in ascending order, and goals rise within
	/// each type; PerformUnlockAchievement relies on both to stop early.
	/// </summary>
	public static ArrayList[] AchievementList{
		get{return _achievementList;}
		set{ _achievementList = value;}
	}

	public static int[] AchievementCounters{
		get{return _achievementCounters;}
		set{ _achievementCounters = value;}
	}

	public static int[,] AchievementData{
		get{return _achievementData;}
		set{ _achievementData = value;}
	}


	public static AchievementManager Instance{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		_achievementQueue = new Queue();
		// The pool is created here so that HandleonShowAchiementNotificationEvent can spawn
		// banners from it.
		this._achievementPrefab = Resources.Load<GameObject>( "Assets/InGame/AchievementNotificationPrefab" ).GetComponent<AchievementNotification>();
		this._achievementPrefab.CreatePool();
	}

	/// <summary>
	/// Sets every goal to 1, so any counter of at least 1 meets every goal of its type, and the
	/// next check of that type unlocks all of them at once. Only memory changes; nothing is saved.
	/// </summary>
	public void MakeAchievementEasy(){
		for(int i = 0; i < AchievementList.GetLength( 0 ) ; i++){
			AchievementList[i][6] = 1;
		}
	}

	void Start(){
		LoadAchievement();
	}

	/// <summary>
	/// True only when every row of _achievementData has a nonzero unlock flag.
	/// </summary>
	public bool IsAllAchievementUnlock(){
		int ctn = 0;
	
		for(int i = 0 ; i < _achievementData.GetLength( 0 ) ; i++){
			if(_achievementData[i,1] > 0) ctn++;
		}

		if(ctn == _achievementData.GetLength( 0 )){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Counters go to 1000000, above every goal in the list, and all flags go to 1. No bonus is
	/// paid and no banner is shown. Both arrays are saved and then reloaded, so memory matches the
	/// save.
	/// </summary>
	public void UnlockAllAchievement(){
		
		
		int i = 0;
		for(i=0; i < _achievementCounters.Length ; i++){
			_achievementCounters[i] = 1000000;
		}

		for(i=0; i < _achievementData.GetLength( 0 ) ; i++){
			_achievementData[i,1] = 1;
		}

		SaveAchievementCounter();
		SaveAchievementData();

		LoadAchievement();

	}
	public void SaveAchievementCounter(){
		ES2.Save(_achievementCounters,"AchievementCounters");
	}

	public void SaveAchievementData(){
		ES2.Save(_achievementData,"AchievementData");
	}

	/// <summary>
	/// Counters load before data, and each falls back to a fresh, saved default when its ES2 key is
	/// missing.
	/// </summary>
	public void LoadAchievement(){
		LoadAchievementCounters ();
		LoadAchievementData ();

		Debug.Log("ac 0-1 = "+_achievementData[0,1]+"   "+_achievementData.GetLength( 0 ));
		Debug.Log("ac 0 = "+_achievementCounters[0]+"  Pegacorn Counter ========================================== ");
	}
	
	public void LoadAchievementCounters ()
	{
		if (ES2.Exists ("AchievementCounters")) 
		{
			_achievementCounters = ES2.LoadArray<int>("AchievementCounters");

		}
		
		else 
		{
			ResetAchievementCounters();
		}
	}



	public void LoadAchievementData ()
	{
		if (ES2.Exists ("AchievementData")) 
		{
			_achievementData = ES2.Load2DArray<int>("AchievementData");

			
		}
		
		else 
		{
			ResetAchievementData();
		}
	}


	public void ResetAchievementCounters(){

		_achievementCounters = new int[13];

		for(int i=0 ; i < _achievementCounters.Length ;i++){
			_achievementCounters[i] = 0;
		}


		SaveAchievementCounter();
	}



	/// <summary>
	/// Rebuilds the rows from _achievementList, copying the type from index 1 and clearing every
	/// flag, then saves them.
	/// </summary>
	public void ResetAchievementData(){

		_achievementData = new int[_achievementList.GetLength( 0 ),2];
		for(int i = 0 ; i < _achievementList.GetLength( 0 ) ;i++){
			_achievementData[i,0] = (int)_achievementList[i][1];
			_achievementData[i,1] = 0;
		}

		SaveAchievementData();

	}



	void OnEnable(){
		EventsManager.onShowAchiementNotificationEvent += HandleonShowAchiementNotificationEvent;
		EventsManager.onUpdateAchievementNotificationFinishEvent += HandleonUpdateAchievementNotificationFinishEvent;
	}
	
	void OnDisable()
	{
		EventsManager.onShowAchiementNotificationEvent -= HandleonShowAchiementNotificationEvent;
		EventsManager.onUpdateAchievementNotificationFinishEvent -= HandleonUpdateAchievementNotificationFinishEvent;
	}

	void HandleonShowAchiementNotificationEvent ( string textTitle, string textDetail , int type )
	{
		// Spawned at the same off-screen start position that the banner's OnEnable sets.
		AchievementNotification notification = _achievementPrefab.Spawn(new Vector3(4500f, 700f, -110f), this.transform.localRotation);
		notification.SetParameter(textTitle,textDetail,type);
		_achievementQueue.Enqueue(notification);
		// Shown at once only when it is the sole queued banner and none is showing; otherwise it
		// waits for the finish event.
		if(_achievementQueue.Count == 1 && !_achievementShowing){
			ShowAchievement();
		}
	}

	void HandleonUpdateAchievementNotificationFinishEvent ()
	{

		// Raised when a banner has slid away; the next queued banner, if any, starts now.
		_achievementShowing = false;
		if(_achievementQueue.Count > 0){
			ShowAchievement();
		}
	}



	void ShowAchievement(){

		GameController.PlaySound( "sfxAchievement" );
		GameController.PlaySound ( "sfxAchievementUnlocked" );

		_achievementShowing = true;
		// Both callers check that the queue is not empty first, since Queue.Dequeue throws on an
		// empty queue.
		AchievementNotification notification = (AchievementNotification)(_achievementQueue.Dequeue());
		notification.ShowNotification();

	}


	public void AchievementCheck(int type, int value = 0)
	{
		// Types outside 1 to 13 fall to default and change nothing. Only types 3 and 6 save the
		// counters here; the other cases change memory only until SaveAchievementCounter runs.
		int index = type - 1;
		
		switch (type)
		{
		// Play count and boss kills grow by one per call; value is ignored.
		case 1:
		case 8:
			AchievementManager._achievementCounters[index] = AchievementManager._achievementCounters[index] + 1;
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 2:
		case 10:
			AchievementManager._achievementCounters[index] = AchievementManager._achievementCounters[index] + value;
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 3:
			AchievementManager._achievementCounters[index] = AchievementManager._achievementCounters[index] + value;
			Debug.Log( "_achievementCounters  = "+_achievementCounters[index]+"   val  = "+ value );
			SaveAchievementCounter ();
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 4:
			// Tracks the current gold, not a running total.
			AchievementManager._achievementCounters[index] = (int)PlayerInfo.Instance.gold;
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 5:
			AchievementManager._achievementCounters[index] = AchievementManager._achievementCounters[index] + value;
			Debug.Log( "_achievementCounters  = "+_achievementCounters[index]+"   val  = "+ value );
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 6:
			// Single-play distance replaces the counter with value, so a shorter run lowers it;
			// rows already unlocked stay unlocked.
			AchievementManager._achievementCounters[index] = value;
			SaveAchievementCounter();
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 7:
			// Adds this play's kills to the running total: 950 + 80 = 1030 meets the 1000 goal but
			// not the 2000 one. Case 9 instead replaces the counter with the same kill count for
			// the single-play goals.
			AchievementManager._achievementCounters[index] = AchievementManager._achievementCounters[index] + GameController.EnemyDestroyed;
			Debug.Log( "_achievementCounters  = "+_achievementCounters[index]+"   val  = "+ GameController.EnemyDestroyed );
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 9:
			AchievementManager._achievementCounters[index] = GameController.EnemyDestroyed;
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 11:
			AchievementManager._achievementCounters[index] = AchievementManager._achievementCounters[index] + 1;
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		case 12:
		{

			// A play counts only when value is 0; any other value leaves the counter as it is.
			if (value == 0)
			{
				AchievementManager._achievementCounters[index]++;
			}

			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		}
		case 13:
		{

				AchievementManager._achievementCounters[index]++;
			
			UnlockAchievement(type, AchievementManager._achievementCounters[index]);
			break;
		}
		default:
			{
			break;
		}
		}
	}


	void UnlockAchievement(int type, int counter){
		this.StartCoroutine(this.PerformUnlockAchievement(type, counter));
	}

	IEnumerator PerformUnlockAchievement(int type, int counter){

		// The whole loop runs before the single wait at the end. Rows of lower types are passed
		// over, and the first row of a higher type ends the search.
		for(int i=0;i<_achievementData.GetLength(0);i++){
			if(_achievementData[i,0]>type){
				break;
			}
			// Unlocked rows are skipped. For example, type 8 with counter 6 and its goal-1 row
			// already unlocked unlocks the goal-6 row, then stops at goal 15.
			if(_achievementData[i,0] == type && _achievementData[i,1] == 0){
			
				int bonus = (int)AchievementManager.AchievementList[i][4];
				int bonusType = (int)AchievementManager.AchievementList[i][5];
				int acGoal = (int)AchievementManager.AchievementList[i][6];

				string stitle = (string)AchievementManager.AchievementList[i][2];
				string sdetail = (string)AchievementManager.AchievementList[i][3];

				if(type == 10){
					Debug.Log( stitle +" "+sdetail+" counter "+counter + " acGoal = "+acGoal);
				}

				if(counter >= acGoal){
					GameController.PlaySound( "sfxAchievement" );

					// Both the list entry and the data row are marked, but only the data array is
					// saved.
					_achievementList[i][0] = 1; //Persistance
					_achievementData[i,1] = 1; //for Alert
					SaveAchievementData();
					PlayerInfo.Instance.addMoney(bonus);
				
				

					EventsManager.ShowAchiementNotificationMethod( stitle, sdetail ,1);
					
				}else{
					// Goals rise within a type, so once one goal is unmet, no later row of that
					// type can be met.
					break;
				}

			}
		}
		
		yield return new WaitForSeconds(0.01f);
	}

}
