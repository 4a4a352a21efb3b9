// Stand-in for the touch gesture plug-in (Gesture, DragInfo, Tap; Input.Touches style).
// The game subscribes to Gesture's static events; the host raises them from its
// drag and tap commands through Drag, ShortTap and LongTap.
using UnityEngine;

public class DragInfo
{
	public Vector2 pos;
	public Vector2 delta;

	public DragInfo (Vector2 pos, Vector2 delta)
	{
		this.pos = pos;
		this.delta = delta;
	}
}

public class Tap
{
	public Vector2 pos;

	public Tap (Vector2 pos)
	{
		this.pos = pos;
	}
}

public class Gesture
{
	public delegate void DraggingStartHandler (DragInfo dragInfo);
	public delegate void DraggingHandler (DragInfo dragInfo);
	public delegate void DraggingEndHandler (DragInfo dragInfo);
	public delegate void LongTapHandler (Tap tap);
	public delegate void ShortTapHandler (Vector2 pos);

	public static event DraggingStartHandler onDraggingStartE;
	public static event DraggingHandler onDraggingE;
	public static event DraggingEndHandler onDraggingEndE;
	public static event LongTapHandler onLongTapE;
	public static event ShortTapHandler onShortTapE;

	// Host hook: a drag that starts at start, then moves by delta steps times
	// (each step reports the new position and that delta), then ends where it is.
	public static void Drag (Vector2 start, Vector2 delta, int steps)
	{
		Vector2 pos = start;
		if (onDraggingStartE != null) {
			onDraggingStartE (new DragInfo (pos, Vector2.zero));
		}
		for (int i = 0; i < steps; i++) {
			pos = pos + delta;
			if (onDraggingE != null) {
				onDraggingE (new DragInfo (pos, delta));
			}
		}
		if (onDraggingEndE != null) {
			onDraggingEndE (new DragInfo (pos, Vector2.zero));
		}
	}

	// Host hook: a short tap at pos.
	public static void ShortTap (Vector2 pos)
	{
		if (onShortTapE != null) {
			onShortTapE (pos);
		}
	}

	// Host hook: a long tap at pos.
	public static void LongTap (Vector2 pos)
	{
		if (onLongTapE != null) {
			onLongTapE (new Tap (pos));
		}
	}
}
