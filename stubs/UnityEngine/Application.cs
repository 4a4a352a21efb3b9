// Stand-in for UnityEngine's Application, QualitySettings, Screen and SleepTimeout: settings are kept; Quit sets Engine.QuitRequested.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }

		// The host ends its loop when it sees Engine.QuitRequested.
		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
