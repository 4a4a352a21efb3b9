using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void Scratch()
	{
		GameSession game = new GameSession();
		game.Run("wait 20\ntap UITitleScreen.OnCLickStart\ntap UITutorial.TutorialClick\ntap UITutorial.TutorialClick\ntap UITutorial.TutorialClick\ntap UITutorial.TutorialClick\nwait 2");
		heroClass.Instance._godMode = true;
		for (int i = 0; i < 12; i++) {
			game.Run("wait 5");
			System.IO.File.AppendAllText("/tmp/pg/scratch.txt", "\n" + "t=" + (i*5+5) + " coins " + GameController.Instance.CoinCollected + " kills " + GameController.EnemyDestroyed + " dist " + DistanceManager.Distance);
		}
		heroClass.Instance._godMode = false;
		game.Run("key D\nwait 4\npress UIHUD/UICamera/Anchor (UpperCenter)/HUD/HUDFreeLife/ButtonNo\nwait 1");
		System.IO.File.AppendAllText("/tmp/pg/scratch.txt", "\n" + Commands.Screen());
		System.IO.File.AppendAllText("/tmp/pg/scratch.txt", "\n" + "gold " + PlayerInfo.Instance.gold + " missions " + string.Join(",", MissionManager._missionCounters) + " data " + string.Join(",", MissionManager._missionData.Cast<int>()));
		GameSession again = new GameSession(game.DataDir);
		again.Run("wait 5");
		System.IO.File.AppendAllText("/tmp/pg/scratch.txt", "\nRESTART gold " + PlayerInfo.Instance.gold + " hs " + PlayerInfo.Instance.highScore + " missions " + string.Join(",", MissionManager._missionCounters) + " data " + string.Join(",", MissionManager._missionData.Cast<int>()) + " ach " + string.Join(",", AchievementManager._achievementCounters));
	}
}
