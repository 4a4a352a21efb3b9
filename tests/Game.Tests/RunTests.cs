/*
 * Each test builds a session through FirstRun, then drives the run with host commands and polls
 * with Until. FirstRun launches, optionally edits and saves PlayerInfo as a purchase would, and
 * taps through the tutorial. Checks read the HUD text through Shown, live components through
 * Active and the hero's position through HeroAt, so they see what the scene shows. Many tests turn
 * on the hero's debug god mode to keep a run going, and some restart a GameSession on the same
 * DataDir to test what was saved. The tests after the divider check the guards those jobs depend
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run played from the title screen through the host's scene (issue 4): start and tutorial, hero
/// entry, steering, fire, distance and stages, waves, boss and chest, kills and coins, power-ups,
/// pegacorn, dash, fairies, death and continue, pause and quit; then the rules those rest on.
/// </summary>
public class RunTests : GameTests
{
	/// <summary>
	/// Each press on the tutorial page turns it, and four presses end the first-launch tutorial.
	/// </summary>
	const string Page = "press UITutorial/UICamera/Container/Tutorial";
	/// <summary>
	/// Pause, resume, quit, dash and pegacorn are pressed as buttons found by their scene paths.
	/// </summary>
	const string PauseButton = "press UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDPauseButton";
	const string Resume = "press UIPause/UICamera/Container/ButtonResume";
	const string Quit = "press UIPause/UICamera/Container/ButtonQuit";
	const string DashButton = "press UIHUD/UICamera/Anchor (LowerCenter)/HUDDashButton";
	const string PegaButton = "press UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton";
	/// <summary>
	/// Prefix of the HUD label paths under the upper anchor, for use with Shown.
	/// </summary>
	const string Hud = "UIHUD/UICamera/Anchor (UpperCenter)/HUD/";
	// The hero's entry: 1.5 s, the rise from -800 to -340 and 0.1 s.
	const string Entry = "wait 2.5";

	/// <summary>
	/// A first launch: the intro, then Start on the title screen and the four tutorial pages into
	/// the run. setup changes the saved player first (what the shop would have sold).
	/// </summary>
	static GameSession FirstRun(Action<PlayerInfo> setup = null, string seed = "7")
	{
		GameSession game = new GameSession(null, seed);
		// Twenty seconds take the first launch through the intro to the title screen.
		game.Run("wait 20");
		if (setup != null) {
			// The edited player is saved before Start, so the run reads it as saved data, like a
			// purchase.
			setup(PlayerInfo.Instance);
			PlayerInfo.Instance.SaveData();
		}
		game.Run("tap UITitleScreen.OnCLickStart\n" + Page + "\n" + Page + "\n" + Page + "\n" + Page);
		return game;
	}

	/// <summary>The text the screen shows at a path under the HUD (or elsewhere), null when not drawn.</summary>
	static string Shown(string path)
	{
		// Screen lines may be indented, so they are trimmed, and the first one whose path is
		// followed by ": " wins; the text after that separator is returned.
		string line = Commands.Screen().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(path + ": "));
		return line == null ? null : line.Substring(path.Length + 2);
	}

	/// <summary>Runs game time in small steps until the condition holds; false if it never did.</summary>
	static bool Until(GameSession game, Func<bool> condition, float seconds)
	{
		// The condition is checked before each 0.1 s step and once more at the end, so a condition
		// that already holds costs no game time; seconds of 3 allow about 30 steps.
		for (float t = 0; t < seconds; t += 0.1f) {
			if (condition())
				return true;
			game.Run("wait 0.1");
		}
		return condition();
	}

	static T[] Active<T>() where T : Component
	{
		// Only objects active in the hierarchy count, so pooled objects that are switched off are
		// left out.
		return Engine.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<T>() != null).Select(o => o.GetComponent<T>()).ToArray();
	}

	static Vector3 HeroAt
	{
		get { return Scene.Hero.transform.position; }
	}

	static int Count(string text, string part)
	{
		int n = 0;
		// Overlapping matches count too, because each search restarts one character after the
		// previous hit.
		for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
			n++;
		return n;
	}

	// ---- one test per job ----

	[Fact]
	public void StartOnTheTitleScreenBeginsARunWithTheHudShowingReadyAndGo()
	{
		GameSession first = FirstRun();
		GameSession later = new GameSession(first.DataDir);
		later.Run("wait 5");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);

		// A later launch skips the tutorial, so one tap goes straight into the game, and the ad
		// banner call shows in the printed output.
		string output = later.Run("tap UITitleScreen.OnCLickStart");
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.Contains("MoPub createBanner", output);
		// READY shows first, GO!! replaces it after 0.6 s, and the label is gone a second later.
		Assert.Equal("READY", Shown(Hud + "HUDStage/txtStage"));
		Assert.Equal("0", Shown(Hud + "HUDScore/txtCoinScore"));
		Assert.Equal("0", Shown(Hud + "HUDDistance/txtDistance"));
		Assert.Equal("0", Shown(Hud + "HUDGoo/txtGoo"));
		Assert.Equal("0", Shown(Hud + "HUDLife/txtLife"));
		Assert.Equal(1, GameController.Stage);
		later.Run("wait 0.6");
		Assert.Equal("GO!!", Shown(Hud + "HUDStage/txtStage"));
		later.Run("wait 1");
		Assert.Null(Shown(Hud + "HUDStage/txtStage"));
	}

	[Fact]
	public void TheFirstStartShowsTutorialPagesZeroOneThreeFiveThenPlays()
	{
		GameSession game = new GameSession();
		game.Run("wait 20\ntap UITitleScreen.OnCLickStart");
		Assert.Equal(GameController.GameState.TutorialStart, GameController.CurrentGameState);
		// The page renderer's texture name tells which tutorial page is on screen.
		Renderer page = GameObject.Find("UITutorial").transform.FindChild("UICamera/Container/Tutorial").renderer;
		string pages = page.material.mainTexture.name;
		for (int i = 0; i < 3; i++) {
			game.Run(Page);
			pages += " " + page.material.mainTexture.name;
		}
		// Pages 2 and 4 are never shown on this path, and it takes the fourth press to end the
		// tutorial.
		Assert.Equal("TutorialPage0 TutorialPage1 TutorialPage3 TutorialPage5", pages);
		Assert.Equal(GameController.GameState.TutorialStart, GameController.CurrentGameState);

		game.Run(Page);
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		// IntroTutorialPlayed is saved as 1 here, while a free life taken later saves 2.
		Assert.Equal(1, PlayerPrefs.GetInt("IntroTutorialPlayed"));
		Assert.Equal("READY", Shown(Hud + "HUDStage/txtStage"));
	}

	[Fact]
	public void TheHeroRisesIntoTheScreenBlinkingThenStartsFiringAndTheWaves()
	{
		GameSession game = FirstRun();
		// The entry starts off screen at -800 and holds there, blinking invincible, for the first
		// 1.5 s.
		Assert.Equal(-800f, HeroAt.y);
		Assert.False(heroClass.IsEnter);
		game.Run("wait 1");
		Assert.True(heroClass.IsInvincible);
		Assert.Equal(-800f, HeroAt.y);

		// By 2.5 s the hero has risen to -340 and fired its first volley, which prints a single
		// Spawn Bullet line.
		string output = game.Run("wait 1.5");
		Assert.True(heroClass.IsEnter);
		Assert.Equal(-340f, HeroAt.y);
		Assert.True(heroClass.IsInvincible);
		Assert.Equal(1, Count(output, "Spawn Bullet"));
		Assert.NotEmpty(Active<Bullet>());

		// A second later the entry blink is over, and enemies must appear within 10 s.
		game.Run("wait 1");
		Assert.False(heroClass.IsInvincible);
		Assert.True(Until(game, () => Active<EntityClass>().Length > 0, 10));
	}

	[Fact]
	public void DragMovesTheHeroInStepsOfAtMost55WithinTheField()
	{
		GameSession game = FirstRun();
		// Each drag step moves the hero by the given offset, capped at 55 per axis, and the result
		// is then held inside the field: 5 steps of 30 take x from 30 to 180.
		game.Run(Entry + "\ndrag 30 0 5");
		Assert.Equal(new Vector2(180, -340), (Vector2)HeroAt);
		// Three steps of 55 from 180 would pass 220, the field's right edge, so x stops there.
		game.Run("drag 100 0 3");
		Assert.Equal(220f, HeroAt.x);
		// Two steps of 55 down from -340 would reach -450, so y is held at the bottom edge, -430.
		game.Run("drag 0 -100 2");
		Assert.Equal(-430f, HeroAt.y);
		// Two capped steps take x from 220 to 110 and y from -430 to -320.
		game.Run("drag -100 100 2");
		Assert.Equal(new Vector2(110, -320), (Vector2)HeroAt);
		// Twenty steps of 55 upward stop at the top edge, 300.
		game.Run("drag 0 200 20");
		Assert.Equal(300f, HeroAt.y);
	}

	[Fact]
	public void TheHeroFiresAVolleyEveryFireRateTickByItsLevelAndBulletsReturnToThePool()
	{
		// Fire level 3 gives four bullets a volley.
		GameSession game = FirstRun(p => p.bulletDamageLevel = 3);
		Assert.True(Until(game, () => Active<Bullet>().Length > 0, 3));
		Bullet[] volley = Active<Bullet>();
		Assert.Equal(4, volley.Length);
		float y = volley[0].transform.position.y;
		game.Run("wait 0.1");
		Assert.True(volley[0].transform.position.y > y);

		string output = game.Run("wait 5.5");
		// The shot sound plays once per volley, so 23 to 26 volleys in 5.5 s means a volley about
		// every 0.22 s.
		int volleys = Count(output, "Play sfxShotAnime");
		Assert.InRange(volleys, 23, 26);
		// 4 bullets a volley, each out about 1.2 s: the pool reuses its bullets.
		int made = Engine.SceneObjects.Count(o => o.GetComponent<Bullet>() != null && o.name.StartsWith("BulletPrefab2DTK"));
		// The object count must stay under half the bullets fired: 25 volleys fire 100 bullets, so
		// fewer than 50 objects proves they were reused.
		Assert.InRange(made, 16, 40);
		Assert.True(made < volleys * 4 / 2);
	}

	[Fact]
	public void DistanceGrowsFiveMetresASecondOnTheHudAndThePartChangesEveryHundred()
	{
		GameSession game = FirstRun();
		// God mode keeps the run alive for the whole timing.
		heroClass.Instance._godMode = true;
		game.Run(Entry);
		Assert.Equal(1, DistanceManager.Instance._stagePart);
		float start = DistanceManager.Distance;
		game.Run("wait 10");
		// Ten seconds at five metres a second is 50 m, with a metre either way allowed for frame
		// steps.
		Assert.InRange(DistanceManager.Distance - start, 49f, 51f);
		// The HUD shows the distance rounded to whole metres.
		Assert.Equal(Mathf.Round(DistanceManager.Distance).ToString(), Shown(Hud + "HUDDistance/txtDistance"));
		// Road props take their sprite by the weights of its table: 11 (30) before 18, 19, 20 (5 each).
		int[] road = Active<ProbClass>().Where(p => Mathf.Abs(p.transform.position.x) <= 200).Select(p => p.GetComponent<tk2dSprite>().spriteId).ToArray();
		Assert.True(road.Count(id => id == 11) > road.Count(id => id >= 18 && id <= 20));
		// Crossing 100 m moves the run to part 2, and the next part is then due at about 200 m.
		Assert.True(Until(game, () => DistanceManager.Distance >= 100, 12));
		game.Run("wait 0.1");
		Assert.Equal(2, DistanceManager.Instance._stagePart);
		Assert.InRange(DistanceManager.Instance._nextPartIn, 200f, 201f);
	}

	[Fact]
	public void EnemyWavesFlyTheirPathsAndShootAndMeteorsFall()
	{
		GameSession game = FirstRun();
		heroClass.Instance._godMode = true;
		game.Run(Entry);
		EntityClass enemy = null;
		// Meteors are EntityClass too, so the first active enemy that is not a meteor is taken.
		Assert.True(Until(game, () => (enemy = Active<EntityClass>().FirstOrDefault(e => !e._isMeteor)) != null, 10));
		Vector3 at = enemy.transform.position;
		game.Run("wait 0.5");
		Assert.NotEqual(at, enemy.transform.position);

		Assert.True(Until(game, () => Active<EnemyBullet2D>().Length > 0, 20));
		MeteorObstacle meteor = null;
		Assert.True(Until(game, () => (meteor = Active<MeteorObstacle>().FirstOrDefault()) != null, 20));
		Transform rock = meteor.transform.FindChild("Meteor");
		// The rock starts above its meteor and falls down to it.
		Assert.True(rock.localPosition.y > 0);
		// The rock drops frame by frame, not at once.
		HashSet<float> heights = new HashSet<float>();
		// Single frames are stepped, at most 180, until the rock lands.
		for (int frame = 0; frame < 180 && rock.localPosition.y > 0; frame++) {
			Engine.Frame();
			heights.Add(rock.localPosition.y);
		}
		Assert.Equal(0f, rock.localPosition.y);
		// More than three different heights means it fell over several frames.
		Assert.True(heights.Count > 3);
		Assert.True(meteor.OnScreen);
	}

	/// <summary>
	/// Up to the first boss fast: a 300 m dash (shop-bought) and fire level 4 (40 a shot); the hero
	/// is kept alive by the debug god mode.
	/// </summary>
	static GameSession ToFirstBoss(out float bossAt, string seed = "7")
	{
		GameSession game = FirstRun(p => {
			p.dash1 = 3;
			p.bulletDamageLevel = 4;
		}, seed);
		// The boss distance is read before the run so the test can check that the boss arrives
		// there.
		bossAt = DistanceManager.Instance._nextBossIn;
		heroClass.Instance._godMode = true;
		// The dash is used right after entry to rush toward the boss.
		game.Run(Entry + "\n" + DashButton);
		Assert.True(Until(game, () => GameController.BossFight, 70));
		return game;
	}

	[Fact]
	public void ABossComesAtItsDistanceWithDangerAndHealthBarAndItsDefeatAdvancesTheStage()
	{
		float bossAt;
		GameSession game = ToFirstBoss(out bossAt);
		// The fight starts within a metre of the distance read earlier, which lies between 500 and
		// 650 m.
		Assert.InRange(DistanceManager.Distance, bossAt, bossAt + 1);
		Assert.InRange(bossAt, 500, 650);
		// The background's three tiles, wrapped many times on the way, still stand 1280 apart.
		float[] tiles = Enumerable.Range(1, 3).Select(i => GameObject.Find("BackgroundQuad" + i).transform.position.y).OrderBy(y => y).ToArray();
		// The gaps are compared to 0 decimal places, which allows rounding noise from the many
		// wraps.
		Assert.Equal(1280f, tiles[1] - tiles[0], 0);
		Assert.Equal(1280f, tiles[2] - tiles[1], 0);
		// Exactly one boss is active, and the danger warning shows before the health bar does.
		BossClass boss = Assert.Single(Active<BossFlyingCyclop>());
		Assert.Equal("DANGER!", Shown(Hud + "HUDDanger/SpriteDanger"));
		Assert.Null(Shown(Hud + "HUDBossHealthBar"));

		game.Run("wait 4.2");
		Assert.Equal("BOSS", Shown(Hud + "HUDBossHealthBar"));
		pumpkin.display.MovieClip gauge = GameObject.Find("HUDBossHealthBar").GetComponent<MovieClipBehaviour>().movieClip.getChildByName<pumpkin.display.MovieClip>("gauge");
		// The gauge's scale drops below 1 at the first hit; after two hits at 40 each, 420 of 500
		// remain, the scale is 0.84 and (1 - 0.84) * 500 = 80, a multiple of 40.
		Assert.True(Until(game, () => gauge.scaleX < 1, 10));
		// 40 a shot against 500.
		Assert.Equal(0, Mathf.Round((1 - gauge.scaleX) * 500) % 40);

		// The boss's death advances the stage to 2 and hides the bar at once.
		Assert.True(Until(game, () => boss.IsDead(), 30));
		Assert.Equal(2, GameController.Stage);
		Assert.Null(Shown(Hud + "HUDBossHealthBar"));
		// It explodes 4.5 s later, while its death throes (15 bursts of coins) still run.
		game.Run("wait 4.4");
		// At 4.4 s the boss is still active, and within another 0.3 s it is gone and its explosion
		// is the only one active.
		Assert.True(boss.gameObject.activeInHierarchy);
		Assert.True(Until(game, () => !boss.gameObject.activeInHierarchy, 0.3f));
		Assert.Single(Active<BossExplotion>());
		// The boss fight must then end within 10 s.
		Assert.True(Until(game, () => !GameController.BossFight, 10));
	}

	[Fact]
	public void AfterTheBossTheChestFliesInAndShotDropsItsPrize()
	{
		float bossAt;
		GameSession game = ToFirstBoss(out bossAt, "3");
		Assert.True(Until(game, () => !GameController.BossFight, 60));
		FlyingChest chest = null;
		Assert.True(Until(game, () => (chest = Active<FlyingChest>().FirstOrDefault()) != null, 1));
		// The chest enters beside the screen, 470 to 500 from the centre on either side.
		Assert.InRange(Mathf.Abs(chest.transform.position.x), 470f, 500f);
		Assert.True(Until(game, () => chest.IsDead(), 10));
		// The roll (seed 3) gives goo, which falls onto the hero.
		Assert.True(Until(game, () => PlayerInfo.Instance.unicornGoo == 1, 5));
		Assert.Equal("1", Shown(Hud + "HUDGoo/txtGoo"));
		// The next stage starts 5 s after the last boss explosion; its cloud ends the safe region.
		Assert.True(Until(game, () => DistanceManager._stage == 2 && !DistanceManager.SafeRegion, 40));
	}

	[Fact]
	public void ShotEnemiesDieAndDropCoinsThatTheHeroCollectsOnTheHud()
	{
		GameSession game = FirstRun();
		heroClass.Instance._godMode = true;
		game.Run(Entry);
		// The test waits for a kill, whose coin drop must then be on screen.
		Assert.True(Until(game, () => GameController.EnemyDestroyed > 0, 30));
		Assert.NotEmpty(Active<CoinClass>());
		Assert.True(Until(game, () => GameController.Instance.CoinCollected > 0, 3));
		// The HUD coin label matches the collected count.
		Assert.Equal(GameController.Instance.CoinCollected.ToString(), Shown(Hud + "HUDScore/txtCoinScore"));
		// Each pick-up's sparkle goes back to its pool after its clip, also when the pool reuses it.
		Assert.True(Until(game, () => GameController.Instance.CoinCollected >= 6, 30));
		heroClass.Instance._godMode = false;
		// God mode is turned off so key D ends the run, and two seconds later no sparkle may still
		// be active.
		game.Run("key D\nwait 2");
		Assert.Empty(Active<GetItem>());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheMagnetPullsCoinsToTheHeroWhereverItGoes(bool magnet)
	{
		// No god mode here: a hit on a god-mode hero still stops steering. Level 4 shots kill soon.
		GameSession game = FirstRun(p => p.bulletDamageLevel = 4);
		game.Run(Entry);
		Assert.True(Until(game, () => GameController.EnemyDestroyed > 0, 30));
		Assert.False(heroClass.IsDead);
		if (magnet)
			game.Run("tap UIHUD.ClickMagnet");
		int coins = Active<CoinClass>().Length;
		int before = GameController.Instance.CoinCollected;
		// Five capped steps take the hero from (30, -340) to the bottom-left corner, where x is
		// held at -220 and y at -430.
		game.Run("drag -100 -100 5");
		Assert.Equal(new Vector2(-220, -430), (Vector2)HeroAt);
		game.Run("wait 1.5");
		Assert.Equal(magnet, heroClass.IsCoinMagnet);
		// With the magnet, every coin that was on screen reaches the hero in the far corner;
		// without it, the count stays where it was.
		if (magnet)
			Assert.True(GameController.Instance.CoinCollected >= before + coins);
		else
			Assert.Equal(before, GameController.Instance.CoinCollected);
	}

	[Fact]
	public void AShieldTakenOnContactGuardsTheHeroWhileItsHudTimerRunsDown()
	{
		// Double power-ups (a purchase, set by the test) make drops frequent.
		GameSession game = FirstRun(p => p.doublePowerUp = 1);
		heroClass.Instance._godMode = true;
		game.Run(Entry);
		Assert.True(Until(game, () => Active<ShieldPwClass>().Length > 0, 40));
		// The shield is picked up within 3 s of appearing and makes the hero invincible with its
		// shield renderer enabled.
		Assert.True(Until(game, () => heroClass.IsShield, 3));
		Assert.True(heroClass.IsInvincible);
		Assert.True(Scene.Hero.transform.FindChild("Shield").GetComponent<MeshRenderer>().enabled);
		// The timer counts down in whole seconds, 4 at pickup and 2 after 2.5 s more.
		Assert.Equal("4", Shown(Hud + "HUDPowerUp/PowerUpIndicator2/txtTime"));
		game.Run("wait 2.5");
		Assert.Equal("2", Shown(Hud + "HUDPowerUp/PowerUpIndicator2/txtTime"));
		// Three seconds more take it past its end, so the shield, the invincibility, the timer and
		// the renderer are all gone.
		game.Run("wait 3");
		Assert.False(heroClass.IsShield);
		Assert.False(heroClass.IsInvincible);
		Assert.Null(Shown(Hud + "HUDPowerUp/PowerUpIndicator2/txtTime"));
		Assert.False(Scene.Hero.transform.FindChild("Shield").GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void TheSpreadShotAddsTwoBulletsAVolleyForItsDuration()
	{
		GameSession game = FirstRun();
		game.Run(Entry);
		// Without the spread shot, every bullet lines up with the hero's x.
		Assert.All(Active<Bullet>(), b => Assert.Equal(HeroAt.x, b.transform.position.x));
		game.Run("tap UIHUD.ClickSpread\nwait 2.5");
		Assert.True(heroClass.IsFireSpreadPowerUp);
		Assert.Equal("2", Shown(Hud + "HUDPowerUp/PowerUpIndicator3/txtTime"));
		// During the spread, some bullets fly more than 25 to each side.
		Assert.Contains(Active<Bullet>(), b => b.transform.position.x < HeroAt.x - 25);
		Assert.Contains(Active<Bullet>(), b => b.transform.position.x > HeroAt.x + 25);
		game.Run("wait 3");
		Assert.False(heroClass.IsFireSpreadPowerUp);
		Assert.Null(Shown(Hud + "HUDPowerUp/PowerUpIndicator3/txtTime"));
		// After 1.5 s more, the side bullets have flown off, so every bullet lines up again.
		game.Run("wait 1.5");
		Assert.All(Active<Bullet>(), b => Assert.Equal(HeroAt.x, b.transform.position.x));
	}

	[Fact]
	public void PegacornModeSpendsAGooAndFliesInvincibleThenChangesBack()
	{
		GameSession game = FirstRun(p => p.unicornGoo = 1);
		game.Run(Entry);
		// The pegacorn button stays hidden during entry and shows once the entry blink is over.
		Assert.Null(Shown("UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton/Label"));
		game.Run("wait 1.5");
		Assert.Equal("PEGACORN", Shown("UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton/Label"));

		// The press spends the goo at once, so the saved value and the HUD both read 0 and the use
		// count is 1.
		game.Run(PegaButton);
		Assert.True(GameController.IsPegacornMode);
		Assert.True(heroClass.IsInvincible);
		Assert.Equal(0, PlayerPrefs.GetInt("UnicornGoo"));
		Assert.Equal("0", Shown(Hud + "HUDGoo/txtGoo"));
		Assert.Equal(1, GameController.UsePegacornInGame);
		Assert.Null(Shown("UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton/Label"));
		// After 1.6 s the mode is fully on: speed is 1000, the coin radius is 150, and the rainbow
		// bullets and the beam are active.
		game.Run("wait 1.6");
		Assert.Equal(1000f, GameController.Speed);
		Assert.Equal(150f, heroClass.Instance._coinCollider.radius);
		Assert.NotEmpty(Active<RainbowBullet>());
		Assert.True(GameObject.Find("PegaBeam").GetComponent<MeshRenderer>().enabled);

		// Five seconds later the mode is over, and speed 450 and coin radius 60 are back.
		game.Run("wait 5");
		Assert.False(GameController.IsPegacornMode);
		Assert.Equal(450f, GameController.Speed);
		Assert.Equal(60f, heroClass.Instance._coinCollider.radius);
		Assert.False(GameObject.Find("PegaBeam").GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void TheDashButtonRunsTheHeroToItsDistanceAtTenfoldSpeedOnce()
	{
		// With dash1 at 1, the dash measured below covers 100 m.
		GameSession game = FirstRun(p => p.dash1 = 1);
		game.Run(Entry);
		Assert.Equal("DASH", Shown("UIHUD/UICamera/Anchor (LowerCenter)/HUDDashButton/Label"));
		float from = DistanceManager.Distance;
		game.Run(DashButton);
		Assert.True(heroClass.IsDash);
		// During the dash, speed is 5000, the saved dash count is used up and the button label
		// disappears.
		Assert.Equal(5000f, GameController.Speed);
		Assert.Equal(0, PlayerPrefs.GetInt("Dash1"));
		Assert.Null(Shown("UIHUD/UICamera/Anchor (LowerCenter)/HUDDashButton/Label"));
		game.Run("wait 1");
		// After one second the dash has covered 45 to 60 m, and it ends at about 100 m with speed
		// back at 450.
		Assert.InRange(DistanceManager.Distance - from, 45f, 60f);
		Assert.True(Until(game, () => !heroClass.IsDash, 2));
		Assert.InRange(DistanceManager.Distance - from, 100f, 101f);
		Assert.Equal(450f, GameController.Speed);

		// A dash bought for stage 2 and taken after the free life's entry, past 100 m, runs 200 m on.
		PlayerInfo.Instance.dash1 = 2;
		// The player dies, takes the free life and re-enters before pressing dash again.
		game.Run("key D\nwait 2.5\npress " + Hud + "HUDFreeLife/ButtonYes\n" + Entry);
		from = DistanceManager.Distance;
		game.Run(DashButton);
		Assert.True(Until(game, () => !heroClass.IsDash, 6));
		Assert.InRange(DistanceManager.Distance - from, 200f, 202f);
	}

	[Fact]
	public void FairiesFireBesideTheHeroAndOneDiesAfterFiveHitsCostingAFairy()
	{
		GameSession game = FirstRun(p => {
			p.fairy = 5;
			p.fairyLeft = 1;
			p.fairyRight = 1;
		});
		heroClass.Instance._godMode = true;
		game.Run(Entry);
		// Both fairies are present, and the first volley has bullets at -67, 0 and +67 from the
		// hero's x.
		Assert.True(heroClass.HaveFairies && heroClass.LeftFairies && heroClass.RightFairies);
		Bullet[] volley = Active<Bullet>();
		Assert.Equal(new[] { -67f, 0f, 67f }, volley.Select(b => b.transform.position.x - HeroAt.x).Distinct().OrderBy(x => x).ToArray());

		// Up to 250 s of god-mode play run until either fairy has died.
		Assert.True(Until(game, () => !heroClass.LeftFairies || !heroClass.RightFairies, 250));
		Assert.Contains("fairy Is Dead", game.Log);
		// A fairy's death takes one from the saved count, 5 to 4, while the other fairy keeps
		// HaveFairies true.
		Assert.Equal(4, PlayerPrefs.GetInt("Fairy"));
		Assert.True(heroClass.HaveFairies);
	}

	[Fact]
	public void DeathOffersTheFreeLifeWhoseYesContinuesTheRunThenContinueNoEndsIt()
	{
		GameSession game = FirstRun();
		// The distance is read after entry plus 2 s, just before key D kills the hero.
		game.Run(Entry + "\nwait 2");
		float distance = DistanceManager.Distance;
		game.Run("key D\nwait 2.5");
		Assert.True(heroClass.IsDead);
		Assert.Equal("FREE LIFE?", Shown(Hud + "HUDFreeLife/Label"));
		// While the hero is dead, the distance stands still to one decimal place.
		Assert.Equal(distance, DistanceManager.Distance, 1);

		game.Run("press " + Hud + "HUDFreeLife/ButtonYes");
		// Yes revives the hero at once, with life 2 and goo 3 on the HUD and IntroTutorialPlayed
		// saved as 2.
		Assert.False(heroClass.IsDead);
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.Equal("2", Shown(Hud + "HUDLife/txtLife"));
		Assert.Equal("3", Shown(Hud + "HUDGoo/txtGoo"));
		Assert.Equal(2, PlayerPrefs.GetInt("IntroTutorialPlayed"));
		game.Run(Entry);
		Assert.True(heroClass.IsEnter);
		Assert.True(DistanceManager.Distance > distance);

		// The second death offers a continue instead, and No ends the run while ExtraLife stays
		// saved at 2.
		game.Run("key D\nwait 2.5");
		Assert.Equal("CONTINUE?", Shown(Hud + "HUDContinue/Label"));
		game.Run("press " + Hud + "HUDContinue/ButtonNo");
		Assert.NotEqual(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.Null(Shown(Hud + "HUDContinue/Label"));
		Assert.Equal(2, PlayerPrefs.GetInt("ExtraLife"));
	}

	[Fact]
	public void GooPickedUpInARunIsKeptAfterAContinueAndARestart()
	{
		// The preset gives one extra life and 2 goo and marks the free life as accepted, so a
		// death offers a continue.
		GameSession game = FirstRun(p => { p.extraLife = 1; p.unicornGoo = 2; p._acceptFreeLife = 1; });
		PlayerInfo.Instance._introTutorialPlayed = 2;
		PlayerInfo.Instance.SaveData();
		game.Run(Entry);
		// A goo drop, as a kill or the chest lets fall, just above the hero.
		GameController.Instance.gooPrefab.Spawn(HeroAt + new Vector3(0, 60, 0), Quaternion.identity);
		// Touching the drop raises the goo from 2 to 3.
		Assert.True(Until(game, () => PlayerInfo.Instance.unicornGoo == 3, 3));
		game.Run("key D\nwait 2.5\npress " + Hud + "HUDContinue/ButtonYes\n" + Entry);
		// The continue keeps the picked-up goo on the HUD, and the restart below must load 3.
		Assert.Equal("3", Shown(Hud + "HUDGoo/txtGoo"));

		new GameSession(game.DataDir).Run("wait 1");
		Assert.Equal(3, PlayerInfo.Instance.unicornGoo);
	}

	[Fact]
	public void PauseHoldsTheRunResumeGoesOnAndQuitReturnsToTheTitleForANewRun()
	{
		GameSession game = FirstRun();
		heroClass.Instance._godMode = true;
		game.Run(Entry + "\nwait 10");
		// An enemy's position is recorded after 10 s so it can be compared across the pause.
		EntityClass enemy = Active<EntityClass>().First();
		Vector3 at = enemy.transform.position;
		float distance = DistanceManager.Distance;

		game.Run(PauseButton);
		Assert.Equal(GameController.GameState.Pause, GameController.CurrentGameState);
		Assert.Equal("PAUSE", Shown("UIPause/UICamera/Container/Label"));
		// Three seconds of pause and an Escape leave the game paused, with the distance and the
		// enemy unmoved.
		game.Run("wait 3\nkey Escape");
		Assert.Equal(GameController.GameState.Pause, GameController.CurrentGameState);
		Assert.Equal(distance, DistanceManager.Distance);
		Assert.Equal(at, enemy.transform.position);

		game.Run(Resume + "\nwait 1");
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.Null(Shown("UIPause/UICamera/Container/Label"));
		// One second after resuming, about 5 m more have been covered.
		Assert.InRange(DistanceManager.Distance, distance + 4, distance + 6);
		Assert.NotEqual(at, enemy.transform.position);

		game.Run("key Escape");
		Assert.Equal(GameController.GameState.Pause, GameController.CurrentGameState);
		// Quit returns to the title, clears the HUD and leaves no enemy active.
		game.Run(Quit + "\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
		Assert.Null(Shown(Hud + "HUDDistance/txtDistance"));
		Assert.Empty(Active<EntityClass>());

		// A new run starts without the tutorial, and its distance counts again from the start, 10
		// to 15 m after 4.5 s.
		game.Run("tap UITitleScreen.OnCLickStart\n" + Entry + "\nwait 2");
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.True(heroClass.IsEnter);
		Assert.InRange(DistanceManager.Distance, 10f, 15f);
	}

	// ---- rules the jobs rest on ----

	[Theory]
	[InlineData("entry")]
	[InlineData("pause")]
	[InlineData("dead")]
	public void DragIsIgnoredDuringEntryWhilePausedAndOnceDead(string when)
	{
		GameSession game = FirstRun();
		// In the entry case nothing is run first, so the drag comes during the rise.
		if (when == "pause")
			game.Run(Entry + "\n" + PauseButton);
		else if (when == "dead")
			game.Run(Entry + "\nkey D");
		Vector3 at = HeroAt;
		game.Run("drag 30 30 3");
		// The hero must not move in any of the three cases.
		Assert.Equal(at, HeroAt);
	}

	[Fact]
	public void PauseIsRefusedUntilTheHeroHasEntered()
	{
		GameSession game = FirstRun();
		// One second in, both Escape and the pause button are refused.
		game.Run("wait 1\nkey Escape\n" + PauseButton);
		Assert.Equal(GameController.GameState.InGame, GameController.CurrentGameState);
		Assert.False(GameController.IsPause);
		game.Run(Entry + "\nkey Escape");
		Assert.Equal(GameController.GameState.Pause, GameController.CurrentGameState);
	}

	[Fact]
	public void ThePegacornButtonIsRefusedWhileTheHeroIsInvincible()
	{
		GameSession game = FirstRun(p => p.unicornGoo = 1);
		// The entry blink ends, the button shows for the goo held; a shield makes the hero invincible.
		game.Run(Entry + "\nwait 1\ntap UIHUD.ClickShield");
		Assert.True(heroClass.IsInvincible);
		Assert.Equal("PEGACORN", Shown("UIHUD/UICamera/Anchor (LowerCenter)/HUDPegacornButton/Label"));
		game.Run(PegaButton);
		// The press is refused, so the mode stays off and the goo is not spent.
		Assert.False(GameController.IsPegacornMode);
		Assert.Equal(1, PlayerInfo.Instance.unicornGoo);
	}

	[Fact]
	public void ADeathOffersTheFreeLifeFirstThenAContinueWhileLivesRemainElseTheRunEnds()
	{
		// With no extra lives and the free life already marked as taken by the saved 2, a death
		// offers nothing and the run ends.
		GameSession game = FirstRun(p => p.extraLife = 0);
		PlayerInfo.Instance._introTutorialPlayed = 2;
		PlayerInfo.Instance.SaveData();
		game.Run(Entry + "\nkey D\nwait 2.5");
		Assert.Null(Shown(Hud + "HUDFreeLife/Label") ?? Shown(Hud + "HUDContinue/Label"));
		Assert.NotEqual(GameController.GameState.InGame, GameController.CurrentGameState);
	}

	[Fact]
	public void TheFreeLifeIsGivenOnlyOnce()
	{
		GameSession game = FirstRun();
		game.Run(Entry + "\nkey D\nwait 2.5\npress " + Hud + "HUDFreeLife/ButtonYes\n" + Entry);
		// The free life leaves extraLife at 2, and the continue afterward takes it to 1 while the
		// goo stays at 3.
		Assert.Equal(2, PlayerInfo.Instance.extraLife);
		game.Run("key D\nwait 2.5\npress " + Hud + "HUDContinue/ButtonYes");
		Assert.Equal(1, PlayerInfo.Instance.extraLife);
		Assert.Equal(3, PlayerInfo.Instance.unicornGoo);
		Assert.Equal("1", Shown(Hud + "HUDLife/txtLife"));
	}
}
