// Part of the host, which plays Unity's part: the scene that Unity would load. This file holds the UI
// screens (title, intro, settings, credits, character select, tutorial, HUD, pause, leaderboard,
// achievements, both shops, end of run) with every child, button and row prefab their scripts find.
using UnityEngine;

public static partial class Scene
{
	/// <summary>The UIIntro object (GameController._UIIntro, UISetting/UIAchievementMenu._uiIntro).</summary>
	public static GameObject UIIntroRoot;

	/// <summary>
	/// One root per screen, carrying its script, in the Awake order of the scene. Each screen's
	/// UICamera starts hidden (its script shows it on its own state), except: the title's, shown
	/// at load; the HUD's, whose script toggles the anchors below it; the legacy shop's, whose
	/// script toggles UICamera/Container; and the intro's, shown under a root that starts inactive
	/// until GameController.Start activates it. GameController (added after these) starts last,
	/// so its Intro reaches every screen after their own Start. UIShopMenu comes before ShopMenu
	/// (Unibill is set up in UIShopMenu.OnEnable, before the rows read it in ShopMenu.Start).
	/// </summary>
	static void BuildUI()
	{
		BuildUITitleScreen();
		UIIntroRoot = BuildUIIntro();
		BuildUISetting();
		BuildUICredits();
		BuildUICharacterSelect();
		BuildUITutorial();
		BuildUIHUD();
		BuildUIPause();
		BuildUILeaderBoard();
		BuildUIAchievementMenu();
		BuildUIShopMenu();
		BuildUIShop();
		BuildUIGameOver();
	}

	// ---- screens ----

	static void BuildUITitleScreen()
	{
		GameObject root = SceneKit.Make("UITitleScreen");
		SceneKit.Add<UITitleScreen>(root);
		// Shown at load (the script keeps it for Intro, TitleScreen and QuitGame), so the badge
		// under it has run Start, which fetches its renderer, before any state change reaches it.
		UiText(root, "UICamera/Container/Label", "TITLE SCREEN");
		UiButton(root, "UICamera/Container/buttonStart", root, "OnCLickStart");
		UiButton(root, "UICamera/Container/buttonSetting", root, "OnCLickSetting", "OnCLickSettingDown", "OnCLickSettingUp");
		UiSprite(root, "UICamera/Container/buttonSetting/buttonSettingPressed", false);
		UiButton(root, "UICamera/Container/buttonShop", root, "OnCLickShop", "OnCLickShopDown", "OnCLickShopUp");
		UiSprite(root, "UICamera/Container/buttonShop/buttonShopPressed", false);
		UiButton(root, "UICamera/Container/buttonInfo", root, "OnCLickCredits", "OnCLickCreditsDown", "OnCLickCreditsUp");
		UiSprite(root, "UICamera/Container/buttonInfo/buttonInfoPressed", false);
		UiButton(root, "UICamera/Container/buttonAchievement", root, "OnCLickAchievement", "OnCLickAchievementDown", "OnCLickAchievementUp");
		UiBadge<NewAchievementNotification>(root, "UICamera/Container/buttonAchievement/NewAchievementNotification");
		GameObject exitFrame = SceneKit.Child(root, "UICamera/Container/ExitFrame");
		UiText(exitFrame, "Label", "QUIT GAME?");
		UiButton(exitFrame, "ButtonYes", root, "ClickQuitYes");
		UiButton(exitFrame, "ButtonNo", root, "ClickQuitNo");
		exitFrame.SetActive(false);
	}

	static GameObject BuildUIIntro()
	{
		GameObject root = SceneKit.Make("UIIntro");
		root.SetActive(false);
		SceneKit.Add<UIIntro>(root);
		UiText(root, "UICamera/Container/Label", "INTRO");
		SceneKit.Add<MovieClipBehaviour>(SceneKit.Child(root, "UICamera/Container/backgroundLayout"));
		UiButton(root, "UICamera/Container/startButton/buttonContinue", root, "OnCLickContinue");
		return root;
	}

