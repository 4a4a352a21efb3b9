// Part of the host: the typed commands that stand for the player's touches, keys and the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Commands
{
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	/// <summary>Runs one command line; unknown or failing commands print why.</summary>
	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		switch (words[0]) {
		case "wait":
			Engine.Frames(float.Parse(words[1], Invariant));
			break;
		case "tap":
			Tap(words[1]);
			break;
		case "press":
			Press(line.Trim().Substring(words[0].Length).Trim());
			break;
		case "drag":
			Gesture.Drag(Vector2.zero, new Vector2(float.Parse(words[1], Invariant), float.Parse(words[2], Invariant)), words.Length > 3 ? int.Parse(words[3]) : 1);
			Engine.Frame();
			break;
		case "key":
			Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Engine.Frame();
			Engine.Frame();
			break;
		case "screen":
			Console.Write(Screen());
			break;
		default:
			Console.WriteLine("Unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>Sends a button's message to the scene object that carries the class.</summary>
	static void Tap(string target)
	{
		int dot = target.LastIndexOf('.');
		string className = target.Substring(0, dot);
		string method = target.Substring(dot + 1);
		GameObject go = Engine.SceneObjects.FirstOrDefault(o => o.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == className));
		if (go == null) {
			Console.WriteLine("No scene object carries " + className);
			return;
		}
		go.SendMessage(method);
		Engine.Frame();
	}

	/// <summary>
	/// Presses and releases the tk2dUIItem at a scene path; "path #N" takes the Nth object (from 1)
	/// where several share the path, such as shop rows.
	/// </summary>
	static void Press(string path)
	{
		int index = 0;
		int mark = path.LastIndexOf(" #");
		if (mark >= 0) {
			index = int.Parse(path.Substring(mark + 2)) - 1;
			path = path.Substring(0, mark);
		}
		GameObject go = Engine.SceneObjects.Where(o => o.activeInHierarchy && PathOf(o.transform) == path).Skip(index).FirstOrDefault();
		tk2dUIItem item = go != null ? go.GetComponent<tk2dUIItem>() : null;
		if (item == null) {
			Console.WriteLine("No button at " + path);
			return;
		}
		item.SimulateClick();
		Engine.Frame();
	}

	/// <summary>The renderer stand-in's picture: game state and every visible text mesh.</summary>
	public static string Screen()
	{
		StringBuilder picture = new StringBuilder();
		picture.AppendLine("State: " + GameController.CurrentGameState + (GameController.IsPause ? " (paused)" : ""));
		foreach (GameObject go in Engine.SceneObjects) {
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			Renderer renderer = go.GetComponent<Renderer>();
			if (text == null || !go.activeInHierarchy || (renderer != null && !renderer.enabled))
				continue;
			picture.AppendLine("  " + PathOf(go.transform) + ": " + text.text);
		}
		return picture.ToString();
	}

	static string PathOf(Transform transform)
	{
		return transform.parent == null ? transform.gameObject.name : PathOf(transform.parent) + "/" + transform.gameObject.name;
	}
}
