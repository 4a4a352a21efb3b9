using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop (issue 6): the list shop (UIShopMenu, ShopMenu, shopItemClass) with coins, the grid
/// shop (UIShop, ShopData, ShopItem), in-app purchases on the unpaid billing stand-in, gift rows,
/// ads and analytics, each opened from the title screen of the host's scene.
/// </summary>
public class ShopTests : GameTests
{
	const string ToShop = "wait 20\ntap UITitleScreen.OnCLickShop\nwait 0.5";
	const string Main = "UIShopMenu/UICamera/Container/ScrollMenu/";
	// Rows of the main list that share a path, in table order (ShopMenu._menuArray).
	const string Upgrade = "press " + Main + "ShopItemUpgradePrefab(Clone)/ButtonBuy #";
	const string Expand = "press " + Main + "ShopItemUpgradePrefab(Clone)/Frame #";
	const string Store = "press " + Main + "ShopItemInAppPurchasePrefab(Clone)/ButtonBuy #";
	const string FirePower = Upgrade + "1", FireRate = Upgrade + "2";
	const string Dash1 = Upgrade + "5", Dash3 = Upgrade + "7", Lives = Upgrade + "8", Goo = Upgrade + "9", Fairies = Upgrade + "10";
	const string CoinsMenu = Store + "1", DoubleCoins = Store + "2", Restore = Store + "5", SubscribeMenu = Store + "6";
	const string CoinPack = "press UIShopMenu/UICamera/Container/ScrollCoinMenu/ShopItemInAppPurchasePrefab(Clone)/ButtonBuy #";
	const string Gift = "press UIShopMenu/UICamera/Container/ScrollSubscribeUsMenu/ShopItemInAppPurchasePrefab(Clone)/ButtonBuy #";

	static PlayerInfo Player
	{
		get { return PlayerInfo.Instance; }
	}

	static string GoldLabel
	{
		get { return UIShopMenu.Instance()._txtPrice.text; }
	}

	static shopItemClass Row(int id)
	{
		foreach (GameObject row in ShopMenu.Instance()._shopItemsList)
			if (row.GetComponent<shopItemClass>().id == id)
				return row.GetComponent<shopItemClass>();
		return null;
	}

	static shopItemClass GiftRow(int index)
	{
		return ((GameObject)ShopMenu.Instance()._subscribeUsItemsList[index]).GetComponent<shopItemClass>();
	}

	/// <summary>The done-line session: buy an upgrade and an item, be refused, then play with the upgrade.</summary>
	[Fact]
	public void ShopSellsAnUpgradeAndAnItemForCoinsAndTheNextRunFiresFaster()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Player._introTutorialPlayed = 1;
		Player.addMoney(3000);
		game.Run(FireRate + "\n" + Dash1);
		Assert.Equal(1, Player.fireRateLevel);
		Assert.Equal(1, Player.dash1);
		Assert.Equal(1500f, Player.gold);
		Assert.Equal("1,500", GoldLabel);
		Assert.Equal("2,000", Row(7)._txtPrice.text);
		game.Run(Lives);
		Assert.Equal(0, Player.extraLife);
		Assert.Equal(1500f, Player.gold);

		string run = game.Run("tap UIShopMenu.onPlayButtonClick\nwait 4");
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.Contains("Spawn Bullet", run);
		float fireRate = (float)typeof(BulletManager).GetField("_fireRate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BulletManager.Instance);
		Assert.Equal(0.20f, fireRate);
	}

