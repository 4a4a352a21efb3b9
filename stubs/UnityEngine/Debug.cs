// Stand-in for UnityEngine's Debug: messages go to standard output ("Log: ...", "Warning: ...", "Error: ...", "Exception: ...").
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("Log: " + Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}
}
