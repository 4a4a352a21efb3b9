using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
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
		if (dataDir == null)
			madeFolders.Add(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable("GAME_SEED", seed);
		Console.SetOut(log);
		ResetStatics(typeof(GameController).Assembly);
		ResetStatics(typeof(tk2dSprite).Assembly);
		Engine.Reset();
		Scene.Build();
	}

	static readonly List<string> madeFolders = new List<string>();

	/// <summary>Deletes the data folders made for the test's sessions; each test class calls it when its test ends.</summary>
	public static void DeleteFolders()
	{
		foreach (string folder in madeFolders)
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		madeFolders.Clear();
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

	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	/// <summary>
	/// A new process would start with fresh statics. .NET runs a type's static initializer only
	/// once, so the first session records every static's first value and later ones put it back,
	/// with collections copied. The engine's own statics are reset by Engine.Reset.
	/// </summary>
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes()) {
			if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters)
				continue;
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (field.IsLiteral)
					continue;
				if (!firstValues.ContainsKey(field))
					firstValues[field] = Copy(field.GetValue(null), null);
				else if (!field.IsInitOnly)
					field.SetValue(null, Copy(firstValues[field], null));
				else if (field.GetValue(null) is IEnumerable && !(field.GetValue(null) is Array))
					Copy(firstValues[field], field.GetValue(null));
			}
		}
	}

	/// <summary>A copy of a collection (into target, cleared first, when given); other values as they are.</summary>
	static object Copy(object value, object target)
	{
		if (value is Array)
			return ((Array)value).Clone();
		MethodInfo add = value == null || value is string || !(value is IEnumerable) ? null : value.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == (value is IDictionary ? 2 : 1));
		if (add == null || (target == null && value.GetType().GetConstructor(Type.EmptyTypes) == null))
			return value;
		object copy = target ?? Activator.CreateInstance(value.GetType());
		copy.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(copy, null);
		if (value is IDictionary) {
			foreach (DictionaryEntry entry in (IDictionary)value)
				((IDictionary)copy).Add(entry.Key, entry.Value);
			return copy;
		}
		foreach (object item in (IEnumerable)value)
			add.Invoke(copy, new[] { item });
		return copy;
	}
}

/// <summary>A test class whose tests' data folders go when each test ends.</summary>
public abstract class GameTests : IDisposable
{
	public void Dispose()
	{
		GameSession.DeleteFolders();
	}
}
