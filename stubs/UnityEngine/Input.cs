// Stand-in for UnityEngine's Input (keys only) with KeyCode and Touch; the host presses keys with Input.Press.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Menu = 319
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

		// Host hook: the key is down during the next frame (GetKey and GetKeyDown true) and up in the frame after that (GetKeyUp true).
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
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
	}
}
