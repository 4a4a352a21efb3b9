using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	static string State()
	{
		var gc = GameController.Instance;
		int enemies = Engine.SceneObjects.Count(o => o.activeInHierarchy && o.GetComponent<EntityClass>() != null);
		int bosses = Engine.SceneObjects.Count(o => o.activeInHierarchy && o.GetComponent<BossClass>() != null);
		int coins = Engine.SceneObjects.Count(o => o.activeInHierarchy && o.GetComponent<CoinClass>() != null);
		int bullets = Engine.SceneObjects.Count(o => o.activeInHierarchy && o.GetComponent<Bullet>() != null);
		int items = Engine.SceneObjects.Count(o => o.activeInHierarchy && o.GetComponent<ItemClass>() != null);
		int chests = Engine.SceneObjects.Count(o => o.activeInHierarchy && o.GetComponent<FlyingChest>() != null);
		return string.Format("STATE {0} dist={1:F1} stage={2} boss={3} safe={4} enemies={5} bosses={6} coins={7} bullets={8} items={9} chests={10} coinCollected={11} kills={12} hero={13} dead={14} enter={15} part={16} nextBoss={17} nextStage={18} dmStage={19} speed={20}",
			GameController.CurrentGameState, DistanceManager.Distance, GameController.Stage, GameController.BossFight, DistanceManager.SafeRegion,
			enemies, bosses, coins, bullets, items, chests, gc.CoinCollected, GameController.EnemyDestroyed, gc.hero.position, heroClass.IsDead, heroClass.IsEnter, DistanceManager.Instance._stagePart, DistanceManager.Instance._nextBossIn, DistanceManager.Instance._nextStageIn, DistanceManager._stage, GameController.Speed);
	}

	[Fact]
	public void Probe()
	{
		GameSession game = new GameSession();
		var sb = new System.Text.StringBuilder();
		game.Run("wait 20\ntap UITitleScreen.OnCLickStart\npress UITutorial/UICamera/Container/Tutorial\npress UITutorial/UICamera/Container/Tutorial\npress UITutorial/UICamera/Container/Tutorial\npress UITutorial/UICamera/Container/Tutorial");
		heroClass.Instance._godMode = true;
		for (int i = 0; i < 300; i++) {
			game.Run("wait 2");
			Console.WriteLine(State());
			if (i % 25 == 0) Console.WriteLine(Commands.Screen());
		}
		File.WriteAllText("/tmp/run-s/probe.txt", game.Log);
	}

	const string Tut = "press UITutorial/UICamera/Container/Tutorial";
	[Fact]
	public void Probe2()
	{
		GameSession game = new GameSession();
		game.Run("wait 20");
		PlayerInfo.Instance.unicornGoo = 2; PlayerInfo.Instance.dash1 = 1; PlayerInfo.Instance.fairy = 5; PlayerInfo.Instance.fairyLeft = 1; PlayerInfo.Instance.fairyRight = 1;
		PlayerInfo.Instance.SaveData();
		game.Run("tap UITitleScreen.OnCLickStart\n" + Tut + "\n" + Tut + "\n" + Tut + "\n" + Tut);
		Console.WriteLine(State());
		game.Run("wait 3.5");
		Console.WriteLine(State() + " dash1=" + PlayerInfo.Instance.dash1 + " fairies=" + heroClass.HaveFairies + heroClass.LeftFairies + heroClass.RightFairies);
		Console.WriteLine("dashbtn active " + GameObject.Find("HUDDashButton")?.activeInHierarchy);
		game.Run("press UIHUD/UICamera/Anchor (LowerCenter)/HUDDashButton");
		Console.WriteLine(State() + " isDash=" + heroClass.IsDash + " inv=" + heroClass.IsInvincible);
		for (int i = 0; i < 6; i++) { game.Run("wait 0.5"); Console.WriteLine(State() + " isDash=" + heroClass.IsDash + " zoom=" + GameController.Instance.inGameCamera.ZoomFactor); }
		game.Run("wait 3");
		Console.WriteLine("pega active " + GameObject.Find("HUDPegacornButton")?.activeInHierarchy);
		game.Run("press UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton");
		for (int i = 0; i < 16; i++) { game.Run("wait 1"); Console.WriteLine(State() + " pega=" + GameController.IsPegacornMode + "/" + heroClass.PegacornMode + " goo=" + PlayerInfo.Instance.unicornGoo + " inv=" + heroClass.IsInvincible + " radius=" + heroClass.Instance._coinCollider.radius); }
		Console.WriteLine(Commands.Screen());
		game.Run("tap UIHUD.ClickSpread\ntap UIHUD.ClickMagnet\ntap UIHUD.ClickShield\nwait 2\nscreen");
		Console.WriteLine(State() + " spread=" + heroClass.IsFireSpreadPowerUp + " magnet=" + heroClass.IsCoinMagnet + " shield=" + heroClass.IsShield);
		game.Run("wait 20\nscreen");
		Console.WriteLine(State() + " spread=" + heroClass.IsFireSpreadPowerUp + " magnet=" + heroClass.IsCoinMagnet + " shield=" + heroClass.IsShield + " fairy=" + PlayerInfo.Instance.fairy);
		File.WriteAllText("/tmp/run-s/probe2.txt", game.Log);
	}

	static string Positions()
	{
		return string.Join(";", Engine.SceneObjects.Where(o => o.activeInHierarchy && (o.GetComponent<EntityClass>() != null || o.GetComponent<Bullet>() != null || o.GetComponent<CoinClass>() != null || o.GetComponent<EnemyBullet2D>() != null || o.GetComponent<ItemClass>() != null || o.GetComponent<BossClass>() != null|| o.GetComponent<EnemyClass>() != null|| o.GetComponent<ProbClass>() != null)).Select(o => o.name + o.transform.position));
	}
	[Fact]
	public void Probe3()
	{
		GameSession game = new GameSession();
		game.Run("wait 20\ntap UITitleScreen.OnCLickStart\n" + Tut + "\n" + Tut + "\n" + Tut + "\n" + Tut);
		heroClass.Instance._godMode = true;
		game.Run("wait 40");
		Console.WriteLine(State());
		game.Run("press UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDPauseButton");
		string a = Positions();
		game.Run("wait 3");
		string b = Positions();
		Console.WriteLine("SAME " + (a == b));
		Console.WriteLine("A " + a);
		Console.WriteLine("B " + b);
		game.Run("press UIPause/UICamera/Container/ButtonResume\nwait 0.5");
		Console.WriteLine("C " + Positions());
		File.WriteAllText("/tmp/run-s/probe3.txt", game.Log);
	}

	[Fact]
	public void Probe4()
	{
		var sw = System.Diagnostics.Stopwatch.StartNew();
		GameSession game = new GameSession();
		game.Run("wait 20");
		PlayerInfo.Instance.dash1 = 3; PlayerInfo.Instance.bulletDamageLevel = 4;
		PlayerInfo.Instance.SaveData();
		game.Run("tap UITitleScreen.OnCLickStart\n" + Tut + "\n" + Tut + "\n" + Tut + "\n" + Tut);
		heroClass.Instance._godMode = true;
		game.Run("wait 3.5\npress UIHUD/UICamera/Anchor (LowerCenter)/HUDDashButton");
		int t = 0;
		while (!GameController.BossFight && t < 200) { game.Run("wait 1"); t++; }
		Console.WriteLine("BOSS at t=" + t + " " + State() + " ms=" + sw.ElapsedMilliseconds);
		game.Run("wait 1\nscreen\nwait 4\nscreen");
		while (GameController.BossFight && t < 400) { game.Run("wait 1"); t++; }
		Console.WriteLine("BOSS DEAD t=" + t + " " + State() + " ms=" + sw.ElapsedMilliseconds);
		game.Run("screen");
		for (int i = 0; i < 30; i++) { game.Run("wait 1"); Console.WriteLine(State() + " ms=" + sw.ElapsedMilliseconds); }
		File.WriteAllText("/tmp/run-s/probe4.txt", game.Log);
	}

	[Fact]
	public void Probe5()
	{
		var sw = System.Diagnostics.Stopwatch.StartNew();
		GameSession game = new GameSession();
		game.Run("wait 20");
		PlayerInfo.Instance.dash1 = 2; PlayerInfo.Instance.bulletDamageLevel = 2; PlayerInfo.Instance.extraLife = 10; PlayerInfo.Instance.unicornGoo = 3;
		PlayerInfo.Instance.fairy = 5; PlayerInfo.Instance.fairyLeft = 1; PlayerInfo.Instance.fairyRight = 1;
		PlayerInfo.Instance.SaveData();
		game.Run("tap UITitleScreen.OnCLickStart\n" + Tut + "\n" + Tut + "\n" + Tut + "\n" + Tut);
		var rnd = new System.Random(3);
		for (int t = 0; t < 1500; t++) {
			int r = rnd.Next(100);
			if (r < 60) game.Run("drag " + (rnd.Next(41) - 20) + " " + (rnd.Next(41) - 20) + " 3");
			else if (r < 62) game.Run("press UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDPauseButton\nwait 0.5\npress UIPause/UICamera/Container/ButtonResume");
			else if (r < 64) game.Run("press UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton");
			else if (r < 66) game.Run("press UIHUD/UICamera/Anchor (LowerCenter)/HUDDashButton");
			else if (r < 67) game.Run("key Escape\nwait 0.3\nkey Escape\npress UIPause/UICamera/Container/ButtonResume");
			game.Run("wait 0.3\npress UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDFreeLife/ButtonYes\npress UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDContinue/ButtonYes");
			if (t % 50 == 0) Console.WriteLine(State() + " lives=" + PlayerInfo.Instance.extraLife + " fairy=" + PlayerInfo.Instance.fairy + " ms=" + sw.ElapsedMilliseconds);
			if (GameController.CurrentGameState != GameController.GameState.InGame && GameController.CurrentGameState != GameController.GameState.Pause) break;
		}
		Console.WriteLine(State() + " ms=" + sw.ElapsedMilliseconds);
		File.WriteAllText("/tmp/run-s/probe5.txt", game.Log);
	}
}