	/// <summary>An upgrade row raises its own level by one and takes the level's price.</summary>
	[Fact]
	public void AnUpgradeRowRaisesItsLevelAndTakesThePrice()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Player.addMoney(2600);
		game.Run(FirePower + "\n" + FirePower);
		Assert.Equal(2, Player.bulletDamageLevel);
		Assert.Equal(100f, Player.gold);
		Assert.Equal("100", GoldLabel);
	}

	/// <summary>Lives and goo come five at a time with the count shown; fairies five and both sides.</summary>
	[Fact]
	public void LivesGooAndFairiesComeFiveAtATime()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Player.addMoney(25000);
		game.Run(Lives + "\n" + Goo + "\n" + Fairies);
		Assert.Equal(5, Player.extraLife);
		Assert.Equal(5, Player.unicornGoo);
		Assert.Equal(new[] { 5, 1, 1 }, new[] { Player.fairy, Player.fairyLeft, Player.fairyRight });
		Assert.Equal("you have : 5", Row(14)._txtSubTitle.text);
		Assert.Equal("you have : 5", Row(15)._txtSubTitle.text);
	}

	/// <summary>Every refusal leaves the count and the coins as they were.</summary>
	[Theory]
	[InlineData("coins", FirePower)]
	[InlineData("top level", FireRate)]
	[InlineData("one dash", Dash3)]
	[InlineData("goo cap", Goo)]
	public void TheShopRefusesWhatTheRulesForbid(string rule, string row)
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Player.fireRateLevel = 6;
		Player.dash1 = 1;
		Player.unicornGoo = 99;
		Player.addMoney(rule == "coins" ? 499 : 1000000);
		game.Run(row);
		Assert.Equal(new[] { 0, 6, 1, 99 }, new[] { Player.bulletDamageLevel, Player.fireRateLevel, Player.dash1, Player.unicornGoo });
		Assert.Equal(rule == "coins" ? 499f : 1000000f, Player.gold);
		Assert.Equal("MAX", Row(7)._txtPrice.text);
	}

	[Fact]
	public void RowsExpandOneAtATimeSubMenusOpenAndBackLeavesTheShop()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		float below = Row(8).transform.localPosition.y;
		game.Run(Expand + "1");
		Assert.True(Row(6).isExpand);
		Assert.Equal(below - 60, Row(8).transform.localPosition.y);
		game.Run(Expand + "2");
		Assert.False(Row(6).isExpand);
		Assert.True(Row(7).isExpand);
		Assert.Equal(below - 60, Row(8).transform.localPosition.y);

		game.Run(CoinsMenu);
		Assert.True(UIShopMenu.Instance().scrollCoinMenu.activeInHierarchy);
		Assert.False(UIShopMenu.Instance().scrollMenu.activeInHierarchy);
		game.Run("tap UIShopMenu.onBackButtonClick\n" + SubscribeMenu);
		Assert.True(UIShopMenu.Instance().scrollSubscribeUsMenu.activeInHierarchy);
		game.Run("tap UIShopMenu.onBackButtonClick");
		Assert.True(UIShopMenu.Instance().scrollMenu.activeInHierarchy);
		Assert.Equal(GameController.GameState.UpgradeMenu, GameController.CurrentGameState);
		game.Run("tap UIShopMenu.onBackButtonClick");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
	}

	[Fact]
	public void DraggingScrollsTheListWithinItsLimits()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Transform list = UIShopMenu.Instance().scrollMenu.transform;
		game.Run("drag 0 20 10");
		float dragged = list.position.y;
		Assert.True(dragged > 681 + 190, "dragged to " + dragged);
		game.Run("wait 1");
		Assert.True(list.position.y > dragged, "glides on");
		game.Run("drag 0 -30 200\nwait 1");
		Assert.InRange(list.position.y, 680f, 681f);

		// The three coin packs fit on the screen: the coin list stays where the shop opened it.
		game.Run(CoinsMenu + "\ndrag 0 20 10\nwait 1");
		Assert.Equal(681f, UIShopMenu.Instance().scrollCoinMenu.transform.position.y);
	}

	[Fact]
	public void PlayFromTheShopStartsTheTutorialOnTheFirstRun()
	{
		GameSession game = new GameSession();
		game.Run(ToShop + "\ntap UIShopMenu.onPlayButtonClick");
		Assert.Equal(GameController.GameState.TutorialStart, GameController.CurrentGameState);
	}

	/// <summary>The grid shop beside it: pages, a selection that shows the item, and a purchase for coins.</summary>
	[Fact]
	public void TheGridShopPagesSelectsAndSellsForCoins()
	{
		GameSession game = new GameSession();
		game.Run("wait 20");
		Player.addMoney(600);
		game.Run("tap UITitleScreen.OnCLickShop\nwait 0.5\npress UIShop/UICamera/Container/BagAnchor/Bag_0/3");
		Assert.Contains("UIShop/UICamera/Container/ItemDetail/LabelItemName: BULLET DAMAGE LVL 1", Commands.Screen());
		game.Run("press UIShop/UICamera/Container/ItemDetail/BuyButton");
		Assert.Equal(1, Player.bulletDamageLevel);
		Assert.Equal(100f, Player.gold);
		Assert.True(ShopData.Instance.itemList[3].isBought);

		UIShop shop = Object.FindObjectOfType<UIShop>();
		game.Run("press UIShop/UICamera/Container/ButtonNext\nwait 1\npress UIShop/UICamera/Container/ButtonNext\nwait 1");
		Assert.Equal(2, shop.currentPage);
		Assert.Contains("No button", game.Run("press UIShop/UICamera/Container/ButtonNext"));
		game.Run("press UIShop/UICamera/Container/ButtonPrev\nwait 1\npress UIShop/UICamera/Container/BagAnchor/Bag_1/9");
		Assert.Equal(1, shop.currentPage);
		Assert.Contains("LabelItemName: FIRE RATE LVL 1", Commands.Screen());
		game.Run("press UIShop/UICamera/Container/ItemDetail/BuyButton");
		Assert.Equal(0, Player.fireRateLevel);
	}

	/// <summary>
	/// Every store row asks the billing stand-in, which answers unpaid: the failure popup shows, the
	/// menu waits for it, and nothing is granted; restore copies counts that stay 0.
	/// </summary>
	[Fact]
	public void InAppPurchasesAnswerUnpaidAndChangeNothing()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Player.addMoney(1000);
		string log = game.Run(DoubleCoins);
		Assert.Contains("initiatePurchase com.fentaza.pegacorn.2xcoins $3.99: no billing service, unpaid", log);
		Assert.Contains("UIConfirm/frameContinue/txtConfirm: PURCHASE FAILED", Commands.Screen());
		game.Run(FirePower);
		Assert.Equal(0, Player.bulletDamageLevel);
		game.Run("tap UIShopMenu.ClickConfirm\n" + CoinsMenu + "\n" + CoinPack + "1\ntap UIShopMenu.ClickConfirm\n" + CoinPack + "2\ntap UIShopMenu.ClickConfirm\n" + CoinPack + "3\ntap UIShopMenu.ClickConfirm");
		game.Run("tap UIShopMenu.onBackButtonClick\n" + Restore);
		foreach (string id in new[] { "10kcoins", "50kcoins", "100kcoinsb" })
			Assert.Contains("initiatePurchase com.fentaza.pegacorn." + id + " ", game.Log);
		// The grid shop's 50k and 100k packs ask for the same products.
		string grid = game.Run("press UIShop/UICamera/Container/BagAnchor/Bag_0/1\npress UIShop/UICamera/Container/ItemDetail/BuyButton\npress UIShop/UICamera/Container/BagAnchor/Bag_0/2\npress UIShop/UICamera/Container/ItemDetail/BuyButton");
		Assert.Contains("initiatePurchase com.fentaza.pegacorn.50kcoins ", grid);
		Assert.Contains("initiatePurchase com.fentaza.pegacorn.100kcoinsb ", grid);
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Player.doubleCoin, Player.doublePowerUp, Player._armor, Player._buyIapCounter });
		Assert.Equal(1000f, Player.gold);
		Assert.True(UIShopMenu.Instance()._isEnabled);
	}

	/// <summary>A purchase the test itself reports: what onPurchased grants, saved, thanked and logged.</summary>
	[Theory]
	[InlineData("10kcoins", 10000, 0, 0, 0)]
	[InlineData("2xcoins", 0, 1, 0, 0)]
	[InlineData("2xpowerup", 0, 0, 1, 0)]
	[InlineData("pegacornarmor", 0, 0, 0, 1)]
	public void AReportedPurchaseGrantsItsGoodsOnceAndIsLogged(string product, float coins, int doubleCoin, int doublePowerUp, int armor)
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Unibiller.TestCompletePurchase("com.fentaza.pegacorn." + product);
		Assert.Contains("txtConfirm: PURCHASE COMPLETE", Commands.Screen());
		Assert.Contains("Flurry LogEvent com.fentaza.pegacorn." + product + " [Purchase] timed True", game.Log);

		new GameSession(game.DataDir).Run("wait 1");
		Assert.Equal(coins, Player.gold);
		Assert.Equal(new[] { doubleCoin, doublePowerUp, armor, 1 }, new[] { Player.doubleCoin, Player.doublePowerUp, Player._armor, Player._buyIapCounter });
	}

	/// <summary>An owned store item is refused without a store call, and the menu stays usable.</summary>
	[Fact]
	public void AnOwnedStoreItemIsNotBoughtAgain()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Unibiller.TestCompletePurchase("com.fentaza.pegacorn.2xcoins");
		Assert.DoesNotContain("initiatePurchase", game.Run("tap UIShopMenu.ClickConfirm\n" + DoubleCoins + "\n" + Restore));
		Assert.True(UIShopMenu.Instance()._isEnabled);
		Assert.Equal(1, Player.doubleCoin);
		game.Run("tap UIShopMenu.onBackButtonClick");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
	}

	/// <summary>Restore copies the store's purchase counts into the save (a reinstall gets its items back).</summary>
	[Fact]
	public void RestoreCopiesThePurchaseCountsIntoTheSave()
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Unibiller.TestCompletePurchase("com.fentaza.pegacorn.pegacornarmor");
		Player.ResetData();
		Player.SaveData();
		game.Run("tap UIShopMenu.ClickConfirm\n" + Restore + "\n" + FirePower);
		Assert.Equal(new[] { 0, 0, 1 }, new[] { Player.doubleCoin, Player.doublePowerUp, Player._armor });
		Assert.Equal(1, PlayerPrefs.GetInt("Armor"));
	}

	/// <summary>
	/// A gift row opens its page and, 5 s after its last tap, gives 1000 coins once, its counter
	/// saved with them; two rows tapped one after another both pay. A gift left before its coins
	/// come is claimed again after a restart. The grid shop hears the new gold.
	/// </summary>
	[Fact]
	public void AGiftRowOpensItsPageAndGivesOneThousandCoinsOnce()
	{
		GameSession left = new GameSession();
		left.Run(ToShop + "\n" + SubscribeMenu + "\n" + Gift + "1\nwait 2\ntap UIShopMenu.onBackButtonClick\nwait 5");
		Assert.Equal(0f, Player.gold);
		Assert.Equal(0, PlayerPrefs.GetInt("LikeFacebook"));

		GameSession game = new GameSession(left.DataDir);
		game.Run(ToShop + "\n" + SubscribeMenu);
		Assert.True(ShopData.Instance.itemList[3].isLocked);
		Assert.Contains("OpenURL: http://facebook.com/Fentazagames", game.Run(Gift + "1\nwait 2\n" + Gift + "1\n" + Gift + "2\nwait 4"));
		Assert.Equal(0f, Player.gold);
		game.Run("wait 2");
		Assert.Equal(2000f, Player.gold);
		Assert.Equal("2,000", GoldLabel);
		Assert.Contains("UIShop/UICamera/Container/CoinFrame/TextCoin: 2000", Commands.Screen());
		Assert.False(ShopData.Instance.itemList[3].isLocked);
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("LikeFacebook"), PlayerPrefs.GetInt("FollowTwitter") });
		Assert.Contains("OpenURL", game.Run("wait 4\n" + Gift + "1\n" + Gift + "2\nwait 6"));
		Assert.Equal(2000f, Player.gold);
		// A claimed row is greyed; an unclaimed one is not.
		Assert.Equal(new Color(0.7f, 0.7f, 0.7f), GiftRow(0)._frame.GetComponent<tk2dSprite>().color);
		Assert.Equal(Color.white, GiftRow(2)._frame.GetComponent<tk2dSprite>().color);
	}

	/// <summary>
	/// A run started from the shop: the banner is shown in game and an interstitial is asked for
	/// after the run for a player with no purchase; a payer gets the banner hidden and no interstitial.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void AdsFollowWhetherThePlayerHasPaid(int purchases)
	{
		GameSession game = new GameSession();
		game.Run(ToShop);
		Player._introTutorialPlayed = 1;
		Player._buyIapCounter = purchases;
		Player.SaveData();
		string start = game.Run("tap UIShopMenu.onPlayButtonClick");
		Assert.Contains("MoPub hideBanner " + (purchases > 0 ? "True" : "False"), start);
		Assert.Contains("MoPub createBanner YOUR_BANNER_AD_UNIT_ID BottomCenter", start);
		for (int i = 0; i < 20 && !Commands.Screen().Contains("LIFE?"); i++)
			game.Run("wait 3");
		string end = game.Run("tap UIHUD.OnClickContinueNo");
		Assert.Contains("GAME OVER", Commands.Screen());
		Assert.Equal(purchases == 0, end.Contains("MoPub requestInterstitalAd YOUR_INTERSTITIAL_AD_UNIT_ID"));
		Assert.Equal(purchases == 0, end.Contains("MoPub showInterstitalAd"));
	}
}
