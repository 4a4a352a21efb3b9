/*
 * Builds the scrolling achievement list. Start creates one prefab row per entry of
 * AchievementManager.AchievementList, parents it under the scroll menu and fills its text, and
 * ReloadData later refreshes each row's progress. Rows are kept in creation order, so list index i
 * matches achievement index i in both AchievementList and AchievementData.
 */
using UnityEngine;
using System;
using System.Collections;

public class AchievementMenuItems : MonoBehaviour
{
	private static AchievementMenuItems _instance;
	public static AchievementMenuItems Instance { get { return _instance; } }
	
	// Public
	public GameObject			_achievementItemPrefab;
	public GameObject			_scrollMenu;
	
	// Private
	private int					_lastId;
	private ArrayList			_achievementItemsList;
	
	public int lastId { get { return _lastId; } }
	
	void Awake()
	{
		_instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Load Item Array
		_achievementItemsList = new ArrayList();

		loadAchievementItems(_scrollMenu, AchievementManager.AchievementList, ref _achievementItemsList);
	}

	void loadAchievementItems(GameObject scrollMenu, ArrayList[] menuArray, ref ArrayList itemList) {
		// Rows stack downward from 1460 units above the menu origin, 135 apart: row 0 at 1460, row
		// 1 at 1325, row 2 at 1190.
		float posY = 1460.0f;
		float distY = 135.0f; //Distance Y
		GameObject itemObject = null;
		
		for(int i=0;i<menuArray.Length;i++)
		{
			int iId			= i;
			int iType		= (int)menuArray[i][0];
			string sTitle	= (string)menuArray[i][2];
			string sDetail	= (string)menuArray[i][3];
			int iPrize		= (int)menuArray[i][4];

			//Create Item
			itemObject = Instantiate(_achievementItemPrefab,
			                         scrollMenu.transform.position + new Vector3(0,posY,10),
			                         scrollMenu.transform.rotation) as GameObject;
			
			itemObject.transform.parent = scrollMenu.transform;
			
			itemObject.gameObject.GetComponent<AchievementItem>().SetParameter(sTitle, sDetail, iPrize);
			
			itemList.Add(itemObject);

			posY -= distY;
		}
	}

	public void ReloadData()
	{
		for(int i=0;i<_achievementItemsList.Count;i++)
		{
			AchievementItem item = ((GameObject)_achievementItemsList[i]).GetComponent<AchievementItem>();

			// Column 1 of AchievementData is passed as the unlocked flag. ReloadData needs Start
			// to have run, since the row list is created there.
			item.CheckStats(AchievementManager.AchievementData[i,1], i);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
