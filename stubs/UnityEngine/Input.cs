// Stand-in for UnityEngine's Input (keys only) with KeyCode and Touch; the host presses keys with Input.Press.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		D = 100
	}

	public struct Touch
	{
		public Vector2 deltaPosition { get; }
		public float deltaTime { get; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

		// Host hook: the key is down during the next frame (GetKey true) and up in the frame after that (GetKeyUp true).
		public static void Press(KeyCode key) { s_Pending.Add(key); }

		internal static void BeginFrame()
		{
			s_Up = s_Down;
			s_Down = new HashSet<KeyCode>(s_Pending);
			s_Pending.Clear();
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Down = new HashSet<KeyCode>();
			s_Up = new HashSet<KeyCode>();
		}

		public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
	}
}
