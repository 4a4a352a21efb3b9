// Stand-in for the touch gesture plug-in (Gesture, DragInfo, Tap; Input.Touches style).
// The game subscribes to Gesture's static events; the host raises the drag ones
// from its drag command through Drag. Nothing raises the tap events.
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
#pragma warning disable 0067 // never raised: the host has no tap command
	public static event LongTapHandler onLongTapE;
	public static event ShortTapHandler onShortTapE;
#pragma warning restore 0067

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
}
