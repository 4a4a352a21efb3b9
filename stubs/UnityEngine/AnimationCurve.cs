// Stand-in for UnityEngine's AnimationCurve and Keyframe: Evaluate is linear between keys, clamped outside them.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		/// <summary>
		/// Only time and value are kept; Unity's keyframes also carry tangents, which shape its
		/// curve between keys.
		/// </summary>
		public float time;
		public float value;
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float span = b.time - a.time;
				return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
			}
			return last.value;
		}
	}
}
