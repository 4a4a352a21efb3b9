// Stand-in for UnityEngine's Time: each engine frame is 1/60 s (capped by maximumDeltaTime, scaled by timeScale); fixed steps of fixedDeltaTime.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameSeconds = 1f / 60f;
		internal static double s_Time;
		internal static float s_Delta;
		internal static int s_FrameCount;
		internal static bool s_InFixed;
		static double s_Accumulator;

		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		// Inside FixedUpdate this is fixedDeltaTime, as in Unity.
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float smoothDeltaTime { get { return s_Delta; } }

		internal static void BeginFrame()
		{
			s_FrameCount++;
			s_Delta = Math.Min(FrameSeconds, maximumDeltaTime) * timeScale;
			s_Time += s_Delta;
			s_Accumulator += s_Delta;
		}

		// True (and the step taken) while another fixed step is due this frame.
		internal static bool TakeFixedStep()
		{
			if (fixedDeltaTime <= 0f || s_Accumulator < fixedDeltaTime - 1e-6) return false;
			s_Accumulator -= fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			s_Time = s_Accumulator = 0;
			s_Delta = 0f;
			s_FrameCount = 0;
			s_InFixed = false;
			maximumDeltaTime = 1f / 3f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
