/*
 * Runs the shop screen: it shows and hides its container when the game state changes, scrolls
 * three alternative item pages by vertical drag with momentum, and relays in-app purchase results
 * into the player's saved data. Awake caches child objects by hierarchy path, and OnEnable
 * subscribes gesture, game-event and billing handlers that OnDisable removes again. Drag handlers
 * and Update share scrollVelocity and the static _IsReleased flag. While a finger is down, the
 * active page follows the finger. After release, Update keeps moving it and slows it to rest.
 * Every move ends in checkScrollMenuLimit, which clamps the page's y position. Purchase callbacks
 * update PlayerInfo, save it, refresh the gold label and shop data, and show a confirmation panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShopMenu : MonoBehaviour {

    #region CONSTANT DEFINITION
    /// <summary>
    /// Child path, relative to this object, of the object that carries the UI Camera and is toggled
    /// as the whole visible shop.
    /// </summary>
    private const string _pathContainer = "UICamera";
    private const string _backButtonPressedPath = "UICamera/Container/background/ButtonBack/ButtonBackPressed";
    private const string _playButtonPressedPath = "UICamera/Container/background/ButtonPlay/ButtonPlayPressed";
    private const string _UIConfirmPath = "UICamera/Container/UIConfirm";
    private const string _UIConfirmTextPath = "UICamera/Container/UIConfirm/frameContinue/txtConfirm";
    [HideInInspector]
    public float _maxPageScroll = 2090;
    #endregion

    #region PRIVATE FIELD
    private GameObject _container;
    private GameObject _containerChild;
    private Camera _camera;
    /// <summary>
    /// Static, so its value is shared by every instance and readable through IsReleased. It is true
    /// when no drag is in progress, which lets Update apply momentum.
    /// </summary>
    private static bool _IsReleased = true;
    /// <summary>
    /// Counts Unibiller.Initialise calls made by this instance so that repeated OnEnable calls
    /// initialise billing only once.
    /// </summary>
    private int _initUnibill;
    private GameObject _backButtonPressed, _playButtonPressed;
    private GameObject _UIConfirm;
    private tk2dTextMesh _UIConfirmText;
    #endregion

    #region PUBLIC FIELD
    public GameObject scrollMenu, scrollCoinMenu, scrollSubscribeUsMenu;
    public GameObject _scrollBarBase, _scrollBarValue;
    public bool _isEnabled = true;
    public GameObject _loadingScreen;
    public tk2dTextMesh _txtPrice;
    public PurchasableItem[] items;
    public float _gold;
    #endregion

    #region PRIVATE FIELD
    private static UIShopMenu _instance;
    /// <summary>
    /// Drag limit: the largest y change, in world units, that one drag event may apply, and
    /// therefore the largest starting momentum speed.
    /// </summary>
    private int currentDragIndex1 = -1;
    private int currentDragIndex2 = -1;
    private float fdrag = 0;
    private float fdragb = 0;
    private float fmove = 0;
    private float _dragLimit = 30f;
    /// <summary>
    /// Per-frame y offset applied to the active scroll page. OnDragging sets it, Update applies it
    /// after release and decays it, and taps or a new drag zero it.
    /// </summary>
    private Vector3 scrollVelocity = new Vector3(0, 0, 0);
    /// <summary>
    /// Seconds the scroll bar stays visible after ShowScrollBar. _scrollBarCounter counts down from
    /// this value in Update.
    /// </summary>
    private float _scrollBarTime = 1.2f;
    private float _scrollBarCounter = 1.2f;
    private static Dictionary<string, int> ma;
    #endregion

    public static UIShopMenu Instance() {
        return _instance;
    }

    /// <summary>
    /// Publishes the singleton before anything else. Each FindChild path must exist in the prefab,
    /// because a missing child makes .gameObject throw and leaves later fields unset. The
    /// confirmation panel starts hidden.
    /// </summary>
    void Awake() {
        _instance = this;

        _container = transform.FindChild(_pathContainer).gameObject;
        _containerChild = transform.FindChild("UICamera/Container").gameObject;
        _backButtonPressed = transform.FindChild(_backButtonPressedPath).gameObject;
        _playButtonPressed = transform.FindChild(_playButtonPressedPath).gameObject;

        _UIConfirm = transform.FindChild(_UIConfirmPath).gameObject;
        _UIConfirmText = transform.FindChild(_UIConfirmTextPath).gameObject.GetComponent<tk2dTextMesh>();

        _camera = transform.FindChild(_pathContainer).gameObject.GetComponent<Camera>();
        _UIConfirm.SetActive(false);
    }

    void Start() {
        UpdateGold(PlayerInfo.Instance.gold);
        _maxPageScroll = 2090f;
    }

    /// <summary>
    /// Registers every billing callback on each enable; OnDisable removes each one, so the
    /// subscriptions stay balanced. If the inventory resource cannot be loaded, it logs an error
    /// and deactivates this object. Deactivating triggers OnDisable, and the method returns before
    /// subscribing anything.
    /// </summary>
    void InitUnibill() {
        if (Resources.Load("unibillInventory.json") == null) {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
            return;
        }

        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;

        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseComplete += onPurchased;

        Unibiller.onPurchaseRefunded += onPurchaseRefunded;
        Debug.Log("InitUnibill");
        if (_initUnibill == 0) {
            Unibiller.Initialise();
            _initUnibill++;
        }

        // Refreshed on every enable, even when Initialise was skipped because this instance had
        // already called it.
        items = Unibiller.AllPurchasableItems;
    }


    #region OBSERVER
    /// <summary>
    /// EnableMenu runs first so the loading overlay is hidden and input is accepted whenever the
    /// shop becomes active.
    /// </summary>
    void OnEnable() {
        EnableMenu();
        InitUnibill();

        Gesture.onLongTapE += OnLongTap;
        Gesture.onDraggingStartE += OnDraggingStart;
        Gesture.onDraggingE += OnDragging;
        Gesture.onDraggingEndE += OnDraggingEnd;

        Gesture.onShortTapE += HandleonShortTapE;

        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onUpdateCoinShopMenuEvent += HandleonUpdateCoinShopMenuEvent;
        EventsManager.onSwitchScrollMenuEvent += HandleonSwitchScrollMenuEvent;
    }
    void OnDisable() {
        Unibiller.onBillerReady -= onBillerReady;
        Unibiller.onTransactionsRestored -= onTransactionsRestored;

        Unibiller.onPurchaseCancelled -= onCancelled;
        Unibiller.onPurchaseFailed -= onFailed;
        Unibiller.onPurchaseComplete -= onPurchased;

        Unibiller.onPurchaseRefunded -= onPurchaseRefunded;

        Gesture.onLongTapE -= OnLongTap;
        Gesture.onDraggingStartE -= OnDraggingStart;
        Gesture.onDraggingE -= OnDragging;
        Gesture.onDraggingEndE -= OnDraggingEnd;

        Gesture.onShortTapE -= HandleonShortTapE;
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onUpdateCoinShopMenuEvent -= HandleonUpdateCoinShopMenuEvent;
        EventsManager.onSwitchScrollMenuEvent -= HandleonSwitchScrollMenuEvent;
    }

    /// <summary>
    /// Shows exactly one of the three scroll pages for values 0, 1 or 2. Any other value changes
    /// nothing.
    /// </summary>
    private void HandleonSwitchScrollMenuEvent(int nmenu) {
        switch (nmenu) {
            case 0:
                scrollMenu.SetActive(true);
                scrollCoinMenu.SetActive(false);
                scrollSubscribeUsMenu.SetActive(false);

                break;
            case 1:
                scrollMenu.SetActive(false);
                scrollCoinMenu.SetActive(true);
                scrollSubscribeUsMenu.SetActive(false);

                break;
            case 2:
                scrollMenu.SetActive(false);
                scrollCoinMenu.SetActive(false);
                scrollSubscribeUsMenu.SetActive(true);

                break;
        }
    }
    private void HandleonUpdateCoinShopMenuEvent() {
        UpdateGold(PlayerInfo.Instance.gold);
    }

    /// <summary>
    /// Shows the loading overlay and sets _isEnabled false, which makes the back and play click
    /// handlers return early. Only EnableMenu, ClickConfirm or ClickDarkRegion turn input back on.
    /// </summary>
    public void DisableMenu() {
        _loadingScreen.GetComponent<MeshRenderer>().enabled = true;
        _isEnabled = false;
    }

    public void EnableMenu() {
        _loadingScreen.GetComponent<MeshRenderer>().enabled = false;
        _isEnabled = true;
    }

    /// <summary>
    /// On entering the upgrade menu it reloads data and puts all three pages at y 681, just above
    /// the lower clamp of 680. It leaves only the main item page active and stops any momentum.
    /// Every other state hides the shop container.
    /// </summary>
    private void HandleonChangeGameStateEvent(GameController.GameState state) {
        switch (state) {
            case GameController.GameState.UpgradeMenu:
                EnableMenu();
                _container.SetActive(true);
                GameController.PlayMusic("shop");

                LoadData();

                scrollMenu.SetActive(true);
                scrollCoinMenu.SetActive(true);
                scrollSubscribeUsMenu.SetActive(true);

                scrollMenu.transform.position = new Vector3(scrollMenu.transform.position.x, 681, scrollMenu.transform.position.z);
                scrollCoinMenu.transform.position = new Vector3(scrollCoinMenu.transform.position.x, 681, scrollCoinMenu.transform.position.z);
                scrollSubscribeUsMenu.transform.position = new Vector3(scrollSubscribeUsMenu.transform.position.x, 681, scrollSubscribeUsMenu.transform.position.z);

                scrollCoinMenu.SetActive(false);
                scrollSubscribeUsMenu.SetActive(false);


                scrollVelocity.y = 0;

                MoPubAndroid.hideBanner(false);
                break;
            default:
                _container.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Taps only stop momentum, so a tap on a coasting list freezes it in place.
    /// </summary>
    private void OnLongTap(Tap tap) {
        scrollVelocity = new Vector3(0, 0, 0);
    }

    private void HandleonShortTapE(Vector2 pos) {
        scrollVelocity = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Both fdrag and fdragb start at the touch's world y. Because of this, the first OnDragging
    /// measures movement from the touch point rather than from an older drag.
    /// </summary>
    private void OnDraggingStart(DragInfo dragInfo) {
        Vector3 pos = _camera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
        fdrag = pos.y;
        fdragb = pos.y;
        scrollVelocity = new Vector3(0, 0, 0);

        _IsReleased = false;
        ShowScrollBar();
    }

    /// <summary>
    /// Moves the active page by the change in world y since the previous event, clamped to
    /// ±_dragLimit. For example, a move from y 100 to 150 gives fmove 50, which is clamped to 30.
    /// That clamped value is also stored as the momentum Update uses after release.
    /// </summary>
    private void OnDragging(DragInfo dragInfo) {
        fdragb = fdrag;
        Vector3 pos = _camera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
        fdrag = pos.y;

        fmove = fdrag - fdragb;
        if (Mathf.Abs(fmove) > _dragLimit) {
            if (fmove > 0) {
                fmove = _dragLimit;
            } else {
                fmove = _dragLimit * -1f;
            }
        }
        _IsReleased = false;
        scrollVelocity = new Vector3(0, fmove, 0);

        if (scrollMenu.activeInHierarchy) {
            scrollMenu.transform.position += scrollVelocity;
        }
        if (scrollCoinMenu.activeInHierarchy) {
            scrollCoinMenu.transform.position += scrollVelocity;
        }
        if (scrollSubscribeUsMenu.activeInHierarchy) {
            scrollSubscribeUsMenu.transform.position += scrollVelocity;
        }
        checkScrollMenuLimit();
    }

    /// <summary>
    /// Places the page at the cursor's world position, with x fixed at 300 and z at -1.
    /// </summary>
    private void Obj1ToCursor(DragInfo dragInfo) {
        Vector3 pos = _camera.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 0));
        pos.z = -1f;
        pos.x = 300f;

        if (scrollMenu.activeInHierarchy) {
            scrollMenu.transform.position += pos - scrollMenu.transform.position;
        }
        if (scrollCoinMenu.activeInHierarchy) {
            scrollCoinMenu.transform.position += pos - scrollMenu.transform.position;
        }
        if (scrollSubscribeUsMenu.activeInHierarchy) {
            scrollSubscribeUsMenu.transform.position += pos - scrollMenu.transform.position;
        }
    }

    /// <summary>
    /// Marks the drag as released and applies the last drag velocity once more. After this, Update
    /// continues the motion.
    /// </summary>
    private void OnDraggingEnd(DragInfo dragInfo) {
        _IsReleased = true;

        if (scrollMenu.activeInHierarchy) {
            scrollMenu.transform.position += scrollVelocity;
        }
        if (scrollCoinMenu.activeInHierarchy) {
            scrollCoinMenu.transform.position += scrollVelocity;
        }
        if (scrollSubscribeUsMenu.activeInHierarchy) {
            scrollSubscribeUsMenu.transform.position += scrollVelocity;
        }
        checkScrollMenuLimit();
    }

    /// <summary>
    /// Clamps each active page's y position. The main page is held between 681 and 2499, and the
    /// subscribe page between 681 and 789. Values of 680 or below snap to 681, so a page that has
    /// reached a limit stays there while momentum pushes against it. The coin page is snapped to
    /// 681 in both branches.
    /// </summary>
    private void checkScrollMenuLimit() {
        if (scrollMenu.activeInHierarchy) {
            if (scrollMenu.transform.position.y <= 680) {
                scrollMenu.transform.position = new Vector3(scrollMenu.transform.position.x, 681, scrollMenu.transform.position.z);
            } else if (scrollMenu.transform.position.y >= 2500) {
                scrollMenu.transform.position = new Vector3(scrollMenu.transform.position.x, 2499, scrollMenu.transform.position.z);
            }
        }

        if (scrollCoinMenu.activeInHierarchy) {
            if (scrollCoinMenu.transform.position.y <= 680) {
                scrollCoinMenu.transform.position = new Vector3(scrollCoinMenu.transform.position.x, 681, scrollCoinMenu.transform.position.z);
            } else if (scrollCoinMenu.transform.position.y >= 681) {
                scrollCoinMenu.transform.position = new Vector3(scrollCoinMenu.transform.position.x, 681, scrollCoinMenu.transform.position.z);
            }
        }

        if (scrollSubscribeUsMenu.activeInHierarchy) {
            if (scrollSubscribeUsMenu.transform.position.y <= 680) {
                scrollSubscribeUsMenu.transform.position = new Vector3(scrollSubscribeUsMenu.transform.position.x, 681, scrollSubscribeUsMenu.transform.position.z);
            } else if (scrollSubscribeUsMenu.transform.position.y >= 790) {
                scrollSubscribeUsMenu.transform.position = new Vector3(scrollSubscribeUsMenu.transform.position.x, 789, scrollSubscribeUsMenu.transform.position.z);
            }
        }
    }
    #endregion

    /// <summary>
    /// While released, it moves active pages by scrollVelocity and reduces its magnitude by 50
    /// units per second toward zero, without overshooting. A release speed of 30 therefore stops
    /// after 0.6 s. The scroll bar is repositioned every frame, drag or not, and hidden once its
    /// countdown goes below zero.
    /// </summary>
    void Update() {
        if (_IsReleased) {
            if (scrollMenu.activeInHierarchy) {
                scrollMenu.transform.position += scrollVelocity;
            }
            if (scrollCoinMenu.activeInHierarchy) {
                scrollCoinMenu.transform.position += scrollVelocity;
            }
            if (scrollSubscribeUsMenu.activeInHierarchy) {
                scrollSubscribeUsMenu.transform.position += scrollVelocity;
            }
            if (scrollVelocity.y > 0) {
                scrollVelocity.y -= 50 * Time.deltaTime;
                if (scrollVelocity.y <= 0) {
                    scrollVelocity.y = 0;
                }
            } else if (scrollVelocity.y < 0) {
                scrollVelocity.y += 50 * Time.deltaTime;
                if (scrollVelocity.y >= 0) {
                    scrollVelocity.y = 0;
                }
            } else {
                scrollVelocity.y = 0;
            }

            checkScrollMenuLimit();
        }
        UpdateScrollBarPosition();
        if (_scrollBarCounter < 0) {
            HideScrollBar();
        } else {
            _scrollBarCounter -= 1 * Time.deltaTime;
        }
    }

    private void HideScrollBar() {
        _scrollBarValue.GetComponent<MeshRenderer>().enabled = false;
        _scrollBarBase.GetComponent<MeshRenderer>().enabled = false;
    }

    private void ShowScrollBar() {
        _scrollBarCounter = _scrollBarTime;
        _scrollBarValue.GetComponent<MeshRenderer>().enabled = true;
        _scrollBarBase.GetComponent<MeshRenderer>().enabled = true;
    }

    /// <summary>
    /// Maps the active page's y offset above 680 to a percentage of a fixed range, then moves the
    /// bar's y down from 338 in proportion. For the main page at 2499: (1819 × 100 / 2322) ≈ 78.3%,
    /// and 78.3 × -760 / 100 + 338 ≈ -257.4. If several pages are active, the last one checked
    /// decides the position. If none is active, the bar keeps its current y.
    /// </summary>
    public void UpdateScrollBarPosition() {
        Vector3 scrollbarvaluepos = _scrollBarValue.transform.position;
        float nval = 0;
        float nmaxscroll = 0;

        if (scrollMenu.activeInHierarchy) {
            nmaxscroll = 2322f;
            nval = (scrollMenu.transform.position.y - 680) * 100 / nmaxscroll;
            scrollbarvaluepos.y = nval * (-760) / 100 + 338;
        }

        if (scrollCoinMenu.activeInHierarchy) {
            nmaxscroll = 1290f;
            nval = (scrollCoinMenu.transform.position.y - 680) * 100 / nmaxscroll;
            scrollbarvaluepos.y = nval * (-1200) / 100 + 338;
        }

        if (scrollSubscribeUsMenu.activeInHierarchy) {
            nmaxscroll = 1290f;
            nval = (scrollSubscribeUsMenu.transform.position.y - 680) * 100 / nmaxscroll;
            scrollbarvaluepos.y = nval * (-1200) / 100 + 338;
        }


        _scrollBarValue.transform.position = scrollbarvaluepos;
    }

    /// <summary>
    /// Sets an upward momentum of 5. Update applies it only while no drag is in progress, and it
    /// decays to zero in 0.1 s.
    /// </summary>
    public void DragDetailScroll() {
        scrollVelocity = new Vector3(0, 5, 0);
    }

    /// <summary>
    /// Refreshes the gold label and asks the ShopMenu singleton to reload both item and coin data.
    /// That singleton must already exist when the shop opens or a purchase completes.
    /// </summary>
    void LoadData() {
        Debug.Log("ReloadData Shop Menu");
        UpdateGold(PlayerInfo.Instance.gold);
        ShopMenu.Instance().ReloadData();
        ShopMenu.Instance().ReloadCoinData();
    }

    /// <summary>
    /// Stores the value and redraws the label with thousands separators and no decimals; 12345.6
    /// shows as "12,346". Commit is needed for the tk2d text mesh to rebuild.
    /// </summary>
    void UpdateGold(float gold) {
        _gold = gold;
        _txtPrice.text = _gold.ToString("#,##0");
        _txtPrice.Commit();
    }

    /// <summary>
    /// On the main item page, Back returns to the title screen; from the coin or subscribe page it
    /// switches back to the main page. Ignored while the menu is disabled.
    /// </summary>
    void onBackButtonClick() {
        if (!_isEnabled) { return; }

        GameController.PlaySound("sfxButton");
        Debug.Log("Back button Click ");

        if (scrollMenu.activeInHierarchy) {
            EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
            GameController.PlaySound("sfxMainMenu");
        } else {
            EventsManager.SwitchScrollMenuMethod(0);
        }
    }

    void onBackButtonDown() {
        _backButtonPressed.GetComponent<MeshRenderer>().enabled = true;
    }

    void onBackButtonUp() {
        _backButtonPressed.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// If all achievements are unlocked, it opens character select. If not, it starts the tutorial
    /// when the intro has not been played, and otherwise resets stats, starts the game and shows a
    /// banner ad. Ignored while the menu is disabled.
    /// </summary>
    void onPlayButtonClick() {
        if (!_isEnabled) { return; }
        if (AchievementManager.Instance.IsAllAchievementUnlock()) {
            GameController.PlaySound("sfxButton");
            EventsManager.ChangeGameState(GameController.GameState.CharacterSelect);
        } else {
            GameController.PlaySound("sfxStartGame");
            MoPubAndroid.hideBanner(false);
            if (PlayerInfo.Instance._introTutorialPlayed == 0) {
                GameController.PlaySound("sfxStartGame");
                EventsManager.ChangeGameState(GameController.GameState.TutorialStart);
                AchievementManager.Instance.AchievementCheck(1, 0);
            } else {
                Debug.Log("Start Game xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
                GameController.Instance.ResetGameStats();
                AchievementManager.Instance.AchievementCheck(1, 0);
                GameController.PlaySound("sfxStartGame");
                EventsManager.ChangeGameState(GameController.GameState.InGame);
                EventsManager.UpdateStartGameMethod();
                MoPubAndroid.createBanner(GameController._bannerAdUnitId, MoPubAdPlacement.BottomCenter);
            }
        }
    }

    void onPlayButtonDown() {
        _playButtonPressed.GetComponent<MeshRenderer>().enabled = true;
    }

    void onPlayButtonUp() {
        _playButtonPressed.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Shows the confirmation panel with the given message. The panel stays up until ClickConfirm
    /// or ClickDarkRegion hides it, and both of those also re-enable the menu.
    /// </summary>
    void ShowConfirmation(string stext) {
        _UIConfirm.SetActive(true);
        _UIConfirmText.text = stext;
        _UIConfirmText.Commit();
    }

    void HideConfirmation() {
        _UIConfirm.SetActive(false);
    }

    public void ClickConfirm() {
        EnableMenu();
        HideConfirmation();
    }

    public void ClickDarkRegion() {
        EnableMenu();
        HideConfirmation();
    }

    void onBillerReady(UnibillState state) {
        Debug.Log("onBillerReady:" + state);
    }

    /// <summary>
    /// Shows the same message whether or not the restore succeeded, because success is not read.
    /// </summary>
    void onTransactionsRestored(bool success) {
        Debug.Log("Transactions restored.");
        ShowConfirmation("TRANSACTIONS RESTORED");
    }

    void onPurchaseRefunded(PurchasableItem item) {
        Debug.Log("Transactions restored.");
        ShowConfirmation("TRANSACTIONS REFUNDED");
    }

    /// <summary>
    /// Each known product ID either passes its coin amount, negated, to UseMoney, or sets a
    /// permanent flag to 1. It then increments the purchase counter and saves. Unknown IDs change
    /// no player data but still get the sound, confirmation, data reload and analytics event, since
    /// those follow the switch.
    /// </summary>
    void onPurchased(PurchasableItem item) {
        Debug.Log("Purchase OK: " + item.Id);
        switch (item.Id) {
            case "com.fentaza.pegacorn.10kcoins":
                PlayerInfo.Instance.UseMoney(-10000);
                PlayerInfo.Instance._buyIapCounter++;
                PlayerInfo.Instance.SaveData();
                Debug.Log("10k COin Purchased");
                break;
            case "com.fentaza.pegacorn.50kcoins":
                PlayerInfo.Instance.UseMoney(-50000);
                PlayerInfo.Instance._buyIapCounter++;
                PlayerInfo.Instance.SaveData();
                Debug.Log("50k COin Purchased");
                break;
            case "com.fentaza.pegacorn.100kcoinsb":
                PlayerInfo.Instance.UseMoney(-100000);
                PlayerInfo.Instance._buyIapCounter++;
                PlayerInfo.Instance.SaveData();
                Debug.Log("100k COin Purchased");
                break;
            case "com.fentaza.pegacorn.2xcoins":
                PlayerInfo.Instance.doubleCoin = 1;
                PlayerInfo.Instance._buyIapCounter++;
                PlayerInfo.Instance.SaveData();
                Debug.Log("Double COin Purchased");
                break;
            case "com.fentaza.pegacorn.2xpowerup":
                PlayerInfo.Instance.doublePowerUp = 1;
                PlayerInfo.Instance._buyIapCounter++;
                PlayerInfo.Instance.SaveData();
                Debug.Log("doublePowerUp  Purchased");
                break;
            case "com.fentaza.pegacorn.pegacornarmor":
                PlayerInfo.Instance._armor = 1;
                PlayerInfo.Instance._buyIapCounter++;
                PlayerInfo.Instance.SaveData();
                Debug.Log("Armor  Purchased");
                break;
            default:
                break;
        }
        string[] p = { "Purchase"};
        GameController.PlaySound("sfxPurchase");
        ShowConfirmation("PURCHASE COMPLETE \t THANK YOU");
        UpdateGold(PlayerInfo.Instance.gold);
        LoadData();
        FlurryAnalyticsAndroid.Instance().LogEvent(item.Id + "", p, true);
    }

    void onCancelled(PurchasableItem item) {
        Debug.Log("Purchase cancelled: " + item.Id);
        ShowConfirmation("PURCHASE CANCELLED");
    }

    void onFailed(PurchasableItem item) {
        Debug.Log("Purchase failed: " + item.Id);
        ShowConfirmation("PURCHASE FAILED");
    }

    /// <summary>
    /// Lets other scripts know whether a drag is in progress; the value is false between
    /// OnDraggingStart and OnDraggingEnd.
    /// </summary>
    public static bool IsReleased { get { return _IsReleased; } }
}
