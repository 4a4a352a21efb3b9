// Stand-in for UnityEngine's Application, QualitySettings, Screen and SleepTimeout: settings are kept; Quit sets Engine.QuitRequested.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
