// Stand-in for iTween (tweening library) and iTweenPath (named paths edited in the scene).
// Only moves: MoveTo along a path or to a position, MoveBy an amount, with a timed ease, local
// or world space, looping, an oncomplete message; Stop per target; global Pause/Resume.
// Path points are level data held in scenes, so the scene registers them with iTweenPath.Register.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tween: a component that MoveTo/MoveBy add to the target, moving it in Update by
/// Time.deltaTime. A new move on a target replaces the one it had.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	private static bool _paused;

	// Points the target passes through, from where it stood when the tween began.
	private Vector3[] _points;
	private float[] _lengths;
	private float _totalLength;
	private bool _isLocal;
	private float _time;
	private float _elapsed;
	private EaseType _easeType = EaseType.easeOutExpo;
	private LoopType _loopType = LoopType.none;
	private bool _reverse;
	private string _onComplete;
	private GameObject _onCompleteTarget;
	private bool _done;

	/// <summary>True while all tweens are held by Pause.</summary>
	public static bool IsPaused
	{
		get { return _paused; }
	}

	/// <summary>Key/value pairs into a Hashtable (keys lower-cased, as iTween reads them).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves target to "position", or along "path" (from where it stands through each point), in
	/// "time" seconds with "easetype"; "islocal" moves localPosition; "oncomplete" is sent to
	/// "oncompletetarget" (else target) at the end.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null)
		{
			return;
		}
		bool isLocal = GetBool(args, "islocal");
		Transform t = target.transform;
		Vector3 start = isLocal ? t.localPosition : t.position;
		List<Vector3> points = new List<Vector3>();
		points.Add(start);
		if (args.ContainsKey("path"))
		{
			Vector3[] path = args["path"] as Vector3[];
			if (path == null)
			{
				Transform[] nodes = args["path"] as Transform[];
				if (nodes != null)
				{
					path = new Vector3[nodes.Length];
					for (int i = 0; i < nodes.Length; i++)
					{
						path[i] = isLocal ? nodes[i].localPosition : nodes[i].position;
					}
				}
			}
			if (path == null)
			{
				Debug.LogError("iTween: MoveTo on " + target.name + " has no path (null), nothing moves");
				return;
			}
			points.AddRange(path);
		}
		else if (args.ContainsKey("position"))
		{
			points.Add(ToVector3(args["position"]));
		}
		else
		{
			Debug.LogError("iTween: MoveTo on " + target.name + " needs a path or a position");
			return;
		}
		Launch(target, args, points.ToArray(), isLocal, LoopType.none);
	}

	/// <summary>Moves target's localPosition by "amount" in "time" seconds, with "looptype".</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		if (target == null || args == null)
		{
			return;
		}
		Vector3 start = target.transform.localPosition;
		Vector3 amount = args.ContainsKey("amount") ? ToVector3(args["amount"]) : Vector3.zero;
		LoopType loop = LoopType.none;
		if (args.ContainsKey("looptype"))
		{
			object value = args["looptype"];
			if (value is LoopType)
			{
				loop = (LoopType)value;
			}
			else if (value != null)
			{
				Enum.TryParse(value.ToString(), true, out loop);
			}
		}
		Launch(target, args, new Vector3[] { start, start + amount }, true, loop);
	}

	/// <summary>Removes the target's tweens; their oncomplete is not sent.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish();
		}
	}

	/// <summary>Holds every tween where it is.</summary>
	public static void Pause()
	{
		_paused = true;
	}

	public static void Resume()
	{
		_paused = false;
	}

	/// <summary>Host hook: drops the global pause (tweens themselves go with their objects).</summary>
	public static void Clear()
	{
		_paused = false;
	}

	private static void Launch(GameObject target, Hashtable args, Vector3[] points, bool isLocal, LoopType loop)
	{
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween._points = points;
		tween._isLocal = isLocal;
		tween._time = args.ContainsKey("time") ? ToFloat(args["time"]) : 1f;
		tween._easeType = GetEase(args);
		tween._loopType = loop;
		tween._onComplete = args.ContainsKey("oncomplete") ? args["oncomplete"] as string : null;
		if (args.ContainsKey("oncompletetarget"))
		{
			tween._onCompleteTarget = args["oncompletetarget"] as GameObject;
		}
		tween.Measure();
	}

	private void Measure()
	{
		_lengths = new float[_points.Length];
		_totalLength = 0f;
		for (int i = 1; i < _points.Length; i++)
		{
			_totalLength += Vector3.Distance(_points[i - 1], _points[i]);
			_lengths[i] = _totalLength;
		}
	}

	private void Update()
	{
		if (_done || _paused || _points == null)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		float percent = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		float eased = Ease(_easeType, _reverse ? 1f - percent : percent);
		Apply(eased);
		if (percent < 1f)
		{
			return;
		}
		switch (_loopType)
		{
			case LoopType.loop:
				_elapsed = 0f;
				Apply(Ease(_easeType, 0f));
				break;
			case LoopType.pingPong:
				_elapsed = 0f;
				_reverse = !_reverse;
				break;
			default:
				Complete();
				break;
		}
	}

	/// <summary>Puts the target at fraction p (0..1, may overshoot) of the way along its points.</summary>
	private void Apply(float p)
	{
		Vector3 position;
		if (_points.Length == 1 || _totalLength <= 0f)
		{
			position = _points[_points.Length - 1];
		}
		else if (_points.Length == 2)
		{
			position = _points[0] + (_points[1] - _points[0]) * p;
		}
		else
		{
			float distance = Mathf.Clamp01(p) * _totalLength;
			int i = 1;
			while (i < _points.Length - 1 && _lengths[i] < distance)
			{
				i++;
			}
			float segment = _lengths[i] - _lengths[i - 1];
			float f = segment > 0f ? (distance - _lengths[i - 1]) / segment : 1f;
			position = _points[i - 1] + (_points[i] - _points[i - 1]) * f;
		}
		if (_isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	private void Complete()
	{
		GameObject receiver = _onCompleteTarget != null ? _onCompleteTarget : gameObject;
		string message = _onComplete;
		Finish();
		if (!string.IsNullOrEmpty(message) && receiver != null)
		{
			receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Finish()
	{
		if (_done)
		{
			return;
		}
		_done = true;
		Destroy(this);
	}

	// A tween on an object that goes inactive ends there (no oncomplete).
	private void OnDisable()
	{
		Finish();
	}

	private static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInSine:
				return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine:
				return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine:
				return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return -t * (t - 2f);
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeInCubic:
				return t * t * t;
			case EaseType.easeOutCubic:
				return 1f + (t - 1f) * (t - 1f) * (t - 1f);
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
			default:
				// Other eases run linear here.
				return t;
		}
	}

	private static EaseType GetEase(Hashtable args)
	{
		if (!args.ContainsKey("easetype"))
		{
			return EaseType.easeOutExpo;
		}
		object value = args["easetype"];
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		EaseType parsed;
		if (value != null && Enum.TryParse(value.ToString(), true, out parsed))
		{
			return parsed;
		}
		return EaseType.linear;
	}

	private static bool GetBool(Hashtable args, string key)
	{
		if (!args.ContainsKey(key) || args[key] == null)
		{
			return false;
		}
		object value = args[key];
		if (value is bool)
		{
			return (bool)value;
		}
		bool parsed;
		return bool.TryParse(value.ToString(), out parsed) && parsed;
	}

	private static float ToFloat(object value)
	{
		return value == null ? 0f : Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	private static Vector3 ToVector3(object value)
	{
		if (value is Vector3)
		{
			return (Vector3)value;
		}
		if (value is Vector2)
		{
			Vector2 v = (Vector2)value;
			return new Vector3(v.x, v.y, 0f);
		}
		Transform t = value as Transform;
		if (t != null)
		{
			return t.position;
		}
		return Vector3.zero;
	}
}

/// <summary>
/// Named paths. In Unity they are components placed in the scene; here the scene registers each
/// name with its points.
/// </summary>
public class iTweenPath : MonoBehaviour
{
	private static readonly Dictionary<string, Vector3[]> _paths = new Dictionary<string, Vector3[]>();

	/// <summary>A copy of the named path's points, or null (with an error) if none is registered.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		Vector3[] nodes;
		if (requestedName != null && _paths.TryGetValue(requestedName, out nodes))
		{
			return (Vector3[])nodes.Clone();
		}
		Debug.LogError("iTweenPath: no path named " + requestedName);
		return null;
	}

	/// <summary>Host hook: registers (or replaces) a path.</summary>
	public static void Register(string name, Vector3[] nodes)
	{
		_paths[name] = (Vector3[])nodes.Clone();
	}

	/// <summary>Host hook: forgets every path.</summary>
	public static void Clear()
	{
		_paths.Clear();
	}
}
