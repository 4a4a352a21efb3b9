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
		return string.Format("STATE {0} dist={1:F1} stage={2} boss={3} safe={4} enemies={5} bosses={6} coins={7} bullets={8} items={9} chests={10} coinCollected={11} kills={12} hero={13} dead={14} enter={15}",
			GameController.CurrentGameState, DistanceManager.Distance, GameController.Stage, GameController.BossFight, DistanceManager.SafeRegion,
			enemies, bosses, coins, bullets, items, chests, gc.CoinCollected, GameController.EnemyDestroyed, gc.hero.position, heroClass.IsDead, heroClass.IsEnter);
	}

	[Fact]
	public void Probe()
	{
		GameSession game = new GameSession();
		var sb = new System.Text.StringBuilder();
		game.Run("wait 20\ntap UITitleScreen.OnCLickStart\npress UITutorial/UICamera/Container/Tutorial\npress UITutorial/UICamera/Container/Tutorial\npress UITutorial/UICamera/Container/Tutorial\npress UITutorial/UICamera/Container/Tutorial");
		heroClass.Instance._godMode = true;
		for (int i = 0; i < 70; i++) {
			game.Run("wait 2");
			Console.WriteLine(State());
			if (i % 10 == 0) Console.WriteLine(Commands.Screen());
		}
		File.WriteAllText("/tmp/run-s/probe.txt", game.Log);
	}
}
