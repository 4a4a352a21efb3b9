/*
 * Drives one row of the in-game shop. SetParameter stores the row's id, type, price, display frame
 * and slot count and fills its text meshes. ReloadData, CheckPrice and UpdateBorder then work out
 * the row's level, price, lock state and borders again from PlayerInfo. The item id chooses the
 * behavior in several switches, so the same id numbers must agree across CheckLevel, CheckPrice,
 * BuyItem and UpdateBorder. Touch handlers expand or collapse the row through ShopMenu. A buy
 * release runs BuyItem, which spends gold, starts a store purchase, or opens a page and schedules
 * a delayed coin reward, and then the shop refreshes.
 */
using UnityEngine;
using System.Collections;

public class shopItemClass : MonoBehaviour 
{
	private ShopMenu.eShopItemType _type;

	private bool _isExpand = false;
	
	/// <summary>
	/// True when the buy action should look unavailable. CheckPrice sets it from gold for upgrade
	/// and single-use rows, and UpdateBorder sets it from ownership or a cap for a few ids.
	/// onClickBuyDown and ShowDetail read it.
	/// </summary>
	private bool _isLocked = false;

	/// <summary>
	/// Scene references assigned outside this code. The sold and equip borders and the three
	/// buy-button states are shown or hidden by toggling their MeshRenderer rather than their
	/// GameObject.
	/// </summary>
	public GameObject _frame;
	public GameObject _frameExpand;
	public GameObject _itemDisplay;
	public GameObject _buyButton;
	public GameObject _buyButtonPressed;
	public GameObject _buyButtonDisabled;
	public GameObject _borderSold;
	public GameObject _borderEquip;
	
	public tk2dTextMesh _txtPrice;
	public tk2dTextMesh _txtTitle;
	public tk2dTextMesh _txtSubTitle;
	public tk2dTextMesh _txtDetail;
	public GameObject _slotContainer;
	/// <summary>
	/// Indexed by upgrade level. setupSlot reads up to _slot entries of the disabled list and up to
	/// the current level of the enabled list, so both arrays need at least that many elements.
	/// </summary>
	public GameObject[] _slotEnabledList;
	public GameObject[] _slotDisabledList;
	
	private string _textTitle = string.Empty;
	private string _textSubTitle = string.Empty;
	private string _textDetail = string.Empty;
	private string _textPrice = string.Empty;
	private int _id;
	private float _price;
	/// <summary>
	/// Base frame of the "items" movie clip. Zero or less means no artwork setup, and upgrade rows
	/// step forward from it by level in setupSlot.
	/// </summary>
	private int _mvFrame;
	/// <summary>
	/// Number of upgrade steps for the row. BuyItem only upgrades while the level is below it.
	/// </summary>
	private int _slot;
	private int _lv;
	
	private pumpkin.display.MovieClip _mv;
	
	public int id
	{
		get{ return _id;}
	}
	public bool isExpand
	{
		get{ return _isExpand;}
		set{ _isExpand = value;}
	}
	
