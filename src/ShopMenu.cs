/*
 * Builds a scrolling shop screen from three fixed tables of item rows. Start turns each table into
 * prefab instances stacked under its scroll container and keeps them, in row order, in a matching
 * list. Each instance gets its row data through shopItemClass.SetParameter. Later calls use the
 * stored lists: ReloadData and ReloadCoinData refresh items, and Expand, Shrink and HideDetail
 * shift or collapse entries in the main list. Other code reaches the component through the static
 * Instance set in Awake.
 */
using UnityEngine;
using System.Collections;

	
public class ShopMenu: MonoBehaviour {

	public enum eShopItemType {
		ShopTitle,
		ShopSubMenu,
		ShopItemUpgrade,
		ShopItemSingleUse,
		ShopItemInnAppPurchase,
		ShopItemLike
	}
	
	/// <summary>
	/// Upgrade rows and single-use rows both use this prefab. Title rows use the title prefab, and
	/// all other types use the in-app purchase prefab.
	/// </summary>
	public GameObject			_shopItemUpgradePrefab;
	public GameObject			_shopItemTitlePrefab;
	public GameObject			_shopItemInAppPurchasePrefab;
	
	/// <summary>
	/// Filled in Start with one instantiated GameObject per row of _menuArray, in table order, so a
	/// list index equals a row's position in that table.
	/// </summary>
	public ArrayList			_shopItemsList;
	public ArrayList			_freeCoinItemsList;
	public ArrayList			_subscribeUsItemsList;
	
	/// <summary>
	/// Parent transforms for the three lists. New items are placed relative to each container's
	/// position and take its rotation.
	/// </summary>
	public GameObject 			_scrollMenu;
	public GameObject 			_scrollCoinMenu;
	public GameObject 			_scrollSubscribeUsMenu;
	
	//item_id,type,title_uptext,title_downtext,detail_text,cost,sprite,cost_type,upgrade_to,ranges
	private ArrayList[] _menuArray = {
		new ArrayList() { 1, ShopMenu.eShopItemType.ShopSubMenu, "COINS", "", "Buy coins to purchase items", "GET", 0.0f, 3, 0, 0 },
		new ArrayList() { 2, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "2X COINS", "", "Enemies release double the amount of coins", "$3.99", 3.99f , 35, 0,0 },
		new ArrayList() { 3, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "2X POWERUPS", "", "Increases frequency of powerups 2x", "$2.99", 2.99f , 34, 0,0 },
		new ArrayList() { 4, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "ARMOR", "", "Permanently protects against falling meteors", "$3.99", 3.99f , 41, 0,0 },
		new ArrayList() { 5, ShopMenu.eShopItemType.ShopTitle, "- UPGRADES -", "", "", "", 0.0f, 0, 0, 0},
		new ArrayList() { 6, ShopMenu.eShopItemType.ShopItemUpgrade, "FIRE POWER", "", "Upgrade Pega's fire power", "500", 500.0f , 4, 6,1},
		new ArrayList() { 7, ShopMenu.eShopItemType.ShopItemUpgrade, "FIRE RATE", "", "Upgrade Pega's fire rate", "1000", 1000.0f , 10, 6,1},
		new ArrayList() { 8, ShopMenu.eShopItemType.ShopItemUpgrade, "POWERUPS", "", "Increase duration of powerups", "500", 500.0f , 28, 6,1},
		new ArrayList() { 9, ShopMenu.eShopItemType.ShopItemUpgrade, "HYPER MODE", "", "Increase duration and damage dealt by Pegacorn", "1000", 1000.0f , 16, 6,1},
		new ArrayList() { 10, ShopMenu.eShopItemType.ShopTitle, "- SINGLE USE -", "", "", "", 0.0f, 0, 0, 0},
		new ArrayList() { 11, ShopMenu.eShopItemType.ShopItemSingleUse, "DASH Lv.1", "Dash for 100m", "Dash for 100m", "1000", 1000.0f , 22, 6,0},
		new ArrayList() { 12, ShopMenu.eShopItemType.ShopItemSingleUse, "DASH Lv.2", "Dash for 200m", "Dash for 200m", "2000", 2000.0f , 23, 6,0},
		new ArrayList() { 13, ShopMenu.eShopItemType.ShopItemSingleUse, "DASH Lv.3", "Dash for 300m", "Dash for 300m", "3000", 3000.0f , 24, 5,0},
		new ArrayList() { 14, ShopMenu.eShopItemType.ShopItemSingleUse, "EXTRA LIFE @5", "Get 5x an Extra life", "Continue your run after being hit", "10.000", 10000.0f , 25, 3,0},
		new ArrayList() { 15, ShopMenu.eShopItemType.ShopItemSingleUse, "POWER GOO @5", "Get 5x Unicorn Goo", "Activate Pegacorn Mode", "5000", 5000.0f , 26, 3,0},
		new ArrayList() { 16, ShopMenu.eShopItemType.ShopItemSingleUse, "FAIRIES @5", "Get the Fairies to help", "Receive added fire power and protection with the help of fairies", "10.000", 10000.0f , 27, 3,0},
		new ArrayList() { 26, ShopMenu.eShopItemType.ShopTitle, "- RESTORE -", "", "", "", 0.0f, 0, 0, 0},
		new ArrayList() { 27, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "RESTORE", "Restore Purchased in APPs Items", "Restore Purchased Items", "GET", 1000.0f , 40, 3,0},
		new ArrayList() { 28, ShopMenu.eShopItemType.ShopSubMenu, "SUBSCRIBE US", "", "", "MORE", 0.0f, 42, 0, 0 }
	};
	
