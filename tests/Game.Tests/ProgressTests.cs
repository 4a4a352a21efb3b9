/*
 * Each test starts a fresh GameSession and drives it with host command strings built from the
 * shared constants. It then checks game statics, PlayerPrefs and the text that Commands.Screen
 * prints. Tests about persistence keep the first session's DataDir and build a second GameSession
 * on it. That session resets the statics and rebuilds the scene, so only what was saved can carry
 * over. Survive wraps a wait in the hero's god mode so a run gathers coins and kills without
 * dying. State reads the controller's current state after each step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// What follows a run (issue 5): the end of the run and its score screen, retry and leaderboard,
/// missions, achievements with their banners, badge, menu and the ending, and the save that a
/// restart with the same data folder loads.
/// </summary>
public class ProgressTests : GameTests
{
	/// <summary>
	/// Twenty seconds of game time take a new session from launch through the intro to the title
	/// screen, where the start tap is accepted.
	/// </summary>
	const string ToTitle = "wait 20";
	// First start: the tutorial's four pages, then the run.
	const string FirstRun = "tap UITitleScreen.OnCLickStart\ntap UITutorial.TutorialClick\ntap UITutorial.TutorialClick\ntap UITutorial.TutorialClick\ntap UITutorial.TutorialClick\nwait 2";
	// Debug key D kills the hero; the free-life popup is answered No.
	const string Die = "key D\nwait 4\npress UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDFreeLife/ButtonNo\nwait 1";
	/// <summary>
	/// This is the path prefix of the score screen's labels as Commands.Screen prints them, so its
	/// absence from the screen means the score screen is closed.
	/// </summary>
	const string ScoreScreen = "UIGameOver/UICamera/Container/";

	/// <summary>Plays on with the hero's god mode (its Inspector debug flag), so the run gathers coins and kills.</summary>
	static void Survive(GameSession game, float seconds)
	{
		// God mode is switched back off after the wait, so the steps that follow run with normal
		// damage.
		heroClass.Instance._godMode = true;
		game.Run("wait " + seconds);
		heroClass.Instance._godMode = false;
	}

	static GameController.GameState State
	{
		get { return GameController.CurrentGameState; }
	}

	[Fact]
	public void ARunEndsOnTheScoreScreenWithItsFiguresBanksItsCoinsAndEscapeOpensTheShop()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\n" + FirstRun);
		Survive(game, 20);
		// The coins are read before dying, because the end of the run banks them and sets
		// CoinCollected back to zero, as asserted below.
		int coins = GameController.Instance.CoinCollected;
		string end = game.Run(Die);

		PlayerInfo player = PlayerInfo.Instance;
		// All three figures must be positive, or the label checks below could pass on zeros.
		Assert.True(coins > 0 && player.kill > 0 && player.distance > 0);
		string screen = Commands.Screen();
		Assert.Contains(ScoreScreen + "txtDistance: " + player.distance + "m", screen);
		Assert.Contains(ScoreScreen + "txtKill: " + player.kill, screen);
		Assert.Contains(ScoreScreen + "txtCoin: " + coins, screen);
		Assert.Contains("bonus = " + coins, end);
		Assert.Equal(player.gold, PlayerPrefs.GetFloat("Gold"));
		Assert.Equal(player.distance, PlayerPrefs.GetInt("Distance"));
		Assert.Equal(player.kill, PlayerPrefs.GetInt("Kill"));
		// Achievement counter 4 holds the distance, so after this single run it equals the run's
		// distance.
		Assert.Equal(player.distance, AchievementManager.AchievementCounters[4]);
		Assert.Equal(0, GameController.Instance.CoinCollected);

		// Escape on the score screen leads to the upgrade menu and closes the score screen.
		game.Run("key Escape\nwait 0.5");
		Assert.Equal(GameController.GameState.UpgradeMenu, State);
		Assert.DoesNotContain(ScoreScreen, Commands.Screen());
	}

	[Fact]
	public void RetryCountsAchievement13AndPlaysAgainWhileTheHighScoreKeepsTheBest()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\n" + FirstRun);
		Survive(game, 10);
		game.Run(Die);
		// After a single run, the high score is that run's distance.
		float best = PlayerInfo.Instance.highScore;
		Assert.Equal(PlayerInfo.Instance.distance, best);

		game.Run("press " + ScoreScreen + "ButtonRetry\nwait 0.5");
		Assert.Equal(GameController.GameState.InGame, State);
		// Retry raises achievement counter 12 once, and counter 0 reaches 2 with the second run's
		// start.
		Assert.Equal(1, AchievementManager.AchievementCounters[12]);
		Assert.Equal(2, AchievementManager.AchievementCounters[0]);
		Assert.DoesNotContain(ScoreScreen, Commands.Screen());

		game.Run("wait 3\n" + Die);
		// The second run lasts only 3 s plus the death, against the first run's 10 s of god mode,
		// so its score is lower and the saved high score must stay the first one.
		Assert.True(PlayerInfo.Instance.score < best);
		Assert.Equal(PlayerInfo.Instance.distance, PlayerInfo.Instance.score);
		Assert.Equal(best, PlayerInfo.Instance.highScore);
		Assert.Equal(best, PlayerPrefs.GetFloat("HighScore"));
		Assert.Contains(ScoreScreen + "txtHighScore: " + best + "m", Commands.Screen());
	}

	[Theory]
	[InlineData("press UILeaderBoard/UICamera/Container/ButtonBack")]
	[InlineData("key Escape")]
	public void TheLeaderBoardOpensFromTheScoreScreenAndBackOrEscapeReturnsToIt(string back)
	{
		GameSession game = new GameSession();
		// The run dies right after the tutorial without Survive, because only the score screen's
		// buttons matter here.
		game.Run(ToTitle + "\n" + FirstRun + "\n" + Die);
		game.Run("press " + ScoreScreen + "ButtonLeaderBoard\nwait 0.5");
		Assert.Equal(GameController.GameState.LeaderBoard, State);
		Assert.Contains("LEADERBOARD", Commands.Screen());
		Assert.DoesNotContain(ScoreScreen, Commands.Screen());

		// Both ways back, one per InlineData, must land on the score screen in EndGame, and Escape
		// from there must still reach the upgrade menu.
		game.Run(back + "\nwait 0.5");
		Assert.Equal(GameController.GameState.EndGame, State);
		Assert.Contains(ScoreScreen + "Label: GAME OVER", Commands.Screen());
		game.Run("key Escape\nwait 0.5");
		Assert.Equal(GameController.GameState.UpgradeMenu, State);
	}

	[Fact]
	public void MissionsAreMadeAtFirstLaunchShownInThePauseScreenRewardedAndKeptAcrossARestart()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle);
		// MissionData holds one row per active mission: column 0 indexes MissionList, column 1 is
		// a 1-based counter number and column 2 is the done flag, as the lookups below use them.
		Assert.Equal(3, MissionManager.MissionData.GetLength(0));
		// The three missions must each use a different counter.
		Assert.Equal(3, Enumerable.Range(0, 3).Select(i => MissionManager.MissionData[i, 1]).Distinct().Count());
		// CheckMission counts the finished missions, and none is finished at first launch.
		Assert.Equal(0, MissionManager.Instance.CheckMission());
		// Each mission's goal is the number its title gives.
		Assert.All(MissionManager.MissionList, m => Assert.Contains(" " + m[6] + " ", (string)m[2]));
		// Earlier runs travelled 1950 m, so this run completes "Travel 2000 Meter" (one of seed 7's three).
		MissionManager.MissionCounters[5] = 1950;
		// Saving the preset counter lets the run below start from it.
		MissionManager.Instance.SaveMissionCounter();

		game.Run(FirstRun);
		// At five metres a second, 50 s in god mode adds about 250 m, well over the 50 m still
		// needed.
		Survive(game, 50);
		game.Run("tap UIHUD.OnClickPause\nwait 0.5");
		string pause = Commands.Screen();
		for (int i = 0; i < 3; i++) {
			// MissionData[i, 1] is 1-based, hence the -1 into MissionCounters.
			int counter = MissionManager.MissionCounters[MissionManager.MissionData[i, 1] - 1];
			Assert.Contains("Mission" + (i + 1) + "/TextMission: " + MissionManager.MissionList[MissionManager.MissionData[i, 0]][2], pause);
			// Only the text before the goal is matched, because the progress label reads counter,
			// slash, goal.
			Assert.Contains("Mission" + (i + 1) + "/MissionProgress/txtProgress: " + counter + " / ", pause);
		}
		game.Run("tap UIPause.OnCLickResume\n" + Die);
		// The score screen is captured now because banners for missions finished in this run must
		// appear in it, as checked below.
		string end = Commands.Screen();
		// Retrying and pausing again shows the missions finished so far as Complete on the pause
		// screen.
		game.Run("press " + ScoreScreen + "ButtonRetry\nwait 3\ntap UIHUD.OnClickPause\nwait 0.5");
		pause = Commands.Screen();
		int done = 0;
		for (int i = 0; i < 3; i++) {
			ArrayList mission = MissionManager.MissionList[MissionManager.MissionData[i, 0]];
			int counter = MissionManager.MissionCounters[MissionManager.MissionData[i, 1] - 1];
			// A mission's done flag must be 1 exactly when its counter reached the goal in column
			// 6 of its MissionList entry.
			Assert.Equal(counter >= (int)mission[6] ? 1 : 0, MissionManager.MissionData[i, 2]);
			if (MissionManager.MissionData[i, 2] == 1) {
				done++;
				Assert.Contains("Mission" + (i + 1) + "/MissionProgress/txtProgress: Complete", pause);
				// The mission's reward, column 4 of its entry, appears as a bonus line in the log.
				Assert.Contains("bonus = " + mission[4], game.Log);
				Assert.Contains("AchievementNotificationPrefab(Clone)/txtTitle: " + mission[2], end);
			}
		}
		// At least the travel mission set up above has to have finished.
		Assert.True(done > 0);
		game.Run("tap UIPause.OnCLickResume\n" + Die);
		// The tables are copied because the next GameSession resets these statics in place.
		int[,] missions = (int[,])MissionManager.MissionData.Clone();
		int[] counters = (int[])MissionManager.MissionCounters.Clone();

		// A restart on the same data folder must load both tables unchanged.
		new GameSession(game.DataDir).Run("wait 1");
		Assert.Equal(missions, MissionManager.MissionData);
		Assert.Equal(counters, MissionManager.MissionCounters);
	}

	[Fact]
	public void ARunRaisesEachMultiRunCounterOnceWhateverItsPausesAndEachKillCountsOnce()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\n" + FirstRun);
		int[] start = (int[])MissionManager.MissionCounters.Clone();
		Survive(game, 20);
		int kills = GameController.EnemyDestroyed;
		Assert.True(kills > 0);
		// Kills are added to counter 3 during the run, one for each kill.
		Assert.Equal(start[3] + kills, MissionManager.MissionCounters[3]);
		int coins = GameController.Instance.CoinCollected;
		// There are two pause and resume cycles before the death, and the asserts below show that
		// they add nothing extra.
		string pause = "tap UIHUD.OnClickPause\nwait 0.5\ntap UIPause.OnCLickResume\n";
		game.Run(pause + pause + Die);

		// Counter 1 gains the run's coins and counter 5 its distance exactly once, and counter 3
		// keeps the kills it already had without a second addition.
		Assert.Equal(start[1] + coins, MissionManager.MissionCounters[1]);
		Assert.Equal(start[3] + kills, MissionManager.MissionCounters[3]);
		Assert.Equal(start[5] + PlayerInfo.Instance.distance, MissionManager.MissionCounters[5]);
	}

	[Fact]
	public void WhenAllThreeMissionsAreDoneTheNextRunMakesThreeNewOnesThatAreKept()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle);
		// Each mission's counter gets a value far above any goal, so all three count as done.
		for (int i = 0; i < 3; i++)
			MissionManager.Instance.MissionCheck(MissionManager.MissionData[i, 1], 1000000);
		Assert.Equal(3, MissionManager.Instance.CheckMission());

		game.Run(FirstRun);
		// Starting the run replaced all three finished missions, so none of them is done.
		Assert.Equal(0, MissionManager.Instance.CheckMission());
		int[,] missions = (int[,])MissionManager.MissionData.Clone();

		// The new set was saved, so a restart loads the same rows.
		new GameSession(game.DataDir).Run("wait 1");
		Assert.Equal(missions, MissionManager.MissionData);
	}

	[Fact]
	public void AnUnlockPaysItsBonusQueuesItsBannerAndBadgesTheTitleUntilTheMenuIsOpened()
	{
		const string badge = "buttonAchievement/NewAchievementNotification: NEW!";
		GameSession game = new GameSession();
		game.Run(ToTitle + "\n" + FirstRun);
		// Right after the first start, achievement 0 is unlocked and the gold stands at 10.
		Assert.Equal(1, AchievementManager.AchievementData[0, 1]);
		Assert.Equal(10f, PlayerInfo.Instance.gold);

		// The player dies, escapes to the shop and goes back to the title, and the badge is still
		// shown because the achievement menu has not been opened.
		game.Run(Die + "\nkey Escape\nwait 0.5\ntap UIShopMenu.onBackButtonClick\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, State);
		Assert.Contains(badge, Commands.Screen());

		// What the end of a 2000 m run checks: Sprint, 1K Run and Marathon at once.
		float gold = PlayerInfo.Instance.gold;
		// Counter 6 jumps to 2000, and the gold rises by 30 for the three unlocks together.
		AchievementManager.Instance.AchievementCheck(6, 2000);
		Assert.Equal(gold + 30, PlayerInfo.Instance.gold);
		List<string> shown = new List<string>();
		// Sixty quarter-second steps, 15 s in all, sample which banner has dropped below y 700,
		// and consecutive repeats count as a single showing.
		for (int i = 0; i < 60; i++) {
			game.Run("wait 0.25");
			string[] down = Object.FindObjectsOfType<AchievementNotification>()
				.Where(n => n.gameObject.activeInHierarchy && n.transform.position.y < 700)
				.Select(n => n._txtTitle.text).ToArray();
			// The banners are queued, so two are never down at once.
			Assert.True(down.Length <= 1);
			if (down.Length == 1 && (shown.Count == 0 || shown.Last() != down[0]))
				shown.Add(down[0]);
		}
		Assert.Equal(new[] { "Sprint", "1K Run", "Marathon" }, shown);
		// Once the queue is done, every banner is hidden again.
		Assert.DoesNotContain(Object.FindObjectsOfType<AchievementNotification>(), n => n.gameObject.activeInHierarchy);

		// Opening the achievement menu and coming back clears the title badge.
		game.Run("tap UITitleScreen.OnCLickAchievement\nwait 0.5\ntap UIAchievementMenu.onBackButtonClick\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, State);
		Assert.DoesNotContain(badge, Commands.Screen());
	}

	[Fact]
	public void TheAchievementMenuListsEveryAchievementWithItsProgressScrollsByDragAndIsKeptAcrossARestart()
	{
		GameSession first = new GameSession();
		first.Run(ToTitle + "\n" + FirstRun + "\n" + Die);
		// The tables are copied before the restart resets the statics.
		int[] counters = (int[])AchievementManager.AchievementCounters.Clone();
		int[,] unlocked = (int[,])AchievementManager.AchievementData.Clone();

		GameSession game = new GameSession(first.DataDir);
		game.Run("wait 5\ntap UITitleScreen.OnCLickAchievement\nwait 0.5");
		Assert.Equal(counters, AchievementManager.AchievementCounters);
		Assert.Equal(unlocked, AchievementManager.AchievementData);
		Assert.Equal(GameController.GameState.Achievement, State);
		string[] rows = Object.FindObjectsOfType<AchievementItem>().Where(r => r.gameObject.activeInHierarchy)
			.Select(r => r._txtTitle.text + ": " + r._txtProgress.text).ToArray();
		// The menu shows one active row per entry in AchievementList.
		Assert.Equal(AchievementManager.AchievementList.Length, rows.Length);
		Assert.Contains(AchievementManager.AchievementList[0][2] + ": Complete", rows);
		// Achievement 1's row reads 1 / 20 after one run, its counter over its goal.
		Assert.Contains(AchievementManager.AchievementList[1][2] + ": 1 / 20", rows);
		Assert.Contains("UNLOCK ALL ACHIEVEMENTS TO WATCH THE ENDING", Commands.Screen());

		Transform list = UIAchievementMenu.Instance().scrollMenu.transform;
		float top = list.position.y;
		// An upward drag of 20 per step over 10 steps, followed by a second of waiting, must leave
		// the list more than 200 above its start.
		game.Run("drag 0 20 10\nwait 1");
		Assert.True(list.position.y > top + 200);
		// Dragging far back down must leave the list settled at its starting height, within one
		// unit.
		game.Run("drag 0 -20 40\nwait 2");
		Assert.InRange(list.position.y, top - 1, top);

		game.Run("tap UIAchievementMenu.onBackButtonClick\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, State);
	}

	[Fact]
	public void WithEveryAchievementUnlockedTheEndingPlaysAndStartLeadsToCharacterSelectWhoseChoiceIsTheHero()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle);
		// Unlocking everything directly makes the menu offer the ending.
		AchievementManager.Instance.UnlockAllAchievement();
		game.Run("tap UITitleScreen.OnCLickAchievement\nwait 0.5");
		Assert.Contains("FrameEnding/txtTitle: WATCH THE ENDING", Commands.Screen());

		// Pressing the ending frame plays it in the Intro state, and 30 s later the game is back
		// in the achievement menu with _endingPlayed set to 1.
		game.Run("press UIAchievementMenu/UICamera/Container/background/FrameEnding\nwait 1");
		Assert.Equal(GameController.GameState.Intro, State);
		game.Run("wait 30");
		Assert.Equal(GameController.GameState.Achievement, State);
		Assert.Equal(1, PlayerInfo.Instance._endingPlayed);

		// Once the ending has played, Start on the title leads to character select instead of the
		// run.
		game.Run("tap UIAchievementMenu.onBackButtonClick\nwait 0.5\ntap UITitleScreen.OnCLickStart\nwait 0.5");
		Assert.Equal(GameController.GameState.CharacterSelect, State);
		// The Substring drops FirstRun's first command, the title's Start tap, and keeps the four
		// tutorial taps and the wait.
		game.Run("tap UICharacterSelect.OnClickDaisyCoat\ntap UICharacterSelect.OnClickPlay\n" + FirstRun.Substring(FirstRun.IndexOf('\n') + 1));
		Assert.Equal(GameController.GameState.InGame, State);
		// The chosen character's child is shown on the hero and Pegacorn's is hidden.
		Assert.True(Scene.Hero.transform.FindChild("DaisyCoat").gameObject.activeSelf);
		Assert.False(Scene.Hero.transform.FindChild("Pegacorn").gameObject.activeSelf);
	}

	/// <summary>PlayerInfo's fields that SaveData writes (all but the in-memory ones).</summary>
	static Dictionary<string, object> Saved()
	{
		// These fields live only in memory, so they are left out of the comparison.
		string[] memoryOnly = { "_characterSelected", "_gotNewAchievement", "_gotCompleteNewMission" };
		// Only public int and float instance fields are compared.
		return typeof(PlayerInfo).GetFields(BindingFlags.Instance | BindingFlags.Public)
			.Where(f => (f.FieldType == typeof(int) || f.FieldType == typeof(float)) && !memoryOnly.Contains(f.Name))
			.ToDictionary(f => f.Name, f => f.GetValue(PlayerInfo.Instance));
	}

	[Fact]
	public void WhatPlayerInfoSavesIsLoadedAfterARestartWithTheSameDataFolder()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\n" + FirstRun);
		Survive(game, 10);
		game.Run("tap UIHUD.OnClickPause\nwait 0.5\ntap UIPause.OnCLickResume\n" + Die);
		Dictionary<string, object> saved = Saved();
		// The values must be non-zero so the restart check below cannot pass on default values.
		Assert.True((float)saved["gold"] > 0 && (int)saved["kill"] > 0 && (float)saved["highScore"] > 0);

		GameSession again = new GameSession(game.DataDir);
		again.Run("wait 0.1");
		Assert.Equal(saved, Saved());

		// Every field under its own key: a distinct value each, saved, then loaded by a restart.
		int n = 2;
		// introPlayed stays 1: GameController.Start sets it so for every launch after the first.
		foreach (FieldInfo field in typeof(PlayerInfo).GetFields().Where(f => saved.ContainsKey(f.Name) && f.Name != "introPlayed"))
			field.SetValue(PlayerInfo.Instance, field.FieldType == typeof(int) ? (object)n++ : (object)(float)n++);
		// Each field now holds a different number from 2 upward, so a field loaded from another
		// field's key shows up as a mismatch.
		PlayerInfo.Instance.SaveData();
		saved = Saved();
		// A second restart must load every field back.
		new GameSession(game.DataDir).Run("wait 0.1");
		Assert.Equal(saved, Saved());
	}
}
