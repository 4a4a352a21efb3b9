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

	/// <summary>
	/// Clicks the active, visible button that sends the method to a scene object carrying the
	/// class; where no such button shows, prints why and changes nothing.
	/// </summary>
	static void Tap(string target)
	{
		int dot = target.LastIndexOf('.');
		string className = target.Substring(0, dot);
		string method = target.Substring(dot + 1);
		tk2dUIItem item = Engine.SceneObjects.Where(Shows).Select(o => o.GetComponent<tk2dUIItem>()).FirstOrDefault(i => i != null && i.enabled
			&& i.sendMessageTarget != null && i.sendMessageTarget.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == className)
			&& new[] { i.SendMessageOnClickMethodName, i.SendMessageOnDownMethodName, i.SendMessageOnUpMethodName }.Contains(method));
		if (item == null) {
			Console.WriteLine("No visible button sends " + method + " to " + className);
			return;
		}
		item.SimulateClick();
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
			if (text == null || !Shows(go))
				continue;
			picture.AppendLine("  " + PathOf(go.transform) + ": " + text.text);
		}
		return picture.ToString();
	}

	/// <summary>Drawn: active, and its renderer (where it has one) enabled.</summary>
	static bool Shows(GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>();
		return go.activeInHierarchy && (renderer == null || renderer.enabled);
	}

	static string PathOf(Transform transform)
	{
		return transform.parent == null ? transform.gameObject.name : PathOf(transform.parent) + "/" + transform.gameObject.name;
	}
}