	/// <summary>
	/// Rows shown in the coin sub-menu. The loader uses the same ten-column layout here, so every
	/// row must keep exactly that order and those element types, or the casts fail.
	/// </summary>
	private ArrayList[] _menuCoinArray = {
		new ArrayList() { 17, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "Handful of Coins", "", "Buy 10.000 coins", "$0.99", 0.0f , 1, 0,0 },
		new ArrayList() { 18, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "Stack of Coins", "", "Buy 50.000 coins", "$3.99", 3.99f , 2, 0,0 },
		new ArrayList() { 19, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "Treasure !", "", "Buy 100.000 coins", "$5.99", 5.99f , 3, 0,0 }
	};
	
	private ArrayList[] _menuSubscribeUsArray = {
		new ArrayList() { 21, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "LIKE US !", "", "Like us on facebook", "LIKE !", 0.0f , 38, 0,0 },
		new ArrayList() { 22, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "FOLLOW US !", "", "Follow us on twitter", "LIKE !", 0.0f , 36, 0,0 },
		new ArrayList() { 23, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "SUBSCRIBE !", "", "Subscribe our Youtube channel", "LIKE !", 0.0f , 37, 0,0 },
		new ArrayList() { 24, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "MORE GAMES", "", "Download our games", "LIKE !", 0.0f , 39, 0,0 },
		new ArrayList() { 25, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "LIKE MIRA !", "", "Like Mira's Facebook", "LIKE !", 0.0f , 38, 0,0 },
		new ArrayList() { 26, ShopMenu.eShopItemType.ShopItemInnAppPurchase, "FOLLOW MIRA !", "", "Follow Mira's Twitter", "LIKE !", 0.0f , 36, 0,0 }
	};

	
	/// <summary>
	/// Holds the index last passed to Expand and goes back to 0 after Shrink. It is read through
	/// lastId.
	/// </summary>
	private int _lastId = 0;
	void Awake()
	{
		// Awake runs before any Start, so other components can use Instance() from their own
		// Start. Instance() returns null until this runs.
		_instance = this;
	}
	
	private static ShopMenu _instance;
	public static ShopMenu Instance()
	{
		return _instance;
	}
	
	/// <summary>
	/// The lists are created here and not at declaration, so each load starts empty before its
	/// table is added.
	/// </summary>
	void Start () {
		_shopItemsList = new ArrayList();
		_freeCoinItemsList = new ArrayList();
		_subscribeUsItemsList = new ArrayList();
		
		loadShopItems(_scrollMenu, _menuArray, ref _shopItemsList);
		loadShopItems(_scrollCoinMenu, _menuCoinArray, ref _freeCoinItemsList);
		loadShopItems(_scrollSubscribeUsMenu, _menuSubscribeUsArray, ref _subscribeUsItemsList);
	}

