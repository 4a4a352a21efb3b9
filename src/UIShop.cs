/*
 * Drives the upgrade shop screen: it builds a paged grid of item tiles from ShopData, shows each
 * item's sold, equipped, locked and selected state, and spends coins on upgrades or starts store
 * purchases through Unibiller. Unity calls Awake first, which caches the child objects and
 * components found by path; OnEnable then subscribes the button handlers and the EventsManager
 * events, and OnDisable removes them. Entering the UpgradeMenu game state shows the container,
 * builds the tiles once, and calls RefreshShopList. A tile press records the selection, the buy
 * button acts on it, and a successful coin purchase raises the coin-update event, which runs
 * RefreshShopList again. The Item array, ShopData.Instance.itemList and the tile names all share
 * the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShop : MonoBehaviour
{
    /// <summary>
    /// Paths are relative to this object's transform and are resolved only once, in Awake; if a
    /// path no longer matches the hierarchy, FindChild finds nothing and reading .gameObject there
    /// throws.
    /// </summary>
    private string pathBagAnchor = "UICamera/Container/BagAnchor";
    private const string pathContainer = "UICamera/Container";
    private string pathBtnBack = "UICamera/Container/ButtonBack";
    private string pathBtnNext = "UICamera/Container/ButtonNext";
    private string pathBtnPrev = "UICamera/Container/ButtonPrev";
    private string pathBtnPlay = "UICamera/Container/ButtonPlay";
    private string pathBtnBuy = "UICamera/Container/ItemDetail/BuyButton";
    private string pathBtnBuyPressed = "UICamera/Container/ItemDetail/BuyButton/BuyButtonPressed";
    private string pathItemName = "UICamera/Container/ItemDetail/LabelItemName";
    private string pathItemDescription = "UICamera/Container/ItemDetail/LabelUpgradeDescriptions";
    private string pathCoinText = "UICamera/Container/CoinFrame/TextCoin";
    private string pathTextPrice = "UICamera/Container/ItemDetail/txtPrice";
    private GameObject container;
    private GameObject BagAnchor;
    /// <summary>
    /// Each tile is cloned from this prefab, so it must carry a tk2dUIItem and a MovieClipBehaviour
    /// whose clip has children named items, soldRibbon, equipRibbon, select and cover.
    /// </summary>
    public GameObject ItemPrefab;
    /// <summary>
    /// ItemBag holds one parent object per page. Item holds one tile per itemList entry, and a
    /// tile's array index, its GameObject name and its itemList index are the same number.
    /// </summary>
    public GameObject[] ItemBag;
    public GameObject[] Item;
    /// <summary>
    /// Nine tiles per bag over three columns gives 9 / 3 = 3 rows per page.
    /// </summary>
    private int maxItemInBag = 9;
    private int maxCol = 3;
    private tk2dUIItem btnt2kBack;
    private tk2dUIItem btnt2kNext;
    private tk2dUIItem btnt2kPrev;
    private tk2dUIItem btnt2kPlay;
    private tk2dUIItem buttont2kBuy;
    private GameObject btnBack;
    private GameObject btnNext;
    private GameObject btnPrev;
    private GameObject btnPlay;
    private GameObject buttonBuy;
    private GameObject btnBuyPressed;
    /// <summary>
    /// 1000 is the marker for "nothing selected": OnShopItemPressed and ProcessBuyItem both test
    /// against it before they index Item or itemList.
    /// </summary>
    private int itemSelected = 1000;
    private int previousItem = 1000;
    private tk2dTextMesh txtItemName;
    private tk2dTextMesh txtItemDescription;
    private tk2dTextMesh txtCoin;
    private tk2dTextMesh txtPrice;
    private int maxBag;
    /// <summary>
    /// This is both the x gap between bags and the distance one page turn slides BagAnchor, so bag
    /// i sits at i * 2500 and appears centred when the anchor is at -i * 2500.
    /// </summary>
    public int distancePerBag = 2500;
    /// <summary>
    /// Set after the first LoadItems so that later visits to the upgrade menu reuse the tiles
    /// instead of adding a second set under BagAnchor.
    /// </summary>
    private bool bloadItem;
    /// <summary>
    /// Kept between 0 and maxBag - 1 only by hiding the prev button on page 0 and the next button
    /// on the last page.
    /// </summary>
    public int currentPage;
    /// <summary>
    /// Cleared for 0.5 s by ButtonDelay so that quick repeated taps can't start overlapping page
    /// tweens.
    /// </summary>
    private bool _pageButtonEnabled = true;
    /// <summary>
    /// Filled after Unibiller.Initialise. ProcessBuyItem picks store products by fixed positions in
    /// this array, so its order must match those positions.
    /// </summary>
    private PurchasableItem[] items;
    
    /// <summary>
    /// Runs before OnEnable, which relies on the tk2dUIItem references cached here being non-null.
    /// </summary>
    private void Awake()
    {
        this.container = base.transform.FindChild("UICamera/Container").gameObject;
        this.BagAnchor = base.transform.FindChild(this.pathBagAnchor).gameObject;
        this.btnBack = base.transform.FindChild(this.pathBtnBack).gameObject;
        this.btnNext = base.transform.FindChild(this.pathBtnNext).gameObject;
        this.btnPrev = base.transform.FindChild(this.pathBtnPrev).gameObject;
        this.btnPlay = base.transform.FindChild(this.pathBtnPlay).gameObject;
        this.buttonBuy = base.transform.FindChild(this.pathBtnBuy).gameObject;
        this.btnBuyPressed = base.transform.FindChild(this.pathBtnBuyPressed).gameObject;
        this.btnt2kBack = base.transform.FindChild(this.pathBtnBack).gameObject.GetComponent<tk2dUIItem>();
        this.btnt2kNext = base.transform.FindChild(this.pathBtnNext).gameObject.GetComponent<tk2dUIItem>();
        this.btnt2kPrev = base.transform.FindChild(this.pathBtnPrev).gameObject.GetComponent<tk2dUIItem>();
        this.btnt2kPlay = base.transform.FindChild(this.pathBtnPlay).gameObject.GetComponent<tk2dUIItem>();
        this.buttont2kBuy = base.transform.FindChild(this.pathBtnBuy).gameObject.GetComponent<tk2dUIItem>();
        this.txtCoin = base.transform.FindChild(this.pathCoinText).gameObject.GetComponent<tk2dTextMesh>();
        this.txtPrice = base.transform.FindChild(this.pathTextPrice).gameObject.GetComponent<tk2dTextMesh>();
        this.txtItemName = base.transform.FindChild(this.pathItemName).gameObject.GetComponent<tk2dTextMesh>();
        this.txtItemDescription = base.transform.FindChild(this.pathItemDescription).gameObject.GetComponent<tk2dTextMesh>();
    }

    private void Start()
    {
        InitUnibill();
    }
    
    /// <summary>
    /// If the inventory resource is missing, the object is deactivated and returns early. Because
    /// OnEnable has already run by Start, deactivating here triggers OnDisable, which removes the
    /// button and event subscriptions again.
    /// </summary>
    private void InitUnibill()
    {
        if (Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            return;
        }

        //Hook into the Unibill events.
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        // Not onPurchaseComplete: UIShopMenu.onPurchased, which hears every purchase, grants it.

        //Call Initialise to get things going.
        //All item registrations should be performed before this call, if you are doing it at all.
        Unibiller.Initialise();

        //now we'll add all our purchasable items to our inventory
        items = Unibiller.AllPurchasableItems;
    }
    
    /// <summary>
    /// Every += here has a matching -= in OnDisable. The EventsManager events are static, so
    /// without that pairing a disabled or destroyed shop would still receive state changes, and
    /// each re-enable would add a duplicate handler.
    /// </summary>
    private void OnEnable()
    {
        this.btnt2kBack.OnClick += BackToMain;
        this.btnt2kNext.OnClick += NextPage;
        this.btnt2kPrev.OnClick += PrevPage;
        this.btnt2kPlay.OnClick += PlayGame;
        this.buttont2kBuy.OnClick += ProcessBuyItem;
        this.buttont2kBuy.OnDown += this.onBtnBuyDown;
        this.buttont2kBuy.OnRelease += this.onBtnBuyRelease;

        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onUpdateCoinShopMenuEvent += RefreshShopList;
    }

    private void OnDisable()
    {
        this.btnt2kBack.OnClick -= BackToMain;
        this.btnt2kNext.OnClick -= NextPage;
        this.btnt2kPrev.OnClick -= PrevPage;
        this.btnt2kPlay.OnClick -= PlayGame;
        this.buttont2kBuy.OnClick -= ProcessBuyItem;
        this.buttont2kBuy.OnDown -= this.onBtnBuyDown;
        this.buttont2kBuy.OnRelease -= this.onBtnBuyRelease;

        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onUpdateCoinShopMenuEvent -= RefreshShopList;
    }

    /// <summary>
    /// Any state other than UpgradeMenu hides the shop container while keeping the built tiles.
    /// Entering UpgradeMenu refreshes the coin text, builds the grid on the first visit only,
    /// starts the shop music and redraws every tile's state.
    /// </summary>
    private void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.UpgradeMenu:
                container.SetActive(true);
                LoadData();
                if (!bloadItem)
                {
                    LoadItems();
                }
                bloadItem = true;
                GameController.PlayMusic("shop");
                RefreshShopList();
                break;
            default:
                container.SetActive(false);
                break;
        }
    }
    
    private void Update()
    {
    }

    private void LoadData()
    {
        this.RefreshGold();
    }

    /// <summary>
    /// Bag count is a ceiling division: with 26 entries, 26 % 9 = 8 is non-zero, so maxBag = 26 / 9
    /// + 1 = 3, and the last bag holds 8 tiles. When the count divides evenly, as with 18, no empty
    /// bag is added.
    /// </summary>
    private void LoadItems()
    {
        Debug.Log("Start Load upgrade Items");
        if (ShopData.Instance.itemList.Count % maxItemInBag != 0)
            maxBag = ShopData.Instance.itemList.Count / maxItemInBag + 1;
        else
            maxBag = ShopData.Instance.itemList.Count/maxItemInBag;

        Debug.Log("Start setting array");
        ItemBag = new GameObject[maxBag];
        Item = new GameObject[ShopData.Instance.itemList.Count];

        Debug.Log("Start create items");
        int itemCounter = 0;

        // The loops fill bags in order, row by row and left to right. itemCounter is shared across
        // all bags and stops the inner loop once every entry has a tile, which leaves the rest of
        // the last bag empty.
        for (int i = 0; i < maxBag; i++)
        {
            ItemBag[i] = new GameObject();
            ItemBag[i].name = "Bag_" + i;
            ItemBag[i].transform.parent = BagAnchor.transform;
            ItemBag[i].transform.localPosition = new Vector3(i * distancePerBag, 0, 1);
            for (int j = 0; j < maxItemInBag / maxCol; j++)
            {
                for (int k = 0; (k < maxCol && itemCounter < ShopData.Instance.itemList.Count); itemCounter++, k++)
                {
                    
                    // Column position
                    int col1Pos = -250;

                    // With three rows this is -210 + 2 * 166 = 122, so the rows sit at y = 122,
                    // -31 and -184, and the columns at x = -250, -70 and 110 inside each bag.
                    int startRow1 = -210 + (maxItemInBag / maxCol-1) * 166;
            
                    int potitionX = k * 180 + col1Pos;
                    int potitionY = startRow1 - j * 153;

                    Vector3 itemPosition = new Vector3(potitionX, potitionY, 0);

                    Item[itemCounter] = Instantiate(ItemPrefab) as GameObject;
                    Item[itemCounter].transform.parent = ItemBag[i].transform;
                    Item[itemCounter].transform.localPosition = itemPosition;
                    // The name is the tile's index as text; OnShopItemPressed parses it back with
                    // int.Parse to find the itemList entry.
                    Item[itemCounter].name = string.Empty + itemCounter;
                    // The handler is attached to the tile's tk2dUIItem and is never removed, which
                    // is why the grid is built only once.
                    Item[itemCounter].GetComponent<tk2dUIItem>().OnDownUIItem += OnShopItemPressed;
                    MovieClipBehaviour mcb = Item[itemCounter].GetComponent<MovieClipBehaviour>();

                    //GET MOVIECLIP BEHAVIOURS
                    var itemMovieClip = mcb.movieClip.getChildByName("items") as pumpkin.display.MovieClip;
                    var itemSoldMovieClip = mcb.movieClip.getChildByName("soldRibbon") as pumpkin.display.MovieClip;
                    var itemEquippedMovieClip = mcb.movieClip.getChildByName("equipRibbon") as pumpkin.display.MovieClip;
                    var itemSelectMovieClip = mcb.movieClip.getChildByName("select") as pumpkin.display.MovieClip;

                    itemSoldMovieClip.visible = false;
                    itemSelectMovieClip.visible = false;
                    itemEquippedMovieClip.visible = false;

                    //SET FRAME
                    mcb.movieClip.gotoAndStop(1);
                    // Frame numbers start at 1, so tile 0 shows frame 1 of the items clip, tile 1
                    // shows frame 2, and so on.
                    itemMovieClip.gotoAndStop(itemCounter + 1);

                }
            }
        }
       
        this.RefreshShopList();
        
    }

    /// <summary>
    /// Showing the cover child marks a tile as not purchasable; PurchaseAbleItem hides it again.
    /// Neither method changes ShopItem.isLocked, so callers set that separately.
    /// </summary>
    public void BlockItem(MovieClipBehaviour mv)
    {
        var itemMovieClip = mv.movieClip.getChildByName("cover");
        itemMovieClip.visible = true;
    }
    public void PurchaseAbleItem(MovieClipBehaviour mv)
    {
        var itemMovieClip = mv.movieClip.getChildByName("cover");
        itemMovieClip.visible = false;
    }

    /// <summary>
    /// After a reset, the next tile press skips UnhighlightItem because previousItem is the marker
    /// again.
    /// </summary>
    public void ResetItemSelected()
    {
        itemSelected = 1000;
        previousItem = 1000;
    }

    /// <summary>
    /// Shows the select overlay on the tile at itemSelected. It indexes Item directly, so
    /// itemSelected must hold a real tile index when this runs.
    /// </summary>
    public void HighlightItem()
    {
        //GET MOVIECLIP BEHAVIOURS
        var itemSelectedMC = Item[itemSelected].GetComponent<MovieClipBehaviour>();
        var itemSelectMovieClip = itemSelectedMC.movieClip.getChildByName("select") as pumpkin.display.MovieClip;
        itemSelectMovieClip.visible = true;
    }

    /// <summary>
    /// Hides the overlay on previousItem. OnShopItemPressed calls this before HighlightItem, so
    /// pressing the same tile twice hides and then re-shows the same overlay, and the tile stays
    /// highlighted.
    /// </summary>
    public void UnhighlightItem()
    {
        //GET MOVIECLIP BEHAVIOURS
        var itemSelectedMC = Item[previousItem].GetComponent<MovieClipBehaviour>();
        var itemSelectMovieClip = itemSelectedMC.movieClip.getChildByName("select") as pumpkin.display.MovieClip;
        itemSelectMovieClip.visible = false;
    }

    /// <summary>
    /// Redraws every tile in stages: ribbons are cleared, bought entries get a ribbon and
    /// everything from index 3 to 25 is locked, then each upgrade track unlocks only its next level
    /// if affordable, and finally the choices at 15 to 17 lock each other. Later stages override
    /// earlier ones, so their order decides the final cover state. This needs the Item array from
    /// LoadItems with at least 26 tiles.
    /// </summary>
    public void RefreshShopList()
    {
        this.RefreshGold();
        // Data is reloaded before any isBought, isLocked or IsAffordable read below, so the tiles
        // reflect the current save.
        ShopData.Instance.ReloadData();
        int itemIndex = 0;
        foreach (ShopItem itemData in ShopData.Instance.itemList)
        {
            var itemSelectedMC = Item[itemIndex].GetComponent<MovieClipBehaviour>();

            //GET MOVIECLIP BEHAVIOURS
            var itemMovieClip = itemSelectedMC.movieClip.getChildByName("items") as pumpkin.display.MovieClip;
            var itemSoldMovieClip = itemSelectedMC.movieClip.getChildByName("soldRibbon") as pumpkin.display.MovieClip;
            var itemEquippedMovieClip = itemSelectedMC.movieClip.getChildByName("equipRibbon") as pumpkin.display.MovieClip;

            itemSoldMovieClip.visible = false;
            itemEquippedMovieClip.visible = false;

            itemIndex++;
        }

        //UnicornGoo upgradeFrame skip from 19,20,21
        int nextbulletDamageUpgradeFrame = PlayerInfo.Instance.bulletDamageLevel + 3;// bullet level 3 to 6 id 3 to 6
        int nextFireRateUpgradeFrame = PlayerInfo.Instance.fireRateLevel + 9;// fire rate level 7 to 9 id 10 to 12
        int nextPegacornUpgradeFrame = PlayerInfo.Instance.pegacornDurationLevel + 12;// pegacorn level 10 to 12 id 13 to 15
        // Power-up level 0 gives index 21, and any level above 4 is clamped to index 25 further
        // down.
        int nextPowerUpUpgradeFrame = PlayerInfo.Instance.powerUpDurationLevel + 21;

        //PLAYER INFO FIREBASE FIX
        if(PlayerInfo.Instance.unicornGoo >= 5)
        {
            ShopData.Instance.itemList[19].isBought = true;
        }
        else
        {
            ShopData.Instance.itemList[19].isBought = false;
        }

        // The first three tiles always have their cover hidden, and the lock loop below never
        // touches their isLocked flags.
        for (int i = 0; i < 3; i++)
        {
            PurchaseAbleItem(Item[i].GetComponent<MovieClipBehaviour>());
        }
        // Every entry from 3 to 25 ends this loop with isLocked true, whether bought or not; only
        // the unlock steps that follow can make an entry buyable again.
        for (int i = 3; i < 26; i++)
        {

            Debug.Log("Is item number " + i + " already bought ? " + ShopData.Instance.itemList[i].isBought);

            if (ShopData.Instance.itemList[i].isBought)
            {
                PurchaseAbleItem(Item[i].GetComponent<MovieClipBehaviour>());

                var itemSelectedMC = Item[i].GetComponent<MovieClipBehaviour>();
                var itemMovieClip = itemSelectedMC.movieClip.getChildByName("items") as pumpkin.display.MovieClip;
                var itemSoldMovieClip = itemSelectedMC.movieClip.getChildByName("soldRibbon") as pumpkin.display.MovieClip;
                var itemEquippedMovieClip = itemSelectedMC.movieClip.getChildByName("equipRibbon") as pumpkin.display.MovieClip;

                // Bought entries show the sold ribbon, or the equipped ribbon if the entry is
                // equipable.
                if (!ShopData.Instance.itemList[i].isEquipable)
                {
                    itemSoldMovieClip.visible = true;
                }
                else
                {
                    itemEquippedMovieClip.visible = true;
                }
                Debug.Log("Item number " + i + " already bought");
                PurchaseAbleItem(Item[nextbulletDamageUpgradeFrame].GetComponent<MovieClipBehaviour>());
            }
            else
            {
                BlockItem(Item[i].GetComponent<MovieClipBehaviour>());
            }
            ShopData.Instance.itemList[i].isLocked = true;
        }

        //UPDATE LOCKED STATUS
        //POWER UP UPGRADE
        if (nextPowerUpUpgradeFrame > 25)
        {
            nextPowerUpUpgradeFrame = 25;
        }
        
        Debug.Log("Item number " + nextPowerUpUpgradeFrame + " IsAffordable ? " + ShopData.Instance.itemList[nextPowerUpUpgradeFrame].IsAffordable());
        // Only the next level of each upgrade track can be unlocked, and only when it is
        // affordable; a lower level that is already bought stays locked, so the buy check rejects
        // it anyway.
        if (ShopData.Instance.itemList[nextPowerUpUpgradeFrame].IsAffordable())
        {
            PurchaseAbleItem(Item[nextPowerUpUpgradeFrame].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[nextPowerUpUpgradeFrame].isLocked = false;
            Debug.Log("Unlock item " + nextPowerUpUpgradeFrame + " id " + ShopData.Instance.itemList[nextPowerUpUpgradeFrame].id);
        }else
        {
            BlockItem(Item[nextPowerUpUpgradeFrame].GetComponent<MovieClipBehaviour>());
        }

        //BULLET DAMAGE UPGRADE
        Debug.Log("Item number " + nextbulletDamageUpgradeFrame + " IsAffordable ? " + ShopData.Instance.itemList[nextbulletDamageUpgradeFrame].IsAffordable());
        if (ShopData.Instance.itemList[nextbulletDamageUpgradeFrame].IsAffordable())
        {
            PurchaseAbleItem(Item[nextbulletDamageUpgradeFrame].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[nextbulletDamageUpgradeFrame].isLocked = false;
            Debug.Log("Unlock item " + nextbulletDamageUpgradeFrame + " id " + ShopData.Instance.itemList[nextbulletDamageUpgradeFrame].id);
        }else
        {
              BlockItem(Item[nextbulletDamageUpgradeFrame].GetComponent<MovieClipBehaviour>());
        }

        //FIRE RATE UPGRADE
        if (ShopData.Instance.itemList[nextFireRateUpgradeFrame].IsAffordable())
        {
            PurchaseAbleItem(Item[nextFireRateUpgradeFrame].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[nextFireRateUpgradeFrame].isLocked = false;
            Debug.Log("Unlock item " + nextFireRateUpgradeFrame + " id " + ShopData.Instance.itemList[nextFireRateUpgradeFrame].id);
        }

        //PEGACORN UPGRADE
        if (ShopData.Instance.itemList[nextPegacornUpgradeFrame].IsAffordable())
        {
            PurchaseAbleItem(Item[nextPegacornUpgradeFrame].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[nextPegacornUpgradeFrame].isLocked = false;
            Debug.Log("Unlock item " + nextPegacornUpgradeFrame + " id " + ShopData.Instance.itemList[nextPegacornUpgradeFrame].id);
        }

        // TETHER LINE
        for (int i = 15; i < 21; i++)
        {
            if (ShopData.Instance.itemList[i].IsAffordable())
            {
                PurchaseAbleItem(Item[i].GetComponent<MovieClipBehaviour>());
                ShopData.Instance.itemList[i].isLocked = false;
                Debug.Log("Unlock item " + i + " id " + ShopData.Instance.itemList[i].id);
            }
        }

        //TETHER LINE 15 16 17
        if (ShopData.Instance.itemList[15].isBought)
        {
            BlockItem(Item[16].GetComponent<MovieClipBehaviour>());
            BlockItem(Item[17].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[16].isLocked = true;
            ShopData.Instance.itemList[17].isLocked = true;
        }
        else if (ShopData.Instance.itemList[16].isBought)
        {
            BlockItem(Item[15].GetComponent<MovieClipBehaviour>());
            BlockItem(Item[17].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[15].isLocked = true;
            ShopData.Instance.itemList[17].isLocked = true;
        }
        else if (ShopData.Instance.itemList[17].isBought)
        {
            BlockItem(Item[15].GetComponent<MovieClipBehaviour>());
            BlockItem(Item[16].GetComponent<MovieClipBehaviour>());
            ShopData.Instance.itemList[15].isLocked = true;
            ShopData.Instance.itemList[16].isLocked = true;
        }
    }

    /// <summary>
    /// Shows the player's gold as a plain number; tk2dTextMesh only redraws after Commit.
    /// </summary>
    private void RefreshGold()
    {
        this.txtCoin.text = string.Empty + PlayerInfo.Instance.gold;
        this.txtCoin.Commit();
    }

    /// <summary>
    /// Only requests the TitleScreen state. Hiding the shop container happens in
    /// HandleonChangeGameStateEvent when that state change comes back.
    /// </summary>
    private void BackToMain()
    {
        GameController.PlaySound("sfxButton");
        GameController.PlaySound("sfxMainMenu");

        Debug.Log("Back button Click ");
        
            EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
    }

    /// <summary>
    /// If every achievement is unlocked, the player goes to character select. Otherwise the banner
    /// ad is hidden and the game goes to the intro tutorial when _introTutorialPlayed is 0, or
    /// resets the game stats and starts play with a new bottom banner.
    /// </summary>
    private void PlayGame()
    {
            // If Test All Achievement
            if (AchievementManager.Instance.IsAllAchievementUnlock())
            {
                GameController.PlaySound("sfxButton");
                EventsManager.ChangeGameState(GameController.GameState.CharacterSelect);
            }
            else
            {
                GameController.PlaySound("sfxStartGame");

                //Use MoPubB
                MoPubAndroid.hideBanner(false);

                if (PlayerInfo.Instance._introTutorialPlayed==0)
            {
                GameController.PlaySound("sfxStartGame");
                    
                    EventsManager.ChangeGameState(GameController.GameState.TutorialStart);
                    AchievementManager.Instance.AchievementCheck(1, 0); // Played Game

            }
                else
                {

                Debug.Log("Start Game xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
                GameController.Instance.ResetGameStats();

                    AchievementManager.Instance.AchievementCheck(1, 0); // Played Game
                GameController.PlaySound("sfxStartGame");
                EventsManager.ChangeGameState(GameController.GameState.InGame);
                EventsManager.UpdateStartGameMethod();

                //use monpub banner
                    MoPubAndroid.createBanner(GameController._bannerAdUnitId, MoPubAdPlacement.BottomCenter);
                 }
           
            }
       
    }

    /// <summary>
    /// The tile's name holds its index, so int.Parse turns a press on tile "7" into itemSelected 7.
    /// The old selection moves to previousItem before the overlays are swapped, and the name, price
    /// and description labels then show itemList[7].
    /// </summary>
    private void OnShopItemPressed(tk2dUIItem uiItem)
    {
        GameController.PlaySound("sfxItem");
        Debug.Log("item pressed  " + uiItem.gameObject.name);
        // Only tiles created by LoadItems, whose names are plain integers, have this handler
        // attached, so the parse always receives digits.
        int itemNumber = int.Parse(uiItem.name);
        previousItem = itemSelected;
        itemSelected = itemNumber;

        if (previousItem != 1000)
        {
            UnhighlightItem();
        }
        HighlightItem();
        
        this.txtItemName.text = ShopData.Instance.itemList[itemSelected].name;
        this.txtItemName.Commit();

        this.txtPrice.text = string.Empty + ShopData.Instance.itemList[itemSelected].price;
        this.txtPrice.Commit();

        this.txtItemDescription.text = ShopData.Instance.itemList[itemSelected].description;
        this.txtItemDescription.Commit();
    }

    /// <summary>
    /// Disables the page buttons for 0.5 s, which is longer than the 0.2 s slide tween, so one page
    /// turn finishes before another can start.
    /// </summary>
    private System.Collections.IEnumerator ButtonDelay()
    {
        _pageButtonEnabled = false;
        yield return new WaitForSeconds(0.5f);
        _pageButtonEnabled = true;
    }

    /// <summary>
    /// Slides BagAnchor right by one bag width from its current local position, then lowers
    /// currentPage. Hiding the prev button on page 0 is what stops the page going below zero.
    /// </summary>
    public void PrevPage()
    {
        if (!_pageButtonEnabled)
            return;
        StartCoroutine(ButtonDelay());

        GameController.PlaySound("sfxButton");
        Vector3 move = new Vector3(distancePerBag, 0, 0);
        iTween.MoveTo(BagAnchor, iTween.Hash("time", 0.2f, "islocal", true, "position", BagAnchor.transform.localPosition + move, "easetype", iTween.EaseType.linear));
        currentPage--;
        if (currentPage == 0)
        {
            btnPrev.SetActive(false);
        }
        if (currentPage < maxBag - 1)
        {
            btnNext.SetActive(true);
        }
    }

    /// <summary>
    /// The mirror of PrevPage: the anchor moves left by distancePerBag, so going from page 0 to
    /// page 1 moves it from x 0 to -2500. The next button is hidden on the last page.
    /// </summary>
    public void NextPage()
    {
        if (!_pageButtonEnabled)
            return;
        StartCoroutine(ButtonDelay());

        GameController.PlaySound("sfxButton");
        Vector3 move = new Vector3(distancePerBag, 0, 0);
        iTween.MoveTo(BagAnchor, iTween.Hash("time", 0.2f, "islocal", true, "position", BagAnchor.transform.localPosition - move, "easetype", iTween.EaseType.linear));
        currentPage++;
        if (currentPage == maxBag - 1)
        {
            btnNext.SetActive(false);
        }
        if (currentPage > 0)
        {
            btnPrev.SetActive(true);
        }
    }
    
    /// <summary>
    /// A purchase goes ahead only when a tile is selected and the entry is not bought, not locked
    /// and affordable. The entry is marked bought before its id chooses the stat change to apply.
    /// </summary>
    public void ProcessBuyItem()
    {

        Debug.Log("BUY BUTTON presed");

        if (itemSelected != 1000)
        {
            ShopItem purchase = ShopData.Instance.itemList[itemSelected];
            Debug.Log("item selected id "+purchase.id+ " itemSelected  " + itemSelected + " is locked ? " + purchase.isLocked);
            // isLocked comes from the last RefreshShopList, so an upgrade above the next level, or
            // a choice excluded by its 15/16/17 sibling, is refused here.
            if (!purchase.isBought && !purchase.isLocked && purchase.IsAffordable())
            {
                ShopData.Instance.itemList[itemSelected].BuyItem();

                // 1  - 6  bullet damage
                if (purchase.id >= 1 && purchase.id <= 6)
                {
                    PlayerInfo.Instance.UpgradeBulletDamage();
                    Debug.Log("bullet Level Increase");
                }
                else // 22 - 26 invincibility
                    if (purchase.id >= 22 && purchase.id <= 26)
                {
                    PlayerInfo.Instance.UpgradePowerUpDurationLevel();
                    Debug.Log("PowerUp Level Increase");
                }
                else // 7 - 9 fire rate
                    if (purchase.id >= 7 && purchase.id <= 9)
                {
                    PlayerInfo.Instance.UpgradeFireRateLevel();
                    Debug.Log("fire rate Level Increase");
                }
                else // 10 - 12 pegacorn duration
                    if (purchase.id >= 10 && purchase.id <= 12)
                {
                    PlayerInfo.Instance.UpgradePegacornDuration();
                    Debug.Log("PegacornDuration Level Increase");
                }
                else // 13,14,15 Tetherline dash
                    if (purchase.id == 13)
                {
                    PlayerInfo.Instance.PurchaseDash(1);
                    Debug.Log("PurchaseDash 1");
                }
                else    if (purchase.id == 14)
                {
                    PlayerInfo.Instance.PurchaseDash(2);
                    Debug.Log("PurchaseDash 2");
                }
                else    if (purchase.id == 15)
                {
                    PlayerInfo.Instance.PurchaseDash(3);
                    Debug.Log("PurchaseDash 3");
                }
                else    if (purchase.id == 16)
                {
                    PlayerInfo.Instance.AddExtraLife(5);
                    Debug.Log("AddExtraLife 5");
                }
                else    if (purchase.id == 17)
                {
                    PlayerInfo.Instance.AddUnicornGoo(5);
                    Debug.Log("PurchaseGoo");
                }
                else    if (purchase.id == 18)
                {
                    PlayerInfo.Instance.PurchaseFairies();
                    Debug.Log("PurchaseFairies");
                }
                else if(purchase.id == 19)
                {
                    // Ids 19 to 21 start a store purchase of the product at a fixed position in
                    // the items array. No coins are spent for these, and the result comes back
                    // through the Unibiller events.
                    Unibiller.initiatePurchase(items[0]);
                    Debug.Log("Purchase 10k");
                }else if (purchase.id == 20)
                {
                    Unibiller.initiatePurchase(items[4]);
                    Debug.Log("Purchase 50k");
                }
                else if (purchase.id == 21)
                {
                    Unibiller.initiatePurchase(items[1]);
                    Debug.Log("Purchase 100k");
                }

                // Coins are spent, saved and the shop refreshed only for in-game purchases.
                // Raising the coin-update event calls RefreshShopList through the OnEnable
                // subscription, which redraws the locks for the next level.
                if (purchase.id < 19 || purchase.id > 21)
                {
                    PlayerInfo.Instance.UseMoney(purchase.price);
                    Debug.Log("ITEM BOUGHT");

                    GameController.PlaySound("sfxPurchase");
                    PlayerInfo.Instance.SaveData();
                    EventsManager.UpdateCoinShopMenuMethod();
                }
            }
        }
    }

    #region UNIBILLING
    /// <summary>
    /// The Unibiller callbacks in this region only log the outcome; no game state changes on ready,
    /// restore, cancel or failure.
    /// </summary>
    void onBillerReady(UnibillState state)
    {
        Debug.Log("onBillerReady:" + state);
    }

    void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    void onPurchased(PurchasableItem item)
    {
        Debug.Log("Purchase OK: " + item.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
        // Give your game logic here
        switch (item.Id)
        {
            case ("com.fentaza.pegacorn.10kcoins"):
                PlayerInfo.Instance.UseMoney(-10000);
                break;
            case ("com.fentaza.pegacorn.50kcoins"):
                PlayerInfo.Instance.UseMoney(-50000);
                break;
            case ("com.fentaza.pegacorn.100kcoins"):
                PlayerInfo.Instance.UseMoney(-100000);
                break;
        }

        GameController.PlaySound("sfxPurchase");

        RefreshGold();
    }

    void onCancelled(PurchasableItem item)
    {
        Debug.Log("Purchase cancelled: " + item.Id);
    }

    void onFailed(PurchasableItem item)
    {
        Debug.Log("Purchase failed: " + item.Id);
    }
    #endregion
    // Button effect
    private void onBtnBuyDown()
    {
        btnBuyPressed.GetComponent<MeshRenderer>().enabled = true;
    }
    private void onBtnBuyRelease()
    {
        btnBuyPressed.GetComponent<MeshRenderer>().enabled = false;
    }
}