	static void BuildUISetting()
	{
		GameObject root = SceneKit.Make("UISetting");
		SceneKit.Add<UISetting>(root)._uiIntro = UIIntroRoot;
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "SETTINGS");
		UiButton(root, "UICamera/Container/ButtonMusic", root, "onMusicButtonClick");
		UiText(root, "UICamera/Container/ButtonMusic/Label", "MUSIC ON");
		UiButton(root, "UICamera/Container/ButtonMusicOff", root, "onMusicButtonClick");
		UiText(root, "UICamera/Container/ButtonMusicOff/Label", "MUSIC OFF");
		UiButton(root, "UICamera/Container/ButtonSound", root, "onSoundButtonClick");
		UiText(root, "UICamera/Container/ButtonSound/Label", "SOUND ON");
		UiButton(root, "UICamera/Container/ButtonSoundOff", root, "onSoundButtonClick");
		UiText(root, "UICamera/Container/ButtonSoundOff/Label", "SOUND OFF");
		SceneKit.Child(root, "UICamera/Container/ButtonMusicOff").SetActive(false);
		SceneKit.Child(root, "UICamera/Container/ButtonSoundOff").SetActive(false);
		UiButton(root, "UICamera/Container/ButtonIntro", root, "OnCLickIntro");
		UiButton(root, "UICamera/Container/ButtonTutorial", root, "OnCLickTutorial");
		UiButton(root, "UICamera/Container/ButtonBack", root, "OnCLickBack");
	}

	static void BuildUICredits()
	{
		GameObject root = SceneKit.Make("UICredits");
		SceneKit.Add<UICredits>(root);
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "CREDITS");
		UiButton(root, "UICamera/Container/ButtonBack", root, "OnCLickBack");
		// One button per name in the credits; all but Jojo's are the cheats, off in the code.
		UiButton(root, "UICamera/Container/ButtonJojo", root, "OnClickJojo");
		UiButton(root, "UICamera/Container/ButtonBle", root, "OnClickBle");
		UiButton(root, "UICamera/Container/ButtonInge", root, "OnClickInge");
		UiButton(root, "UICamera/Container/ButtonYunita", root, "OnClickYunita");
		UiButton(root, "UICamera/Container/ButtonRobi", root, "OnClickRobi");
		UiButton(root, "UICamera/Container/ButtonOmar", root, "OnClickOmar");
	}

	static void BuildUICharacterSelect()
	{
		GameObject root = SceneKit.Make("UICharacterSelect");
		SceneKit.Add<UICharacterSelect>(root);
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "CHARACTER SELECT");
		UiButton(root, "UICamera/Container/PegaButton", root, "OnClickPegacorn");
		UiSprite(root, "UICamera/Container/PegaButton/PegaAvatar");
		UiButton(root, "UICamera/Container/DaisyButton", root, "OnClickDaisyCoat");
		UiSprite(root, "UICamera/Container/DaisyButton/DaisyAvatar");
		UiButton(root, "UICamera/Container/ButtonPlay", root, "OnClickPlay");
		UiButton(root, "UICamera/Container/ButtonBack", root, "OnCLickBack");
	}

	static void BuildUITutorial()
	{
		GameObject root = SceneKit.Make("UITutorial");
		UITutorial tutorial = SceneKit.Add<UITutorial>(root);
		// Pages 0-5 (the code reads indexes up to 5).
		tutorial._tutorialTextures = new Texture[6];
		for (int i = 0; i < tutorial._tutorialTextures.Length; i++)
			tutorial._tutorialTextures[i] = new Texture { name = "TutorialPage" + i, width = 640, height = 960 };
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "TUTORIAL");
		// The page is a textured quad; a tap anywhere on it turns the page.
		UiGet<MeshRenderer>(SceneKit.Child(root, "UICamera/Container/Tutorial"));
		UiButton(root, "UICamera/Container/Tutorial", root, "TutorialClick");
	}

	static void BuildUIHUD()
	{
		GameObject root = SceneKit.Make("UIHUD");
		GameObject hud = SceneKit.Child(root, "UICamera/Anchor (UpperCenter)/HUD");
		GameObject lower = SceneKit.Child(root, "UICamera/Anchor (LowerCenter)");

		GameObject hudContinue = SceneKit.Child(hud, "HUDContinue");
		UiSprite(hudContinue);
		UiText(hudContinue, "Label", "CONTINUE?");
		UiButton(hudContinue, "ButtonYes", root, "OnClickContinueYes");
		UiButton(hudContinue, "ButtonNo", root, "OnClickContinueNo");
		hudContinue.SetActive(false);
		GameObject hudFreeLife = SceneKit.Child(hud, "HUDFreeLife");
		UiSprite(hudFreeLife);
		UiText(hudFreeLife, "Label", "FREE LIFE?");
		UiButton(hudFreeLife, "ButtonYes", root, "OnClickContinueYes");
		UiButton(hudFreeLife, "ButtonNo", root, "OnClickContinueNo");
		hudFreeLife.SetActive(false);

		UiSprite(hud, "HUDLife");
		UiText(hud, "HUDLife/txtLife", "0");
		UiSprite(hud, "HUDScore");
		UiText(hud, "HUDScore/txtCoinScore", "0");
		UiSprite(hud, "HUDDistance");
		UiText(hud, "HUDDistance/txtDistance", "0");
		UiSprite(hud, "HUDGoo");
		UiText(hud, "HUDGoo/txtGoo", "0");
		// READY / GO!! is drawn only while UIHUD.ShowStage runs.
		UiText(hud, "HUDStage/txtStage", "", false);
		// The danger sign and the boss health bar: their scripts switch the renderer, so a label
		// on each shows on the screen command exactly when it is drawn. The bar's clip has the
		// "gauge" child that BossHealthBar scales by the boss's health.
		UiText(hud, "HUDDanger/SpriteDanger", "DANGER!", false);
		GameObject bossBar = UiText(hud, "HUDBossHealthBar", "BOSS", false).gameObject;
		SceneKit.Add<MovieClipBehaviour>(bossBar);
		SceneKit.Add<BossHealthBar>(bossBar);
		for (int i = 1; i <= 3; i++) {
			GameObject indicator = SceneKit.Child(hud, "HUDPowerUp/PowerUpIndicator" + i);
			UiSprite(indicator);
			GameObject duration = SceneKit.Child(indicator, "TimeDuration");
			UiSprite(duration);
			// One pass of the duration ring per second-tick (restarted by every update).
			SceneKit.Clips(duration, "PowerUpDuration:30:30:once");
			UiText(indicator, "txtTime", "");
		}
		UiButton(hud, "HUDPauseButton", root, "OnClickPause");
		// The first-run tip under the pause button (UIHUD toggles the object) and, beside it, the
		// new-mission badge (NewMissionNotification toggles its renderer). Were they one object, the
		// badge would stay off for good once the tip is dismissed by the first pause.
		UiSprite(hud, "HUDPauseButton/MissionNotification");
		UiBadge<NewMissionNotification>(hud, "HUDPauseButton/NewMissionNotification");
		// The debug power-up buttons (UIHUD.ClickSpread/ClickMagnet/ClickShield).
		UiButton(hud, "HUDDebug/ButtonSpread", root, "ClickSpread");
		UiButton(hud, "HUDDebug/ButtonMagnet", root, "ClickMagnet");
		UiButton(hud, "HUDDebug/ButtonShield", root, "ClickShield");

		// Pegacorn and dash buttons: UIHUD wires their OnClick in code.
		GameObject pega = SceneKit.Child(lower, "HUDPegacornButton");
		UiSprite(pega);
		SceneKit.Add<MovieClipBehaviour>(pega);
		SceneKit.Add<tk2dUIItem>(pega);
		UiText(pega, "Label", "PEGACORN");
		GameObject dash = SceneKit.Child(lower, "HUDDashButton");
		UiSprite(dash);
		SceneKit.Add<tk2dUIItem>(dash);
		UiText(dash, "Label", "DASH");

		// Last, once every child its Awake looks for is there.
		SceneKit.Add<UIHUD>(root);
	}

	static void BuildUIPause()
	{
		GameObject root = SceneKit.Make("UIPause");
		SceneKit.Add<UIPause>(root);
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "PAUSE");
		UiButton(root, "UICamera/Container/ButtonResume", root, "OnCLickResume");
		UiButton(root, "UICamera/Container/ButtonQuit", root, "OnCLickQuit");
		for (int i = 1; i <= 3; i++) {
			GameObject mission = SceneKit.Child(root, "UICamera/Container/MissionFrame/Mission" + i);
			UiSprite(mission, "AcievementStatus");
			UiText(mission, "TextMission", "");
			UiText(mission, "txtDetail", "");
			UiText(mission, "txtPrize", "");
			UiText(mission, "MissionProgress/txtProgress", "");
			UiSprite(mission, "MissionProgress/Gauge");
		}
	}

	static void BuildUILeaderBoard()
	{
		GameObject root = SceneKit.Make("UILeaderBoard");
		SceneKit.Add<UILeaderBoard>(root);
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "LEADERBOARD");
		UiButton(root, "UICamera/Container/ButtonBack", root, "OnCLickBack");
	}

	static void BuildUIAchievementMenu()
	{
		GameObject root = SceneKit.Make("UIAchievementMenu");
		GameObject camera = SceneKit.Child(root, "UICamera");
		SceneKit.Add<Camera>(camera);
		camera.SetActive(false);
		GameObject background = SceneKit.Child(camera, "Container/background");
		UiText(background, "Label", "ACHIEVEMENTS");
		UiButton(background, "ButtonBack", root, "onBackButtonClick", "onBackButtonDown", "onBackButtonUp");
		UiSprite(background, "ButtonBack/ButtonBackPressed", false);
		// The ending frame: a button once every achievement is unlocked (title), else a hint (info).
		tk2dSprite frameEnding = UiButton(background, "FrameEnding", root, "OnEndingClick").GetComponent<tk2dSprite>();
		tk2dTextMesh txtTitle = UiText(background, "FrameEnding/txtTitle", "WATCH THE ENDING", false);
		tk2dTextMesh txtInfo = UiText(background, "FrameEnding/txtInfo", "UNLOCK ALL ACHIEVEMENTS TO WATCH THE ENDING");
		tk2dTextMesh txtGold = UiText(background, "CoinFrame/txtGold", "0");
		MeshRenderer barBase = UiSprite(camera, "Container/ScrollBar/ScrollBarBase", false).GetComponent<MeshRenderer>();
		MeshRenderer barValue = UiSprite(camera, "Container/ScrollBar/ScrollBarValue", false).GetComponent<MeshRenderer>();
		GameObject scrollMenu = SceneKit.Child(camera, "Container/ScrollMenu");

		UIAchievementMenu menu = SceneKit.Add<UIAchievementMenu>(root);
		menu._uiIntro = UIIntroRoot;
		menu._frameEnding = frameEnding.gameObject;
		menu._txtTitle = txtTitle.gameObject;
		menu._txtInfo = txtInfo.gameObject;
		menu._scrollBarBase = barBase.gameObject;
		menu._scrollBarValue = barValue.gameObject;
		menu._txtGold = txtGold;
		menu.scrollMenu = scrollMenu;

		// Outside the hidden camera, so its Start builds the rows at the first frame (the menu
		// reloads them on every Achievement change).
		AchievementMenuItems items = SceneKit.Add<AchievementMenuItems>(SceneKit.Child(root, "AchievementMenuItems"));
		items._achievementItemPrefab = BuildAchievementItemPrefab();
		items._scrollMenu = scrollMenu;
	}

	/// <summary>One row of the achievement list (an asset AchievementMenuItems clones).</summary>
	static GameObject BuildAchievementItemPrefab()
	{
		GameObject prefab = SceneKit.Prefab("Host/AchievementItemPrefab", SceneKit.Make("AchievementItem"));
		UiSprite(prefab, "Frame");
		AchievementItem item = SceneKit.Add<AchievementItem>(prefab);
		item._txtTitle = UiText(prefab, "txtTitle", "");
		item._txtDetail = UiText(prefab, "txtDetail", "");
		item._txtPrize = UiText(prefab, "txtPrize", "");
		item._txtProgress = UiText(prefab, "txtProgress", "");
		item._gauge = UiSprite(prefab, "Gauge").gameObject;
		item._stats = UiSprite(prefab, "Status");
		return prefab;
	}

	static void BuildUIShopMenu()
	{
		GameObject root = SceneKit.Make("UIShopMenu");
		GameObject camera = SceneKit.Child(root, "UICamera");
		SceneKit.Add<Camera>(camera);
		camera.SetActive(false);
		GameObject container = SceneKit.Child(camera, "Container");
		GameObject background = SceneKit.Child(container, "background");
		UiText(background, "Label", "SHOP");
		UiButton(background, "ButtonBack", root, "onBackButtonClick", "onBackButtonDown", "onBackButtonUp");
		UiSprite(background, "ButtonBack/ButtonBackPressed", false);
		UiButton(background, "ButtonPlay", root, "onPlayButtonClick", "onPlayButtonDown", "onPlayButtonUp");
		UiSprite(background, "ButtonPlay/ButtonPlayPressed", false);
		tk2dTextMesh txtGold = UiText(background, "CoinFrame/txtGold", "0");
		GameObject scrollMenu = SceneKit.Child(container, "ScrollMenu");
		GameObject scrollCoinMenu = SceneKit.Child(container, "ScrollCoinMenu");
		GameObject scrollSubscribeUsMenu = SceneKit.Child(container, "ScrollSubscribeUsMenu");
		MeshRenderer barBase = UiSprite(container, "ScrollBar/ScrollBarBase", false).GetComponent<MeshRenderer>();
		MeshRenderer barValue = UiSprite(container, "ScrollBar/ScrollBarValue", false).GetComponent<MeshRenderer>();
		// The loading cover while a store purchase is pending (its renderer is the switch).
		tk2dTextMesh loading = UiText(container, "LoadingScreen", "PLEASE WAIT", false);
		UiSprite(loading.gameObject, false);
		// The confirm popup (UIShopMenu.Awake hides it): a dark region and a frame with the text.
		GameObject confirm = SceneKit.Child(container, "UIConfirm");
		UiButton(confirm, "DarkRegion", root, "ClickDarkRegion");
		UiSprite(confirm, "frameContinue");
		UiText(confirm, "frameContinue/txtConfirm", "");
		UiButton(confirm, "frameContinue/ButtonOK", root, "ClickConfirm");

		UIShopMenu menu = SceneKit.Add<UIShopMenu>(root);
		menu.scrollMenu = scrollMenu;
		menu.scrollCoinMenu = scrollCoinMenu;
		menu.scrollSubscribeUsMenu = scrollSubscribeUsMenu;
		menu._scrollBarBase = barBase.gameObject;
		menu._scrollBarValue = barValue.gameObject;
		menu._loadingScreen = loading.gameObject;
		menu._txtPrice = txtGold;

		// ShopMenu after UIShopMenu, outside the hidden camera so its Start builds the rows at the
		// first frame.
		ShopMenu shopMenu = SceneKit.Add<ShopMenu>(SceneKit.Child(root, "ShopMenu"));
		shopMenu._shopItemTitlePrefab = BuildShopRowPrefab<shopItemTitle>("Host/ShopItemTitlePrefab", ShopRow.Title);
		shopMenu._shopItemUpgradePrefab = BuildShopRowPrefab<shopItemUpgrade>("Host/ShopItemUpgradePrefab", ShopRow.Upgrade);
		shopMenu._shopItemInAppPurchasePrefab = BuildShopRowPrefab<shopItemInAppPurchase>("Host/ShopItemInAppPurchasePrefab", ShopRow.InAppPurchase);
		shopMenu._scrollMenu = scrollMenu;
		shopMenu._scrollCoinMenu = scrollCoinMenu;
		shopMenu._scrollSubscribeUsMenu = scrollSubscribeUsMenu;
	}

	enum ShopRow
	{
		Title,
		Upgrade,
		InAppPurchase
	}

	/// <summary>
	/// A shop row (an asset ShopMenu clones). Every row has the frame, buy button, borders and item
	/// display shopItemClass touches (a title row with id 26 still tints frame, button and price);
	/// the texts a kind of row never shows are left out or hidden. Frame presses expand the row,
	/// the buy button buys on release.
	/// </summary>
	static GameObject BuildShopRowPrefab<T>(string path, ShopRow kind) where T : shopItemClass
	{
		GameObject prefab = SceneKit.Prefab(path, SceneKit.Make(path.Substring(path.LastIndexOf('/') + 1)));
		bool title = kind == ShopRow.Title;
		GameObject frame = UiSprite(prefab, "Frame").gameObject;
		GameObject frameExpand = UiSprite(prefab, "FrameExpand", false).gameObject;
		SceneKit.Add<MovieClipBehaviour>(SceneKit.Child(prefab, "ItemDisplay"));
		GameObject buyButton = UiSprite(prefab, "ButtonBuy", !title).gameObject;
		GameObject buyPressed = UiSprite(prefab, "ButtonBuy/ButtonBuyPressed", false).gameObject;
		GameObject buyDisabled = UiSprite(prefab, "ButtonBuy/ButtonBuyDisabled", false).gameObject;
		GameObject borderSold = UiSprite(prefab, "BorderSold", false).gameObject;
		GameObject borderEquip = UiSprite(prefab, "BorderEquip", false).gameObject;
		if (!title) {
			UiButton(prefab, "Frame", prefab, "OnCLickExpand");
			UiButton(prefab, "ButtonBuy", prefab, "onClickBuy", "onClickBuyDown", "onClickBuyUp");
		}

		T row = SceneKit.Add<T>(prefab);
		row._frame = frame;
		row._frameExpand = frameExpand;
		row._itemDisplay = SceneKit.Child(prefab, "ItemDisplay");
		row._buyButton = buyButton;
		row._buyButtonPressed = buyPressed;
		row._buyButtonDisabled = buyDisabled;
		row._borderSold = borderSold;
		row._borderEquip = borderEquip;
		row._txtTitle = UiText(prefab, "txtTitle", "");
		row._txtPrice = UiText(prefab, "ButtonBuy/txtPrice", "", !title);
		if (!title)
			row._txtDetail = UiText(prefab, "txtDetail", "");
		if (kind == ShopRow.Upgrade) {
			row._txtSubTitle = UiText(prefab, "txtSubTitle", "");
			// Level slots: six places, each with a lit and an unlit marker.
			row._slotContainer = SceneKit.Child(prefab, "SlotContainer");
			row._slotEnabledList = new GameObject[6];
			row._slotDisabledList = new GameObject[6];
			for (int i = 0; i < 6; i++) {
				row._slotDisabledList[i] = UiSprite(row._slotContainer, "Slot" + (i + 1) + "Off").gameObject;
				row._slotEnabledList[i] = UiSprite(row._slotContainer, "Slot" + (i + 1) + "On").gameObject;
				row._slotDisabledList[i].SetActive(false);
				row._slotEnabledList[i].SetActive(false);
			}
		}
		return prefab;
	}

	/// <summary>
	/// The legacy grid shop: UIShop toggles UICamera/Container on UpgradeMenu (beside UIShopMenu)
	/// and wires its buttons' OnClick in code; ShopData is a manager.
	/// </summary>
	static void BuildUIShop()
	{
		GameObject root = SceneKit.Make("UIShop");
		GameObject container = SceneKit.Child(root, "UICamera/Container");
		container.SetActive(false);
		UiText(container, "Label", "GRID SHOP");
		SceneKit.Child(container, "BagAnchor");
		UiButton(container, "ButtonBack", null, "");
		UiButton(container, "ButtonNext", null, "");
		UiButton(container, "ButtonPrev", null, "");
		// The first page has no previous page.
		SceneKit.Child(container, "ButtonPrev").SetActive(false);
		UiButton(container, "ButtonPlay", null, "");
		UiButton(container, "ItemDetail/BuyButton", null, "");
		UiSprite(container, "ItemDetail/BuyButton/BuyButtonPressed", false);
		UiText(container, "ItemDetail/LabelItemName", "");
		UiText(container, "ItemDetail/LabelUpgradeDescriptions", "");
		UiText(container, "ItemDetail/txtPrice", "");
		UiSprite(container, "CoinFrame");
		UiText(container, "CoinFrame/TextCoin", "0");

		// A grid cell (an asset UIShop clones): a button over a Flash clip with items,
		// soldRibbon, equipRibbon, select and cover.
		GameObject item = SceneKit.Prefab("Host/UIShopItemPrefab", SceneKit.Make("ShopItem"));
		UiSprite(item);
		SceneKit.Add<MovieClipBehaviour>(item);
		SceneKit.Add<tk2dUIItem>(item);

		UIShop shop = SceneKit.Add<UIShop>(root);
		shop.ItemPrefab = item;
	}

	static void BuildUIGameOver()
	{
		GameObject root = SceneKit.Make("UIGameOver");
		SceneKit.Child(root, "UICamera").SetActive(false);
		UiText(root, "UICamera/Container/Label", "GAME OVER");
		UiText(root, "UICamera/Container/txtDistance", "0m");
		UiText(root, "UICamera/Container/txtKill", "0");
		UiText(root, "UICamera/Container/txtCoin", "0");
		UiText(root, "UICamera/Container/txtHighScore", "0m");
		UiButton(root, "UICamera/Container/ButtonRetry", root, "OnClickRetry");
		UiButton(root, "UICamera/Container/ButtonLeaderBoard", root, "OnClickLeaderBoard");
		SceneKit.Add<GameOverScript>(root);
	}

	// ---- helpers ----

	/// <summary>The component of that type on go, added (with Inspector defaults) when missing.</summary>
	static T UiGet<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : SceneKit.Add<T>(go);
	}

	/// <summary>A tk2d sprite and the mesh renderer that draws it (drawn or not).</summary>
	static tk2dSprite UiSprite(GameObject go, bool visible = true)
	{
		UiGet<MeshRenderer>(go).enabled = visible;
		return UiGet<tk2dSprite>(go);
	}

	static tk2dSprite UiSprite(GameObject root, string path, bool visible = true)
	{
		return UiSprite(SceneKit.Child(root, path), visible);
	}

	/// <summary>A tk2d text mesh with its mesh renderer (which the screen command checks).</summary>
	static tk2dTextMesh UiText(GameObject root, string path, string text, bool visible = true)
	{
		GameObject go = SceneKit.Child(root, path);
		UiGet<MeshRenderer>(go).enabled = visible;
		tk2dTextMesh mesh = UiGet<tk2dTextMesh>(go);
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// A "NEW!" badge: its script switches the renderer, so the text shows on the screen command
	/// exactly when the badge is drawn; the animator is fetched by the script, unused.
	/// </summary>
	static void UiBadge<T>(GameObject root, string path) where T : MonoBehaviour
	{
		GameObject badge = UiText(root, path, "NEW!", false).gameObject;
		UiGet<tk2dSpriteAnimator>(badge);
		SceneKit.Add<T>(badge);
	}

	/// <summary>
	/// A button: sprite, renderer and a tk2dUIItem sending its click (and down/up) message to
	/// target, as set in the Inspector. A null target leaves the item to code that wires its events.
	/// </summary>
	static tk2dUIItem UiButton(GameObject root, string path, GameObject target, string click, string down = "", string up = "")
	{
		GameObject go = SceneKit.Child(root, path);
		UiGet<MeshRenderer>(go);
		UiGet<tk2dSprite>(go);
		tk2dUIItem item = UiGet<tk2dUIItem>(go);
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = click;
		item.SendMessageOnDownMethodName = down;
		item.SendMessageOnUpMethodName = up;
		return item;
	}
}