	public ShopMenu.eShopItemType shopItemType
	{
		get{ return _type;}
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{
		// Puts expandable rows into their collapsed look before the first frame. At this point
		// _type still holds whatever SetParameter has stored, or the enum default if it has not
		// been called yet.
		HideDetail();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Sets the parameter.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="type">Type.</param>
	/// <param name="txtTitle">Text title.</param>
	/// <param name="txtSubTitle">Text sub title.</param>
	/// <param name="txtDetail">Text detail.</param>
	/// <param name="txtprice">Txtprice.</param>
	/// <param name="price">Price.</param>
	/// <param name="frame">Frame.</param>
	/// <param name="slot">Slot.</param>
	/// <param name="lv">Lv.</param>
	public void SetParameter(int id, ShopMenu.eShopItemType type, string txtTitle = "", string txtSubTitle = "", string txtDetail = "" , string txtprice ="", float price = 0, int frame = 0, int slot = 0, int lv = 0)
	{
		_type = type;
		_id = id;
		_price = price;
		_mvFrame = frame;
		_slot = slot;
		_textSubTitle = txtSubTitle;
		// CheckLevel switches on _id, so _id must be assigned first. For ids 6 to 9 the level is
		// later used as an index into a price list in CheckPrice.
		_lv = CheckLevel();
		
		switch (type)
		{
		case ShopMenu.eShopItemType.ShopTitle:
			_txtTitle.text = txtTitle;
			break;
		case ShopMenu.eShopItemType.ShopSubMenu:
		case ShopMenu.eShopItemType.ShopItemInnAppPurchase:
			_txtTitle.text = txtTitle;
			_txtDetail.text = txtDetail;
			_txtPrice.text = txtprice;
			_txtDetail.Commit();
			_txtPrice.Commit();
			
			UpdateBorder();
			
			break;
		case ShopMenu.eShopItemType.ShopItemSingleUse:
			_txtTitle.text = txtTitle;
			// For ids 14 to 16 this shows the player's current count. Any other id falls back to
			// the subtitle stored just above.
			_txtSubTitle.text = GetSingelUseItemCount(id);
			
			_txtDetail.text = txtDetail;
			_slotContainer.SetActive(false);
			
			_txtDetail.Commit();
			// ReloadData runs CheckPrice and UpdateBorder here, but the CheckPrice at the end of
			// this method runs again afterwards, so for single-use rows the gold comparison has
			// the last say on _isLocked until the next ReloadData.
			ReloadData();
			break;
		case ShopMenu.eShopItemType.ShopItemUpgrade:
			_txtTitle.text = txtTitle;
			_txtDetail.text = txtDetail;
			_txtDetail.Commit();
			_txtSubTitle.gameObject.SetActive(false);
			
			CheckPrice();
			ReloadData();
			break;
		}
		
		_txtTitle.Commit();
		
		
		//setup frame
		if (_mvFrame > 0)
		{
			// The child named "ItemDisplay" replaces whatever _itemDisplay held, then the "cover"
			// layer is hidden and the "items" clip is parked on the row's frame.
			_itemDisplay = transform.FindChild("ItemDisplay").gameObject;
			_itemDisplay.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("cover").visible = false;
			_mv = (pumpkin.display.MovieClip)_itemDisplay.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("items");
			_mv.gotoAndStop(_mvFrame);
		}
		
		//setup slot
		if (slot > 0)
		{
			// Uses the level computed above. setupSlot itself ignores every type except upgrades.
			setupSlot(_slot, _lv);
		}
		
		
		UpdateTextPrice();
		CheckPrice();
	}
	
	private string GetSingelUseItemCount(int id)
	{
		switch(id)
		{
		case 14:
			return "you have : " + PlayerInfo.Instance.extraLife;
		case 15:
			return "you have : " + PlayerInfo.Instance.unicornGoo;
		case 16:
			return "you have : " + PlayerInfo.Instance.fairy;
		default:
			return _textSubTitle;
		}
	}
	
	/// <summary>
	/// Maps upgrade ids 6 to 9 to the matching PlayerInfo level. Every other id gets 0, which keeps
	/// price lookups and slot drawing at their first step.
	/// </summary>
	private int CheckLevel()
	{
		switch (_id)
		{
		case 6:
			return PlayerInfo.Instance.bulletDamageLevel;
		case 7:
			return PlayerInfo.Instance.fireRateLevel;
		case 8:
			return PlayerInfo.Instance.powerUpDurationLevel;
		case 9:
			return PlayerInfo.Instance.pegacornDurationLevel;
		default:
			return 0;
		}
	}
	
	private void GetLocalizePrize(int itemId)
	{
		// Concatenating with string.Empty turns a null price string into an empty one, so a
		// missing or empty localized price leaves the previous price text untouched. Otherwise the
		// price shows in upper case.
		if(string.Empty + Unibiller.AllPurchasableItems[itemId].localizedPriceString != string.Empty)
		{
			_txtPrice.text = string.Empty + (Unibiller.AllPurchasableItems[itemId].localizedPriceString).ToUpper();
			_txtPrice.Commit();
		}
	}
	
	private void CheckPrice()
	{
		switch (_id)
		{
		//In App Purchase
		case 2://DoubleCoin
			GetLocalizePrize(3);
			break;
		case 3://Double Powerup
			GetLocalizePrize(2);
			break;
		case 4://Armor
			GetLocalizePrize(5);
			break;
		//Single use
		case 17://Quick Power up
			GetLocalizePrize(0);
			break;
		case 18://Destroy
			GetLocalizePrize(4);
			break;
		case 19://Magnet
			GetLocalizePrize(1);
			break;
			
		//From shop Title
		case 6://Bullet Damage
			// The price is the entry at the current level. For example, level 2 reads
			// bulletDamagePriceList[2], so each list needs an entry for every reachable level.
			_price = (float)PlayerInfo.Instance.bulletDamagePriceList[_lv];	
			break;
		case 7://Fire Rate
			_price = (float)PlayerInfo.Instance.fireRatePriceList[_lv];
			break;
		case 8://Powerup duration
			_price = (float)PlayerInfo.Instance.powerUpDurationPriceList[_lv];
			break;
		case 9://Pegacorn duration
			_price = (float)PlayerInfo.Instance.pegacornDurationPriceList[_lv];
			break;
		case 21://LikeFacebook
			// Once the counter is above 0, the row is tinted grey as already claimed. Nothing here
			// resets the tint if the counter drops back.
			if(PlayerInfo.Instance.likeFacebook > 0)
			{
				_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_buyButton.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_txtPrice.color = Color.grey;
			}
			break;
		case 22://FolowTwitter
			if(PlayerInfo.Instance.followTwitter > 0)
			{
				_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_buyButton.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_txtPrice.color = Color.grey;
			}
			break;
		case 23://SubscribeYoutube
			if(PlayerInfo.Instance.subscribeYoutube > 0)
			{
				_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_buyButton.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_txtPrice.color = Color.grey;
			}
			break;
		case 24://DownloadGames
			if(PlayerInfo.Instance.downloadGames > 0)
			{
				_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_buyButton.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_txtPrice.color = Color.grey;
			}
			break;
		case 25://LikeFacebook artist
			if(PlayerInfo.Instance.likeJojoFacebook > 0)
			{
				_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_buyButton.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_txtPrice.color = Color.grey;
			}
			break;
		case 26://FolowTwitter artist
			if(PlayerInfo.Instance.followJojoTwitter > 0)
			{
				_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_buyButton.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
				_txtPrice.color = Color.grey;
			}
			break;
		}
		
		// Only upgrade and single-use rows are compared against gold. A price above the player's
		// gold greys the frames and shows the disabled button; otherwise the normal look returns,
		// with the pressed state always hidden.
		if(_type == ShopMenu.eShopItemType.ShopItemUpgrade || _type == ShopMenu.eShopItemType.ShopItemSingleUse)
		{
			if(_frame != null)
			{
				if(_price > PlayerInfo.Instance.gold)
				{
					_frame.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
					_frameExpand.GetComponent<tk2dSprite>().color = new Color(0.7f, 0.7f, 0.7f);
					_txtPrice.color = Color.grey;
					_buyButtonDisabled.GetComponent<MeshRenderer>().enabled = true;
					_buyButtonPressed.GetComponent<MeshRenderer>().enabled = false;
					_buyButton.GetComponent<MeshRenderer>().enabled = false;
					
					_isLocked = true;
				}
				else
				{	
					_frame.GetComponent<tk2dSprite>().color = Color.white;
					_frameExpand.GetComponent<tk2dSprite>().color = Color.white;
					_txtPrice.color = Color.white;
					_buyButtonDisabled.GetComponent<MeshRenderer>().enabled = false;
					_buyButtonPressed.GetComponent<MeshRenderer>().enabled = false;
					_buyButton.GetComponent<MeshRenderer>().enabled = true;
					_isLocked = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Setups the slot.
	/// </summary>
	private void setupSlot(int slot, int lvl)
	{
		// Hides every marker first, so calling this again after a level change leaves no stale
		// markers behind.
		if(_type != ShopMenu.eShopItemType.ShopItemUpgrade)
			return;
		
		int i = 0;
		for(i = 0; i < _slotEnabledList.Length; i++)
		{
			_slotEnabledList[i].SetActive(false);
		}
		for(i = 0; i < _slotDisabledList.Length; i++)
		{
			_slotDisabledList[i].SetActive(false);
		}
		
		// Example with slot 5 and level 2: disabled markers 0 to 4 and enabled markers 0 and 1 are
		// active, and the clip shows frame _mvFrame + 2.
		for(i = 0; i < slot; i++)
		{
			_slotDisabledList[i].SetActive(true);
		}
		for(i = 0; i < lvl; i++)
		{
			// Only matters when the level is above the slot count. In that case the enabled marker
			// at the index equal to slot is skipped.
			if(i != slot)
			{
				_slotEnabledList[i].SetActive(true);
			}
		}
		
		_mv = (pumpkin.display.MovieClip)_itemDisplay.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("items");
		// At or past the top level, for example level 5 of 5, the clip stays on the last frame,
		// _mvFrame + 4.
		if(lvl < slot)
		{
			_mv.gotoAndStop(_mvFrame + lvl);
		}
		else
		{
			_mv.gotoAndStop(_mvFrame + slot - 1);
		}
	}
	
	protected void onClickBuy()
	{
		if (!UIShopMenu.Instance()._isEnabled)
			return;
	}
	
	protected void onClickBuyDown()
	{
		if (!UIShopMenu.Instance()._isEnabled)
			return;
		
		// A locked row shows no pressed feedback, but the release still goes through BuyItem,
		// whose own checks decide whether anything is bought.
		if(!_isLocked)
			_buyButtonPressed.GetComponent<MeshRenderer>().enabled = true;
	}
	
	protected void onClickBuyUp()
	{
		if (!UIShopMenu.Instance()._isEnabled)
			return;
		
		_buyButtonPressed.GetComponent<MeshRenderer>().enabled = false;
		// Purchase first, then the whole shop refreshes, then this row, so the row redraws with
		// the state BuyItem just wrote.
		BuyItem();
		ShopMenu.Instance().ReloadData();
		ReloadData();
	}
	
	protected void OnCLickExpand()
	{
		if (!UIShopMenu.Instance()._isEnabled)
			return;
		
		// Ignores taps unless UIShopMenu reports the touch as released.
		if (!UIShopMenu.IsReleased)
			return;
		if(_isExpand)
		{
			// Only upgrade and single-use rows collapse here; other types stay flagged as
			// expanded.
			if(_type != ShopMenu.eShopItemType.ShopItemUpgrade && _type != ShopMenu.eShopItemType.ShopItemSingleUse)
				return;
			
			ShopMenu.Instance().Shrink(_id);
			
			HideDetail();
		}
		else
		{
			int lastId = ShopMenu.Instance().lastId;
			
			// Before expanding, any previously expanded row known to ShopMenu is hidden and
			// shrunk. An id of 0 or below counts as none. This also happens for row types that
			// ShowDetail then refuses to expand.
			if(lastId > 0)
			{
				ShopMenu.Instance().HideDetail(lastId);
				ShopMenu.Instance().Shrink(lastId);
			}
			
			ShowDetail();
		}
	}
	private void HideDetail()
	{
		switch (_type)
		{
		case ShopMenu.eShopItemType.ShopItemUpgrade:
		case ShopMenu.eShopItemType.ShopItemSingleUse:
			_isExpand = false;
			// Collapsed look: plain frame visible, expanded frame and detail text hidden, and
			// every buy-button state hidden, so buying needs an expanded row.
			_frame.GetComponent<MeshRenderer>().enabled = true;
			_frameExpand.GetComponent<MeshRenderer>().enabled = false;
			_buyButton.GetComponent<MeshRenderer>().enabled = false;
			_buyButtonPressed.GetComponent<MeshRenderer>().enabled = false;
			_buyButtonDisabled.GetComponent<MeshRenderer>().enabled = false;
			_txtDetail.GetComponent<MeshRenderer>().enabled = false;
			_frameExpand.SetActive(false);
			break;
		case ShopMenu.eShopItemType.ShopSubMenu:
		case ShopMenu.eShopItemType.ShopItemInnAppPurchase:
			_buyButtonPressed.GetComponent<MeshRenderer>().enabled = false;
			break;
		default:
			break;
		}
	}
	
	private void ShowDetail()
	{
		if(_type != ShopMenu.eShopItemType.ShopItemUpgrade && _type != ShopMenu.eShopItemType.ShopItemSingleUse)
			return;
		
		
		// Tells ShopMenu to expand this id before the row switches its own visuals.
		ShopMenu.Instance().Expand(_id);
		
		_isExpand = true;
		// The expanded frame's GameObject is reactivated first, because HideDetail deactivated it
		// and its renderer would otherwise stay unseen.
		_frameExpand.SetActive(true);
		_frame.GetComponent<MeshRenderer>().enabled = false;
		_frameExpand.GetComponent<MeshRenderer>().enabled = true;
		
		if(_isLocked)
		{
			_buyButton.GetComponent<MeshRenderer>().enabled = false;
			_buyButtonDisabled.GetComponent<MeshRenderer>().enabled = true;
		}
		else
		{
			_buyButton.GetComponent<MeshRenderer>().enabled = true;
			_buyButtonDisabled.GetComponent<MeshRenderer>().enabled = false;
		}
		_txtDetail.GetComponent<MeshRenderer>().enabled = true;
	}
	
	private void BuyItem()
	{
		// Player data is reloaded, and the level and price worked out again, so the checks below
		// use current gold and level rather than values cached when the row was last drawn.
		PlayerInfo.Instance.LoadData();
		float tmpMoney = PlayerInfo.Instance.gold;
		_lv = CheckLevel();

		CheckPrice();
		
		// A gift still waiting for its coins starts over, its counter reloaded above.
		StopAllCoroutines();
		switch (_id)
		{
		case 1://Avatars
			EventsManager.SwitchScrollMenuMethod(1);
			break;
		case 6://BulletDamage
			// Upgrades need both a free step (level below _slot) and enough gold. Ids 7 to 9
			// repeat this with their own PlayerInfo upgrade calls.
			if(_lv < _slot)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.UpgradeBulletDamage();
					PlayerInfo.Instance.UseMoney(_price);
					ReloadData();
				}
			break;
		case 7://FireRate
			if(_lv < _slot)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.UpgradeFireRateLevel();
					PlayerInfo.Instance.UseMoney(_price);
					ReloadData();
				}
			break;
		case 8://PowerUpDuration
			if(_lv < _slot)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.UpgradePowerUpDurationLevel();
					PlayerInfo.Instance.UseMoney(_price);
					ReloadData();
				}
			break;
		case 9://PegacornDuration
			if(_lv < _slot)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.UpgradePegacornDuration();
					PlayerInfo.Instance.UseMoney(_price);
					ReloadData();
				}
			break;
		case 11://Small
			// All three dash sizes check dash1, so buying any one of them blocks the other two.
			// UpdateBorder marks all three as sold the same way.
			if(PlayerInfo.Instance.dash1 == 0)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.PurchaseDash(1);
					PlayerInfo.Instance.UseMoney(_price);
				}
			break;
		case 12://Medium
			if(PlayerInfo.Instance.dash1 == 0)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.PurchaseDash(2);
					PlayerInfo.Instance.UseMoney(_price);
				}
			break;
		case 13://Large
			if(PlayerInfo.Instance.dash1 == 0)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.PurchaseDash(3);
					PlayerInfo.Instance.UseMoney(_price);
				}
			break;
		case 14://Extra Lifes
			if(tmpMoney >= _price)
			{
				PlayerInfo.Instance.AddExtraLife(5);
				PlayerInfo.Instance.UseMoney(_price);
				_txtSubTitle.text = "you have : " + PlayerInfo.Instance.extraLife;
				_txtSubTitle.Commit();
			}
			break;
		case 15://Unicorn Goo
			// Goo is only sold while the count is below 99 and is added 5 at a time, so a buy at
			// 98 leaves 103.
			if(PlayerInfo.Instance.unicornGoo < 99)
				if(tmpMoney >= _price)
				{
					PlayerInfo.Instance.AddUnicornGoo(5);
					PlayerInfo.Instance.UseMoney(_price);
					_txtSubTitle.text = "you have : " + PlayerInfo.Instance.unicornGoo;
					_txtSubTitle.Commit();
				}
			break;
		case 16://Fairies
			if(tmpMoney >= _price)
			{
				PlayerInfo.Instance.PurchaseFairies();
				PlayerInfo.Instance.UseMoney(_price);
			}
			break;
		case 21://LikeFacebook
			Application.OpenURL("http://facebook.com/Fentazagames");
			// Every tap opens the page. A tap with the counter at 0 or below starts the reward, which
			// raises the counter with the coins and saves both, so a repeat tap before they come
			// starts the reward over (BuyItem stops the waiting one).
			if(PlayerInfo.Instance.likeFacebook <= 0)
			{
				StartCoroutine(Gift1000Gold(() => PlayerInfo.Instance.likeFacebook ++));
			}
			break;
		case 22://FolowTwitter
			Application.OpenURL("https://twitter.com/FentazaGames");
			if(PlayerInfo.Instance.followTwitter <= 0)
			{
				StartCoroutine(Gift1000Gold(() => PlayerInfo.Instance.followTwitter ++));
			}
			break;
		case 23://SubscribeYoutube
			Application.OpenURL("http://www.youtube.com/user/fentazagames");
			if(PlayerInfo.Instance.subscribeYoutube <= 0)
			{
				StartCoroutine(Gift1000Gold(() => PlayerInfo.Instance.subscribeYoutube ++));
			}
			break;
		case 24://DownloadGames
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Fentaza");
			if(PlayerInfo.Instance.downloadGames <= 0)
			{
				StartCoroutine(Gift1000Gold(() => PlayerInfo.Instance.downloadGames ++));
			}
			break;
		case 25://LikeFacebook artist
			Application.OpenURL("http://facebook.com/ExampleArtistMusic");
			if(PlayerInfo.Instance.likeJojoFacebook <= 0)
			{
				StartCoroutine(Gift1000Gold(() => PlayerInfo.Instance.likeJojoFacebook ++));
			}
			break;
		case 26://FolowTwitter artist
			Application.OpenURL("https://twitter.com/ExampleArtist");
			if(PlayerInfo.Instance.followJojoTwitter <= 0)
			{
				StartCoroutine(Gift1000Gold(() => PlayerInfo.Instance.followJojoTwitter ++));
			}
			break;
		case 27://Restore
			// Restore copies the store's purchase counts for the three non-consumable items into
			// PlayerInfo and saves them.
			PlayerInfo.Instance._armor = Unibiller.GetPurchaseCount("com.fentaza.pegacorn.pegacornarmor");
			PlayerInfo.Instance.doubleCoin = Unibiller.GetPurchaseCount("com.fentaza.pegacorn.2xcoins");
			PlayerInfo.Instance.doublePowerUp = Unibiller.GetPurchaseCount("com.fentaza.pegacorn.2xpowerup");
			PlayerInfo.Instance.SaveData();
			break;
		case 28://Attack option menu
			EventsManager.SwitchScrollMenuMethod(2);
			break;
		case 17://Quick Power up
			// The menu is disabled before the store purchase starts. The items indexes follow the
			// same id-to-index mapping as CheckPrice.
			UIShopMenu.Instance().DisableMenu();
			Unibiller.initiatePurchase(UIShopMenu.Instance().items[0]);
			break;
		case 18://Destroy
			UIShopMenu.Instance().DisableMenu();
			Unibiller.initiatePurchase(UIShopMenu.Instance().items[4]);
			break;
		case 19://Magnet
			UIShopMenu.Instance().DisableMenu();
			Unibiller.initiatePurchase(UIShopMenu.Instance().items[1]);
			break;
		case 2://DoubleCoin
			// The one-time store items only start a purchase while the player does not own them
			// yet.
			if(PlayerInfo.Instance.doubleCoin <= 0)
			{
				UIShopMenu.Instance().DisableMenu();
				Unibiller.initiatePurchase(UIShopMenu.Instance().items[3]);
				ReloadData();
			}
			break;
		case 3://Double Powerup
			if(PlayerInfo.Instance.doublePowerUp <= 0)
			{
				UIShopMenu.Instance().DisableMenu();
				Unibiller.initiatePurchase(UIShopMenu.Instance().items[2]);
				ReloadData();
			}
			break;
		case 4://Armor
			if(PlayerInfo.Instance._armor <= 0)
			{
				UIShopMenu.Instance().DisableMenu();
				Unibiller.initiatePurchase(UIShopMenu.Instance().items[5]);
				ReloadData();
			}
			break;
		default:
			break;
		}
		
