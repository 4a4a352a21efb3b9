using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop (issue 6): the list shop (UIShopMenu, ShopMenu, shopItemClass) with coins, the grid
/// shop (UIShop, ShopData, ShopItem), in-app purchases on the unpaid billing stand-in, gift rows,
/// ads and analytics, each opened from the title screen of the host's scene.
/// </summary>
public class ShopTests
{
	const string ToShop = "wait 20\ntap UITitleScreen.OnCLickShop\nwait 0.5";
	const string Main = "UIShopMenu/UICamera/Container/ScrollMenu/";
	// Rows of the main list that share a path, in table order (ShopMenu._menuArray).
	const string Upgrade = "press " + Main + "ShopItemUpgradePrefab(Clone)/ButtonBuy #";
	const string Expand = "press " + Main + "ShopItemUpgradePrefab(Clone)/Frame #";
	const string Store = "press " + Main + "ShopItemInAppPurchasePrefab(Clone)/ButtonBuy #";
	const string FirePower = Upgrade + "1", FireRate = Upgrade + "2", PowerUps = Upgrade + "3", HyperMode = Upgrade + "4";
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
}
