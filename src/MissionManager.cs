/*
 * Tracks missions with three pieces of state: a static catalog of rows, three active picks of
 * distinct types, and one progress counter per mission type. The counters and the picks are saved
 * through ES2. Awake publishes the singleton and Start loads both arrays, creating and saving
 * fresh ones when no save exists. Game code reports progress through MissionCheck, which updates
 * the counter for a type and starts a coroutine. That coroutine compares the counter with the goal
 * of the active mission of that type and, once the goal is met, pays the catalog bonus through
 * PlayerInfo.addMoney.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {

	/// <summary>
	/// Each row holds boxed values read by index: 0 is a done flag set to 1 on completion, 1 the
	/// type (1 to 8), 2 the title, 3 the detail, 4 the gold bonus, 5 a bonus type and 6 the goal.
	/// Reads cast back, as in (int)row[6].
	/// </summary>
	public static ArrayList[] _missionList= new ArrayList[]{	
		new ArrayList () { 0, 1, "Collect 100 gold coin ","Collect 100 Coin in single run", 10 ,0, 100 ,0,0},
		new ArrayList () { 0, 1, "Collect 200 gold coin ","Collect 200 Coin in single run", 20 ,0, 200 ,0,0},
		new ArrayList () { 0, 1, "Collect 300 gold coin ","Collect 300 Coin in single run", 30 ,0, 300 ,0,0},

		new ArrayList () { 0, 2, "Collect 1000 gold coin ","Collect 1000 Coin in multiple run", 50 ,0, 1000 ,0,0},
		new ArrayList () { 0, 2, "Collect 2000 gold coin ","Collect 2000 Coin in multiple run", 100 ,0, 2000 ,0,0},
		new ArrayList () { 0, 2, "Collect 3000 gold coin ","Collect 3000 Coin in multiple run", 150 ,0, 3000 ,0,0},
		new ArrayList () { 0, 3, "Kill 20 Enemy","Kill 20 Enemy in single run" ,  10 ,0, 20 ,0,0},
		new ArrayList () { 0, 3, "Kill 50 Enemy","Kill 50 Enemy in single run" , 20 ,0, 50 ,0,0},
		new ArrayList () { 0, 3, "Kill 100 Enemy","Kill 100 Enemy in single run" , 30 ,0, 100 ,0,0},

		new ArrayList () { 0, 4, "Kill 150 Enemy","Kill 150 Enemy in multiple run", 50 ,0, 150 , 0,0},
		new ArrayList () { 0, 4, "Kill 300 Enemy","Kill 300 Enemy in multiple run", 100 ,0, 300 , 0,0},
		new ArrayList () { 0, 4, "Kill 500 Enemy","Kill 500 Enemy in multiple run", 150 ,0, 500 , 0,0},
		new ArrayList () { 0, 5, "Travel 200 Meter","Travel 200 Meter in single run" ,  20 ,0, 200 ,0,0},
		new ArrayList () { 0, 5, "Travel 400 Meter","Travel 400 Meter in single run" , 40 ,0, 400 ,0,0},
		new ArrayList () { 0, 5, "Travel 600 Meter","Travel 600 Meter in single run" , 60 ,0, 600 ,0,0},
		new ArrayList () { 0, 6, "Travel 2000 Meter","Travel 2000 Meter in multiple run" ,  100 ,0, 2000 ,0,0},
		new ArrayList () { 0, 6, "Travel 4000 Meter","Travel 4000 Meter in multiple run" , 200 ,0, 4000 ,0,0},
		new ArrayList () { 0, 6, "Travel 6000 Meter","Travel 6000 Meter in multiple run" , 300 ,0, 6000 ,0,0},
		new ArrayList () { 0, 7, "Use Pegacorn Mode 3 times","Use Pegacorn Mode 3 times in single run" ,  100 ,0, 3 ,0,0},
		new ArrayList () { 0, 7, "Use Pegacorn Mode 5 times","Use Pegacorn Mode 5 times in single run" , 200 ,0, 5 ,0,0},
		new ArrayList () { 0, 7, "Use Pegacorn Mode 8 times","Use Pegacorn Mode 8 times in single run" , 300 ,0, 8 ,0,0},

		new ArrayList () { 0, 8, "Avoid Meteor 10 times","Avoid Meteor 10 times in single run" ,  20 ,0, 10 ,0,0},
		new ArrayList () { 0, 8, "Avoid Meteor 20 times","Avoid Meteor 20 times in single run" , 40 ,0, 20 ,0,0},
		new ArrayList () { 0, 8, "Avoid Meteor 30 times","Avoid Meteor 30 times in single run" , 60 ,0, 30 ,0,0},

	};

	/// <summary>
	/// Indexed by mission type minus one, so types 1 to 8 use slots 0 to 7. A loaded save replaces
	/// the array with whatever length was stored.
	/// </summary>
	public static int[] _missionCounters = new int[14];
	/// <summary>
	/// One row per active mission: column 0 is the catalog row index, column 1 its type, and column
	/// 2 is 1 once completed, 0 before.
	/// </summary>
	public static int[,]  _missionData;

	private static MissionManager _instance;
	
	public static MissionManager Instance{
		get {return _instance;}
	}

	private void Awake(){
		_instance = this;
	}
	
	// Use this for initialization
	private void Start () {
		LoadMission ();
	}
	
	public void SaveMissionCounter(){
		ES2.Save(_missionCounters, "MissionCounters");
	}
	
	public void SaveMissionData(){
		ES2.Save(_missionData, "MissionData");
	}

	public void LoadMission (){
		LoadMissionCounters ();
		LoadMissionData ();
	}
	
	public void LoadMissionCounters (){
		// On a first run the reset both creates and saves the counters, so the next launch takes
		// the load branch.
		if(ES2.Exists("MissionCounters")){
			_missionCounters = ES2.LoadArray<int>("MissionCounters");
		}else{
			ResetMissionCounters();
		}	
	}
	
	public void LoadMissionData (){
		if(ES2.Exists("MissionData")){
			_missionData  = ES2.Load2DArray<int>("MissionData");	
		}else{
			ResetMissionData();
		}	
	}
	
	public void ResetMissionCounters(){
		_missionCounters = new int[14];
		for(int i=0;i<_missionCounters.Length;i++){
			_missionCounters[i] = 0;
		}
		SaveMissionCounter();
	}
	
	public void ResetMissionData(){
		CreateMission();
		SaveMissionData();
	}
	
	/// <summary>
	/// Sums the column-2 done flags, so a freshly created set gives a result from 0 to 3.
	/// </summary>
	public int CheckMission(){
		int doneCount = 0;
		for (int i=0; i<_missionData.GetLength(0); i++) { 
			doneCount += _missionData[i,2];
		}
		return doneCount;
	}
	
	/// <summary>
	/// Random.Range with integers excludes its upper bound, so r spans 0 to 23 for the 24 rows.
	/// Each later pick redraws until its type differs from every earlier pick. For example, if the
	/// first draw is row 4 (type 2), the second loop repeats until it lands on a row whose type is
	/// not 2.
	/// </summary>
	public void CreateMission(){
		int[] pickedTypes = new int [3];
		int curr = 0;
		_missionData  = new int[3, 3];
		int r = UnityEngine.Random.Range(0, _missionList.Length);
		curr = (int)_missionList[r][1];
		_missionData[0,0]=r;
		_missionData[0,1]=curr;
		_missionData[0,2]=0;
		pickedTypes[0]=curr;
		
		while(curr==pickedTypes[0]){
			r = UnityEngine.Random.Range(0, _missionList.Length);
			curr = (int)_missionList[r][1];
		}
		_missionData[1,0]=r;
		_missionData[1,1]=curr;
		_missionData[1,2]=0;
		pickedTypes[1]=curr;


		
		while(curr==pickedTypes[0] || curr==pickedTypes[1]){
			r = UnityEngine.Random.Range(0, _missionList.Length);
			curr = (int)_missionList[r][1];
		}
		_missionData[2,0]=r;
		_missionData[2,1]=curr;
		_missionData[2,2]=0;
		pickedTypes[2]=curr;
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
	}
	
	void HandleonShowAchiementNotificationEvent(string textTitle, string textDetail) {
	}

	void HandleonUpdateMissionNotificationFinishEvent() {
	}
	
	private void ShowMission(){
		GameController.PlaySound ("sfxMission");
	}
	
	//Mission SECTION################################################################################
	public void MissionCheck(int type,int value=0){
		int id = type-1;
		switch (type)
		{
			case 1: 
				_missionCounters[id] = value;
				UnlockMission(type,_missionCounters[id]);
			break;
			case 2:
				_missionCounters[id] += value;
				UnlockMission(type,_missionCounters[id]);
			break;
			case 3: 
				_missionCounters[id] = value;
				UnlockMission(type,_missionCounters[id]);
			break;
			case 4:
				_missionCounters[id] += value;
				UnlockMission(type,_missionCounters[id]);
			break;
			case 5: 
				_missionCounters[id] = value;
				UnlockMission(type,_missionCounters[id]);
			break;
			case 6:
				_missionCounters[id] += value;
				UnlockMission(type,_missionCounters[id]);
			break;
			case 7:
				_missionCounters[id] = value;
				UnlockMission(type,_missionCounters[id]);
			break; 
			case 8: 
				_missionCounters[id] = value;
				UnlockMission(type,_missionCounters[id]);
			break;
		}
	}

	private void UnlockMission(int type,int counter){
		StartCoroutine(PerformUnlockMission(type,counter));
	}
	/// <summary>
	/// Walks the active rows in order, looking only at unfinished rows of this type. When the
	/// counter meets the goal (say 120 against 100), it flags the catalog row and the active row,
	/// saves the picks, pays the bonus and notifies. An unmet goal breaks the loop. All of this
	/// runs before the first yield.
	/// </summary>
	private IEnumerator PerformUnlockMission(int type,int counter){
		int i=0;
		while(i<_missionData.GetLength(0))
		{
			int id = _missionData[i,0];
			if(_missionData[i,1]==type && _missionData[i,2]==0){
				int bonus=(int)MissionList[id][4];
				int bonusType=(int)MissionList[id][5];
				int acGoal=(int)MissionList[id][6];
				string stitle = (string)MissionList[id][2];
				string sdetail = (string)MissionList[id][3];
				if(type==10){
					Debug.Log(stitle+" "+sdetail+" counter "+counter+" acGoal = "+acGoal);
				}
				if(counter>=acGoal){
					GameController.PlaySound("sfxAchievement");
					MissionList[id][0]=1;
					_missionData[i,2]=1;
					SaveMissionData();
					PlayerInfo.Instance.addMoney(bonus);
					EventsManager.ShowAchiementNotificationMethod(stitle,sdetail,2);
				}else{
					break;
				}
			}
			i++;
		}
		yield return new WaitForSeconds(.01f);
	}
	
	public static ArrayList[] MissionList { 
		get { return _missionList; }
		set { _missionList = value; }
	}
	
	public static int[] MissionCounters { 
		get { return _missionCounters; }
		set { _missionCounters = value; }
	}

	public static int[,] MissionData { 
		get { return _missionData ; }
		set { _missionData = value ; }
	}
}
