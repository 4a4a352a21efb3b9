// Stand-in for iTween (tweening library) and iTweenPath (named paths edited in the scene).
// Only moves: MoveTo along a path or to a position, MoveBy an amount, with a timed ease, local
// or world space, looping (MoveBy's looptype), an oncomplete message; Stop per target; global Pause/Resume.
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
		easeInOutSine,
		easeOutExpo,
		linear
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
	private EaseType _easeType;
	private LoopType _loopType;
	private bool _reverse;
	private string _onComplete;
	private bool _done;

	/// <summary>Key/value pairs into a Hashtable.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Moves target to "position", or along "path" (from where it stands through each point), in
	/// "time" seconds with "easetype"; "islocal" moves localPosition; "oncomplete" is sent to
	/// target at the end.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		bool isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		Transform t = target.transform;
		Vector3 start = isLocal ? t.localPosition : t.position;
		List<Vector3> points = new List<Vector3>();
		points.Add(start);
		if (args.ContainsKey("path"))
		{
			Vector3[] path = (Vector3[])args["path"];
			if (path == null)
			{
				Debug.LogError("iTween: MoveTo on " + target.name + " has no path (null), nothing moves");
				return;
			}
			points.AddRange(path);
		}
		else
		{
			points.Add((Vector3)args["position"]);
		}
		Launch(target, args, points.ToArray(), isLocal);
	}

	/// <summary>Moves target's localPosition by "amount" in "time" seconds, with "looptype".</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		Vector3 start = target.transform.localPosition;
		Launch(target, args, new Vector3[] { start, start + (Vector3)args["amount"] }, true);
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

	private static void Launch(GameObject target, Hashtable args, Vector3[] points, bool isLocal)
	{
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween._points = points;
		tween._isLocal = isLocal;
		tween._time = Convert.ToSingle(args["time"], System.Globalization.CultureInfo.InvariantCulture);
		tween._easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween._onComplete = args["oncomplete"] as string;
		tween._loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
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
		if (_done || _paused)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		float percent = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		Apply(Ease(_easeType, _reverse ? 1f - percent : percent));
		if (percent < 1f)
		{
			return;
		}
		if (_loopType == LoopType.none)
		{
			Complete();
			return;
		}
		_elapsed = 0f;
		_reverse = _loopType == LoopType.pingPong && !_reverse;
	}

	/// <summary>Puts the target at fraction p (0..1) of the way along its points.</summary>
	private void Apply(float p)
	{
		Vector3 position;
		if (_totalLength <= 0f)
		{
			position = _points[_points.Length - 1];
		}
		else if (_points.Length == 2)
		{
			position = _points[0] + (_points[1] - _points[0]) * p;
		}
		else
		{
			float distance = p * _totalLength;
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
		Finish();
		if (_onComplete != null)
		{
			gameObject.SendMessage(_onComplete, SendMessageOptions.DontRequireReceiver);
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
		if (type == EaseType.easeInOutSine)
		{
			return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
		}
		// Other eases run linear here.
		return t;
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
		if (_paths.TryGetValue(requestedName, out nodes))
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
}