		// Runs for every id, including ids that bought nothing, so the coin display always
		// refreshes after a tap.
		EventsManager.UpdateCoinShopMenuMethod();
	}
	
	/// <summary>
	/// Repeats the display half of SetParameter without touching the title, detail or subtitle
	/// text, and also redraws the borders.
	/// </summary>
	public void ReloadData()
	{		
		//Setup Gray Slot
		_lv = CheckLevel();
		
		CheckPrice();
		
		//Setup Item Avatar
		if (_mvFrame > 0)
		{
			_itemDisplay = transform.FindChild("ItemDisplay").gameObject;
			_itemDisplay.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("cover").visible = false;
			_mv = (pumpkin.display.MovieClip)_itemDisplay.GetComponent<MovieClipBehaviour>().movieClip.getChildByName("items");
			_mv.gotoAndStop(_mvFrame);
		}
		
		//Setup Character slot
		if (_slot > 0)
		{
			setupSlot(_slot, _lv);
		}
		
		UpdateTextPrice();
		// UpdateBorder runs after CheckPrice, so for ids 2 to 4, 11 to 13 and 15 the ownership or
		// cap check decides _isLocked.
		UpdateBorder();
	}
	
	/// <summary>
	/// Gifts the 1000 gold.
	/// </summary>
	/// <returns>The 1000 gold.</returns>
	IEnumerator Gift1000Gold(System.Action raiseCounter)
	{
		// After five seconds the counter callback runs, then UseMoney is called with -1000, the
		// coin display refreshes and a sound plays. StopAllCoroutines in BuyItem cancels a reward
		// that is still waiting.
		yield return new WaitForSeconds(5.0f);
		raiseCounter();
		PlayerInfo.Instance.UseMoney(-1000);
		EventsManager.UpdateCoinShopMenuMethod();
		GameController.PlaySound("sfxItem");
	}
	
	/// <summary>
	/// Checks the is purchase able.
	/// </summary>
	public void checkIsPurchaseAble()
	{
	}
	
	/// <summary>
	/// Checks the item own.
	/// </summary>
	public void CheckItemOwn()
	{
		// Refreshes the subtitle for ids 14 to 16. Other ids get back the subtitle stored by
		// SetParameter.
		_txtSubTitle.text = GetSingelUseItemCount(_id);
		_txtSubTitle.Commit();
	}
	
	private void UpdateBorder()
	{
		switch (_id)
		{
		case 2://DoubleCoin
			// Owned items show the sold border (the equip border for id 4) and lock the row. When
			// the player no longer owns the item, both are reset.
			if(PlayerInfo.Instance.doubleCoin > 0)
			{
				_isLocked = true;
				_borderSold.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				_isLocked = false;
				_borderSold.GetComponent<MeshRenderer>().enabled = false;
			}
			break;
		case 3://Double Powerup
			if(PlayerInfo.Instance.doublePowerUp > 0)
			{
				_isLocked = true;
				_borderSold.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				_isLocked = false;
				_borderSold.GetComponent<MeshRenderer>().enabled = false;
			}
			break;
		case 4://Armor
			if(PlayerInfo.Instance._armor > 0)
			{
				_isLocked = true;
				_borderEquip.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				_isLocked = false;
				_borderEquip.GetComponent<MeshRenderer>().enabled = false;
			}
			break;
		case 11://Dash Small
		case 12://Dash Medium
		case 13://Dash Large
			if(PlayerInfo.Instance.dash1 > 0)
			{
				_isLocked = true;
				_borderSold.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				_isLocked = false;
				_borderSold.GetComponent<MeshRenderer>().enabled = false;
			}
			break;
		case 15://Unicorn goo
			// Unicorn goo counts as sold out at 99 or more.
			if(PlayerInfo.Instance.unicornGoo >= 99)
			{
				_isLocked = true;
				_borderSold.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				_isLocked = false;
				_borderSold.GetComponent<MeshRenderer>().enabled = false;
			}
			break;
		default:
			break;
		}
	}
	
	private void UpdateTextPrice()
	{
		switch (_type)
		{
		case ShopMenu.eShopItemType.ShopItemUpgrade:
		case ShopMenu.eShopItemType.ShopItemSingleUse:
			// The custom format "MAX" has no digit placeholders, so prices of 999999 or more show
			// the word MAX. Below that, 12500 becomes "12,500" in a culture that groups with
			// commas.
			if (_price >= 999999)
				_txtPrice.text = _price.ToString("MAX");
			else
				_txtPrice.text = _price.ToString("#,##0");
			_txtPrice.Commit();
			break;
		}
	}
}