	/// <summary>
	/// Instantiates one prefab per table row and spaces the rows vertically below the container. It
	/// then sets each row's parameters and appends it to itemList, so the list order matches the
	/// table order.
	/// </summary>
	void loadShopItems(GameObject scrollMenu, ArrayList[] menuArray, ref ArrayList itemList)
	{
		// stepY is local, so each table starts at the same height. Rows sit 130 units apart: row 0
		// at -450, row 1 at -580 and row 2 at -710, each 10 units ahead on z.
		float stepY = -450.0f;
		float offsetY = 130;
		GameObject go = null;
		for (int n = 0; n < menuArray.Length; n++)
        {
			int 					itemID;
			eShopItemType 			itemType;
			string 					item_title;
			string 					item_subtitle;
			string 					item_detail;
			string 					item_cost;
			float 					item_icon_scale;
			int 					item_icon;
			int						upgrade_to;
			int						ranges;
			
			// Every element is unboxed with an exact cast, so a row whose element has another type
			// throws InvalidCastException. Index 6 is read as a float passed as item_icon_scale,
			// and index 7 as the icon number.
			itemID 				= (int)menuArray[n][0];
			itemType 			= (eShopItemType)(int)menuArray[n][1];
			item_title 			= (string)menuArray[n][2];
			item_subtitle 		= (string)menuArray[n][3];
			item_detail 		= (string)menuArray[n][4];
			item_cost 			= (string)menuArray[n][5];
			item_icon_scale 	= (float)menuArray[n][6];
			item_icon 			= (int)menuArray[n][7];
			upgrade_to 			= (int)menuArray[n][8];	
			ranges 				= (int)menuArray[n][9];	
			
			// Every case instantiates at the same offset and parents to the container. The cases
			// differ only in which prefab they pick.
			switch (itemType) {
			case eShopItemType.ShopTitle:
				go = Instantiate(_shopItemTitlePrefab, scrollMenu.transform.position + new Vector3(0.0f,stepY, 10.0f), scrollMenu.transform.rotation) as GameObject;
				go.transform.parent = scrollMenu.transform;
				break;
			case eShopItemType.ShopItemUpgrade:
				go = Instantiate(_shopItemUpgradePrefab, scrollMenu.transform.position + new Vector3(0.0f,stepY, 10.0f), scrollMenu.transform.rotation) as GameObject;
				go.transform.parent = scrollMenu.transform;
				break;
			case eShopItemType.ShopItemSingleUse:
				go = Instantiate(_shopItemUpgradePrefab, scrollMenu.transform.position + new Vector3(0.0f,stepY, 10.0f), scrollMenu.transform.rotation) as GameObject;
				go.transform.parent = scrollMenu.transform;
				break;
			case eShopItemType.ShopSubMenu:
				go = Instantiate(_shopItemInAppPurchasePrefab, scrollMenu.transform.position + new Vector3(0.0f,stepY, 10.0f), scrollMenu.transform.rotation) as GameObject;
				go.transform.parent = scrollMenu.transform;
				break;
			case eShopItemType.ShopItemInnAppPurchase:
				go = Instantiate(_shopItemInAppPurchasePrefab, scrollMenu.transform.position + new Vector3(0.0f,stepY, 10.0f), scrollMenu.transform.rotation) as GameObject;
				go.transform.parent = scrollMenu.transform;
				break;
			default:
				go = Instantiate(_shopItemInAppPurchasePrefab, scrollMenu.transform.position + new Vector3(0.0f,stepY, 10.0f), scrollMenu.transform.rotation) as GameObject;
				go.transform.parent = scrollMenu.transform;
				break;
			}
				Debug.Log ("detailInfo " + item_detail);
				// The chosen prefab must carry a shopItemClass component, or this call throws.
				go.GetComponent<shopItemClass>().SetParameter(itemID, itemType, item_title, item_subtitle, item_detail, item_cost, item_icon_scale, item_icon, upgrade_to, ranges);
				itemList.Add(go);
				
				stepY -= offsetY;
        }
		// Runs after each of the three loads, and each time it refreshes the main list as filled
		// so far.
		ReloadData();
	}
	
