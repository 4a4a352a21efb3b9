// Stand-in for UnityEngine's Application, QualitySettings, Screen and SleepTimeout: settings are kept; Quit sets Engine.QuitRequested.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { return PlayerPrefs.Folder; } }

		// The host ends its loop when it sees Engine.QuitRequested.
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
