// Stand-in for the ClockStone Audio Toolkit (AudioController, AudioObject).
// There is no sound device: each call prints what would play or stop, and the
// controller keeps the set of ids it has started so Stop prints only what was
// playing.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
}

public class AudioController
{
	static readonly HashSet<string> playing = new HashSet<string> ();

	public static AudioObject Play (string audioID)
	{
		Debug.Log ("AudioController.Play " + audioID);
		playing.Add (audioID);
		return new AudioObject ();
	}

	public static void PlayMusic (string audioID)
	{
		Debug.Log ("AudioController.PlayMusic " + audioID);
	}

	public static void Stop (string audioID)
	{
		if (playing.Remove (audioID))
			Debug.Log ("AudioController.Stop " + audioID);
	}

	public static void StopMusic ()
	{
		Debug.Log ("AudioController.StopMusic");
	}

	public static void StopMusic (float fadeOut)
	{
		Debug.Log ("AudioController.StopMusic fadeOut " + fadeOut);
	}

	public static void StopAll ()
	{
		Debug.Log ("AudioController.StopAll");
		playing.Clear ();
	}
}
