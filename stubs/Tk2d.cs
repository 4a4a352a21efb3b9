// Stand-in for 2D Toolkit (tk2d): the sprite, text mesh, sprite animator, UI item and camera
// components the scripts use. No drawing: components keep their state, the animator plays named
// clips over time (each object's clip list is placeholder art set by the scene) and the UI item
// raises its events and sends its messages when the host presses it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sprite: its colour and sprite id.</summary>
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField]
	private Color _color = Color.white;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public int spriteId { get; private set; }

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A text mesh: its text, colour and scale. Commit has nothing to rebuild.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField]
	private string _text = "";
	[SerializeField]
	private Vector3 _scale = Vector3.one;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color { get; set; }

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public void Commit()
	{
	}
}

/// <summary>The camera's zoom (1 = no zoom).</summary>
public class tk2dCamera : MonoBehaviour
{
	[SerializeField]
	private float _zoomFactor = 1f;

	public float ZoomFactor
	{
		get { return _zoomFactor; }
		set { _zoomFactor = value; }
	}
}

/// <summary>A named clip of placeholder art: a number of frames shown at fps, looping or once.</summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once
	}

	public string name = "";
	public int frames = 1;
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;

	/// <summary>Length of one pass in seconds.</summary>
	public float Duration
	{
		get { return fps > 0f ? frames / fps : 0f; }
	}
}

/// <summary>
/// Plays the clips of its list by name. Update advances the clip by Time.deltaTime; a Once clip
/// stops on its last frame and raises AnimationCompleted.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>Host hook: the object's clips (placeholder art set by the scene).</summary>
	public List<tk2dSpriteAnimationClip> Clips = new List<tk2dSpriteAnimationClip>();

	[NonSerialized]
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip _currentClip;
	private float _clipTime;
	private bool _playing;

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in Clips)
		{
			if (clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}

	/// <summary>Plays the named clip from its start, unless that clip is already playing.</summary>
	public void Play(string name)
	{
		if (_playing && _currentClip != null && _currentClip.name == name)
		{
			return;
		}
		PlayFrom(name, 0f);
	}

	/// <summary>Plays the current clip (else the first of the list) from clipStartTime seconds.</summary>
	public void PlayFrom(float clipStartTime)
	{
		tk2dSpriteAnimationClip clip = _currentClip;
		if (clip == null && Clips.Count > 0)
		{
			clip = Clips[0];
		}
		if (clip == null)
		{
			Debug.LogWarning("tk2dSpriteAnimator: no clip to play on " + name);
			return;
		}
		Begin(clip, clipStartTime);
	}

	public void PlayFrom(string name, float clipStartTime)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			Debug.LogWarning("tk2dSpriteAnimator: unable to find clip named '" + name + "' on " + this.name);
			return;
		}
		Begin(clip, clipStartTime);
	}

	/// <summary>Shows frame currFrame (0-based) of the current clip; playing goes on from there.</summary>
	public void SetFrame(int currFrame)
	{
		if (_currentClip == null)
		{
			return;
		}
		int frame = Math.Max(0, Math.Min(currFrame, _currentClip.frames - 1));
		_clipTime = _currentClip.fps > 0f ? frame / _currentClip.fps : 0f;
	}

	public void Stop()
	{
		_playing = false;
	}

	public bool IsPlaying(string name)
	{
		return _playing && _currentClip != null && _currentClip.name == name;
	}

	private void Begin(tk2dSpriteAnimationClip clip, float clipStartTime)
	{
		_currentClip = clip;
		_clipTime = Math.Max(0f, clipStartTime);
		_playing = true;
	}

	private void Update()
	{
		if (!_playing || _currentClip == null)
		{
			return;
		}
		_clipTime += Time.deltaTime;
		if (_currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
		{
			float duration = _currentClip.Duration;
			if (_clipTime >= duration)
			{
				_clipTime = duration;
				_playing = false;
				tk2dSpriteAnimationClip finished = _currentClip;
				if (AnimationCompleted != null)
				{
					AnimationCompleted(this, finished);
				}
			}
		}
		else
		{
			float duration = _currentClip.Duration;
			if (duration > 0f && _clipTime >= duration)
			{
				_clipTime %= duration;
			}
		}
	}
}

/// <summary>
/// A button. Its events and its Inspector messages (sent to sendMessageTarget with the item as
/// argument) fire when the host presses it with SimulateClick.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	[field: NonSerialized]
	public event Action OnDown;
	[field: NonSerialized]
	public event Action OnClick;
	[field: NonSerialized]
	public event Action OnRelease;
	[field: NonSerialized]
	public event Action<tk2dUIItem> OnDownUIItem;

	/// <summary>
	/// Host hook: a press and release on the item. Raises OnDown/OnDownUIItem and sends the down
	/// message, then OnRelease and the up message, then OnClick and the click message. An item that
	/// is inactive or disabled takes no touch.
	/// </summary>
	public void SimulateClick()
	{
		if (!gameObject.activeInHierarchy || !enabled)
		{
			Debug.LogWarning("tk2dUIItem: " + name + " is not active, press ignored");
			return;
		}
		if (OnDown != null)
		{
			OnDown();
		}
		if (OnDownUIItem != null)
		{
			OnDownUIItem(this);
		}
		Send(SendMessageOnDownMethodName);

		if (OnRelease != null)
		{
			OnRelease();
		}
		Send(SendMessageOnUpMethodName);

		if (OnClick != null)
		{
			OnClick();
		}
		Send(SendMessageOnClickMethodName);
	}

	private void Send(string methodName)
	{
		if (sendMessageTarget == null || string.IsNullOrEmpty(methodName))
		{
			return;
		}
		sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
	}
}
