// Stand-in for uniSWF (Flash movie clips in Unity): pumpkin.display.DisplayObject,
// DisplayObjectContainer, MovieClip and the global MovieClipBehaviour component. The art is
// blank: a clip is a frame counter that advances with time at a fixed frame rate while it plays,
// and a named child is a blank clip made on first ask.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.display
{
	[Serializable]
	public class DisplayObject
	{
		public string name = "";
		public bool visible = true;
		public float scaleX = 1f;
	}

	[Serializable]
	public class DisplayObjectContainer : DisplayObject
	{
		// Children in order of first ask; found again by name. No parent links, so a copy of a
		// clip is a plain tree.
		public List<DisplayObject> children = new List<DisplayObject>();

		/// <summary>The named child: a blank playing MovieClip, made on first ask.</summary>
		public DisplayObject getChildByName(string name)
		{
			foreach (DisplayObject child in children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			MovieClip clip = new MovieClip();
			clip.name = name;
			// Flash clips play by default.
			clip.play();
			children.Add(clip);
			return clip;
		}

		public T getChildByName<T>(string name) where T : DisplayObject
		{
			return getChildByName(name) as T;
		}
	}

	/// <summary>
	/// A timeline of totalFrames frames (1-based). While playing, Advance moves it on at FrameRate
	/// frames per second, one frame at a time, back to 1 after the last. Children play on their
	/// own, whatever their parent does. A clip made with new starts stopped on frame 1.
	/// </summary>
	[Serializable]
	public class MovieClip : DisplayObjectContainer
	{
		/// <summary>Frames per second of every clip.</summary>
		public const float FrameRate = 30f;

		/// <summary>Frames of placeholder clips: long, so scripts waiting for a frame get it.</summary>
		public const int DefaultTotalFrames = 9999;

		private int _currentFrame = 1;
		private int _totalFrames = DefaultTotalFrames;
		private bool _isPlaying;
		private double _pendingFrames;
		private Color _colorTransform = Color.white;

		public int currentFrame
		{
			get { return _currentFrame; }
		}

		public int totalFrames
		{
			set { _totalFrames = value; }
		}

		public Color colorTransform
		{
			get { return _colorTransform; }
			set { _colorTransform = value; }
		}

		public void play()
		{
			if (!_isPlaying)
			{
				_isPlaying = true;
				_pendingFrames = 0;
			}
		}

		public void stop()
		{
			_isPlaying = false;
			_pendingFrames = 0;
		}

		public void gotoAndStop(int frame)
		{
			_currentFrame = Clamp(frame);
			stop();
		}

		public void gotoAndPlay(int frame)
		{
			_currentFrame = Clamp(frame);
			_isPlaying = true;
			_pendingFrames = 0;
		}

		/// <summary>Stops this clip and every clip under it.</summary>
		public void stopAll()
		{
			stop();
			foreach (DisplayObject child in children)
			{
				MovieClip clip = child as MovieClip;
				if (clip != null)
				{
					clip.stopAll();
				}
			}
		}

		/// <summary>Moves the clip and its children on by dt seconds.</summary>
		public void Advance(float dt)
		{
			if (_isPlaying && dt > 0f)
			{
				_pendingFrames += dt * FrameRate;
				// The small margin keeps float steps such as 1/60 + 1/60 from missing a frame.
				while (_isPlaying && _pendingFrames >= 1.0 - 1e-4)
				{
					_pendingFrames -= 1.0;
					_currentFrame = _currentFrame >= _totalFrames ? 1 : _currentFrame + 1;
				}
				if (_pendingFrames < 0)
				{
					_pendingFrames = 0;
				}
			}
			// A copy of the list, in case a child is added while they advance.
			foreach (DisplayObject child in children.ToArray())
			{
				MovieClip clip = child as MovieClip;
				if (clip != null)
				{
					clip.Advance(dt);
				}
			}
		}

		private int Clamp(int frame)
		{
			return Math.Max(1, Math.Min(frame, _totalFrames));
		}
	}
}

/// <summary>
/// The component that shows a Flash clip: movieClip is a blank clip (stopped on frame 1) that
/// Update moves on by Time.deltaTime.
/// </summary>
public class MovieClipBehaviour : MonoBehaviour
{
	public pumpkin.display.MovieClip movieClip = new pumpkin.display.MovieClip();

	private void Update()
	{
		movieClip.Advance(Time.deltaTime);
	}
}
