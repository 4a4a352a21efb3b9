/*
 * Checks start-up and title-screen behaviour by driving a GameSession with scripted "wait", "tap"
 * and "key" lines and asserting on the static GameController.CurrentGameState, the PlayerInfo
 * singleton, PlayerPrefs, Commands.Screen() and Engine.QuitRequested. A second session given an
 * earlier session's DataDir shows which data outlives a launch. The last two tests bypass scripts
 * and drive TTCoroutineManager and FSMSystem directly, recording calls in a string list to check
 * their ordering.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, intro, title navigation, settings and credits, run from the host's start (issue 3), and
/// the coroutine and state-machine rules the game rests on.
/// </summary>
public class StartTests : GameTests
{
	/// <summary>
	/// The first test shows a fresh launch is still in Intro after 10 seconds and on the title
	/// after 20, so scripts prepend this to reach the title.
	/// </summary>
	const string ToTitle = "wait 20";

	[Fact]
	public void FirstLaunchPlaysTheIntroAndALaterLaunchLoadsTheSaveAndSkipsIt()
	{
		GameSession first = new GameSession();
		first.Run("wait 10");
		Assert.Equal(GameController.GameState.Intro, GameController.CurrentGameState);
		first.Run("wait 10");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
		PlayerInfo.Instance.addMoney(250);

		// Sharing the first session's data directory is what lets the later launch see introPlayed
		// as 1 and the 250 gold added above.
		GameSession later = new GameSession(first.DataDir);
		later.Run("wait 5");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
		Assert.Equal(1, PlayerInfo.Instance.introPlayed);
		Assert.Equal(250f, PlayerInfo.Instance.gold);
	}

	[Theory]
	[InlineData("OnCLickSetting", GameController.GameState.Settings, "UISetting.OnCLickBack")]
	[InlineData("OnCLickShop", GameController.GameState.UpgradeMenu, "UIShopMenu.onBackButtonClick")]
	[InlineData("OnCLickAchievement", GameController.GameState.Achievement, "UIAchievementMenu.onBackButtonClick")]
	[InlineData("OnCLickCredits", GameController.GameState.Credits, "UICredits.OnCLickBack")]
	public void TitleButtonsOpenTheirScreenAndBackOrEscapeReturns(string button, GameController.GameState screen, string back)
	{
		GameSession game = new GameSession();
		// Each row gives the title button, the screen it should open and that screen's back
		// button; the half-second waits let each transition settle before the state is read.
		game.Run(ToTitle + "\ntap UITitleScreen." + button + "\nwait 0.5");
		Assert.Equal(screen, GameController.CurrentGameState);
		game.Run("tap " + back + "\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
		// Reopens the same screen and leaves it with Escape instead, so both exits are checked to
		// land on the title.
		game.Run("tap UITitleScreen." + button + "\nwait 0.5\nkey Escape\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
	}

	[Fact]
	public void EscapeOnTheTitleShowsTheQuitFrameWhoseNoHidesItAndYesQuits()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\nkey Escape\nwait 0.5");
		Assert.Contains("ExitFrame", Commands.Screen());
		game.Run("tap UITitleScreen.ClickQuitNo");
		Assert.DoesNotContain("ExitFrame", Commands.Screen());
		Assert.False(Engine.QuitRequested);
		game.Run("key Escape\nwait 0.5\ntap UITitleScreen.ClickQuitYes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TapReachesOnlyAButtonThatShows()
	{
		GameSession game = new GameSession();
		// The first two taps name handlers the script expects to be rejected; the unchanged
		// DoubleCoin and Armor values of 0 show they did not run, and only the pause button's
		// refusal text is asserted.
		string output = game.Run(ToTitle + "\ntap PlayerInfo.TestDoubleCoin\ntap PlayerInfo.SaveData\ntap UIPause.OnCLickResume");
		Assert.Contains("No visible button sends OnCLickResume to UIPause", output);
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("DoubleCoin"), PlayerPrefs.GetInt("Armor") });
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
	}

	[Fact]
	public void SettingsTurnMusicAndSoundOffAndOn()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\ntap UITitleScreen.OnCLickSetting\nwait 0.5");
		// The first music tap turns music off (StopAll is logged), so leaving and reopening
		// settings must play no music, and the next tap turns it back on with the title track.
		Assert.Contains("AudioController.StopAll", game.Run("tap UISetting.onMusicButtonClick"));
		Assert.DoesNotContain("PlayMusic", game.Run("tap UISetting.OnCLickBack\nwait 0.5\ntap UITitleScreen.OnCLickSetting"));
		Assert.Contains("PlayMusic msxTitleScreen", game.Run("tap UISetting.onMusicButtonClick"));
		Assert.Contains("AudioController.StopAll", game.Run("tap UISetting.onSoundButtonClick"));
		// With sound off, the back button must not play its button effect; turning sound on again
		// plays it.
		Assert.DoesNotContain("Play sfxButton", game.Run("tap UISetting.OnCLickBack\nwait 0.5"));
		game.Run("tap UITitleScreen.OnCLickSetting\nwait 0.5");
		Assert.Contains("Play sfxButton", game.Run("tap UISetting.onSoundButtonClick"));
	}

	[Fact]
	public void SettingsReplayTheIntroAndTheTutorialAndComeBack()
	{
		GameSession game = new GameSession();
		game.Run(ToTitle + "\ntap UITitleScreen.OnCLickSetting\nwait 0.5\ntap UISetting.OnCLickIntro\nwait 1");
		Assert.Equal(GameController.GameState.Intro, GameController.CurrentGameState);
		// A replayed intro returns to Settings, not the title, after it finishes; six tutorial
		// taps likewise page through and come back there.
		game.Run("wait 20");
		Assert.Equal(GameController.GameState.Settings, GameController.CurrentGameState);
		game.Run("tap UISetting.OnCLickTutorial\nwait 0.5");
		Assert.Equal(GameController.GameState.Tutorial, GameController.CurrentGameState);
		for (int page = 0; page < 6; page++)
			game.Run("tap UITutorial.TutorialClick\nwait 0.2");
		Assert.Equal(GameController.GameState.Settings, GameController.CurrentGameState);
	}

	/// <summary>
	/// Adds name plus index, then yields a zero-second wait, so each frame advances one step and
	/// count caps the entries.
	/// </summary>
	static IEnumerator Steps(System.Collections.Generic.List<string> trace, string name, int count)
	{
		for (int i = 0; i < count; i++) {
			trace.Add(name + i);
			yield return new TTCoroutineManager.WaitForSeconds(0);
		}
	}

	[Fact]
	public void CoroutineManagerStartsOnTheNextTickAndPausesOnlyWhatRunsAlready()
	{
		new GameSession();
		System.Collections.Generic.List<string> trace = new System.Collections.Generic.List<string>();
		TTCoroutineBase early = TTCoroutineManager.StartCoroutine(Steps(trace, "a", 5));
		// A started coroutine does not run until the next Engine.Frame, giving a0 there.
		Assert.Empty(trace);
		Engine.Frame();
		Assert.Equal(new[] { "a0" }, trace);

		TTCoroutineManager.PauseAllCoroutines();
		// Started while paused, b still runs its first step, since the pause holds only a;
		// resuming then runs a1 and b1.
		TTCoroutineManager.StartCoroutine(Steps(trace, "b", 5));
		Engine.Frame();
		Assert.Equal(new[] { "a0", "b0" }, trace);
		TTCoroutineManager.ResumeAllCoroutines();
		Engine.Frame();
		Assert.Equal(new[] { "a0", "b0", "a1", "b1" }, trace);

		TTCoroutineManager.DestroyCoroutine(early);
		// A null handle is accepted; only b2 follows destroying a, and after DestroyAllCoroutines
		// the count stays at 5 (a0, b0, a1, b1, b2).
		TTCoroutineManager.DestroyCoroutine(null);
		Engine.Frame();
		Assert.Equal("b2", trace[trace.Count - 1]);
		TTCoroutineManager.DestroyAllCoroutines();
		Engine.Frame();
		Assert.Equal(5, trace.Count);
	}

	class Probe : FSMState
	{
		public System.Collections.Generic.List<string> trace;
		public string name;
		public override void OnEnter() { trace.Add("enter " + name); }
		public override void OnExit() { trace.Add("exit " + name); }
	}

	[Fact]
	public void StateMachineStartsInTheFirstStateAddedAndExitsBeforeEntering()
	{
		new GameSession();
		System.Collections.Generic.List<string> trace = new System.Collections.Generic.List<string>();
		FSMSystem machine = new GameObject("machine").AddComponent<FSMSystem>();
		Probe first = new Probe { trace = trace, name = "first" };
		Probe second = new Probe { trace = trace, name = "second" };
		machine.AddState(first);
		machine.AddState(second);
		// The first added state becomes current without OnEnter, so the trace is still empty.
		Assert.Same(first, machine.CurrentState);
		Assert.Empty(trace);
		machine.GoToState(second);
		// Going to the state that is already current still exits and re-enters it.
		machine.GoToState(second);
		Assert.Equal(new[] { "exit first", "enter second", "exit second", "enter second" }, trace);
	}
}