	/// <summary>
	/// Refreshes only entries in the main list. Titles and sub-menus are skipped, and single-use
	/// items also recheck ownership.
	/// </summary>
	public void ReloadData ()
	{
		
		// Calls hideBanner(true) before the refresh each time this runs.
		MoPubAndroid.hideBanner(true);
		for (int n = 0; n < _shopItemsList.Count; n++)
        {
			shopItemClass itemClass = ((GameObject)_shopItemsList[n]).GetComponent<shopItemClass>();
			switch (itemClass.shopItemType) {
			case eShopItemType.ShopItemInnAppPurchase:
					itemClass.ReloadData();
				break;
			case eShopItemType.ShopItemUpgrade:
					itemClass.ReloadData();
				break;
			case eShopItemType.ShopItemSingleUse:
					itemClass.ReloadData();
					itemClass.CheckItemOwn();
				break;				
			}
		}
	}
	
	/// <summary>
	/// Does the same refresh for the coin list, without the ownership check that ReloadData makes
	/// for single-use items.
	/// </summary>
	public void ReloadCoinData ()
	{
		for (int n = 0; n < _freeCoinItemsList.Count; n++)
        {
			shopItemClass itemClass = ((GameObject)_freeCoinItemsList[n]).GetComponent<shopItemClass>();
			switch (itemClass.shopItemType) {
			case eShopItemType.ShopItemInnAppPurchase:
					itemClass.ReloadData();
				break;
			case eShopItemType.ShopItemUpgrade:
					itemClass.ReloadData();
				break;
			case eShopItemType.ShopItemSingleUse:
					itemClass.ReloadData();
				break;				
			}
		}
	}
		
	/// <summary>
	/// Moves every main-list entry from index id to the end down 60 units, opening space under an
	/// expanded item. For example, Expand(6) shifts entries 6 and up. It then records id and asks
	/// UIShopMenu to adjust its detail scroll.
	/// </summary>
	public void Expand(int id)
	{
		for (int n = id; n < _shopItemsList.Count; n++)
        {
			GameObject item = (GameObject)_shopItemsList[n];
			item.transform.position = item.transform.position + new Vector3(0.0f, -60.0f, 0.0f);
		}
		_lastId = id;
		
		UIShopMenu.Instance ().DragDetailScroll ();
	}
	
	/// <summary>
	/// Moves the same range back up 60 units, undoing an Expand called with the same id, and clears
	/// the stored index to 0.
	/// </summary>
	public void Shrink(int id)
	{
		for (int n = id; n < _shopItemsList.Count; n++)
        {
			GameObject item = (GameObject)_shopItemsList[n];
			item.transform.position = item.transform.position + new Vector3(0.0f, 60.0f, 0.0f);
		}
		_lastId = 0;
	}
	
	/// <summary>
	/// Looks up the entry at index id - 1 and acts only on upgrade or single-use items. It restores
	/// the plain frame, hides the expanded frame, the buy buttons and the detail text, and then
	/// deactivates the expanded frame object.
	/// </summary>
	public void HideDetail(int id)
	{
		shopItemClass itemClass = ((GameObject)_shopItemsList[id - 1]).GetComponent<shopItemClass>();
		if (itemClass.shopItemType != eShopItemType.ShopItemUpgrade && itemClass.shopItemType != eShopItemType.ShopItemSingleUse)
			return;

		itemClass.isExpand = false;
		itemClass._frame.GetComponent<MeshRenderer>().enabled = true;
		itemClass._frameExpand.GetComponent<MeshRenderer>().enabled = false;
		itemClass._buyButton.GetComponent<MeshRenderer>().enabled = false;
		itemClass._buyButtonPressed.GetComponent<MeshRenderer>().enabled = false;
		itemClass._buyButtonDisabled.GetComponent<MeshRenderer>().enabled = false;
		itemClass._txtDetail.GetComponent<MeshRenderer>().enabled = false;
		itemClass._frameExpand.SetActive (false);
	}

	/// <summary>
	/// Returns the index recorded by the last Expand, or 0 after Shrink or before any expand.
	/// </summary>
	public int lastId {
		get {
			return _lastId;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
