using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game for a test: a fresh data folder (or a given one, for a restart), every
/// static of the scripts and of the plug-in stand-ins set back as at a new process, then the scene
/// as the host builds it. The game's log is kept in Log.
/// </summary>
public sealed class GameSession
{
	public readonly string DataDir;
	readonly StringWriter log = new StringWriter();

	public GameSession(string dataDir = null, string seed = "7")
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable("GAME_SEED", seed);
		Console.SetOut(log);
		ResetStatics(typeof(GameController).Assembly);
		ResetStatics(typeof(tk2dSprite).Assembly);
		Engine.Reset();
		Scene.Build();
	}

	public string Log
	{
		get { return log.ToString(); }
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	public string Run(string commands)
	{
		int start = log.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n'))
			Commands.Run(line);
		return log.ToString().Substring(start);
	}

	/// <summary>A new process would start with fresh statics; the engine's own are reset by Engine.Reset.</summary>
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes()) {
			if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, null);
			}
			if (type.TypeInitializer != null)
				type.TypeInitializer.Invoke(null, null);
		}
	}
}
