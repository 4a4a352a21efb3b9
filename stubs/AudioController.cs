// Stand-in for the ClockStone Audio Toolkit (AudioController, AudioObject).
// There is no sound device: each call prints what would play or stop, and the
// controller keeps the set of ids it has started so Stop can say whether
// anything was playing.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
	public string audioID;

	public AudioObject (string audioID)
	{
		this.audioID = audioID;
	}
}

public class AudioController
{
	static readonly HashSet<string> playing = new HashSet<string> ();
	static string music;

	public static AudioObject Play (string audioID)
	{
		Debug.Log ("AudioController.Play " + audioID);
		playing.Add (audioID);
		return new AudioObject (audioID);
	}

	public static AudioObject PlayMusic (string audioID)
	{
		Debug.Log ("AudioController.PlayMusic " + audioID);
		music = audioID;
		return new AudioObject (audioID);
	}

	// True when the id had been started and not stopped since; only then is there a stop to print.
	public static bool Stop (string audioID)
	{
		bool wasPlaying = playing.Remove (audioID);
		if (audioID == music) {
			music = null;
			wasPlaying = true;
		}
		if (wasPlaying)
			Debug.Log ("AudioController.Stop " + audioID);
		return wasPlaying;
	}

	public static bool StopMusic ()
	{
		Debug.Log ("AudioController.StopMusic");
		return DropMusic ();
	}

	public static bool StopMusic (float fadeOut)
	{
		Debug.Log ("AudioController.StopMusic fadeOut " + fadeOut);
		return DropMusic ();
	}

	public static void StopAll ()
	{
		Debug.Log ("AudioController.StopAll");
		playing.Clear ();
		music = null;
	}

	static bool DropMusic ()
	{
		bool wasPlaying = music != null;
		music = null;
		return wasPlaying;
	}
}
