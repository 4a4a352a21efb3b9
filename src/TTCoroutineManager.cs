using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs coroutines that belong to no GameObject, ticked once a frame by a hidden runner object.
/// A new coroutine takes its first step on the next tick, and its waits count the manager's own
/// time, which stands still for a paused coroutine. Each wait lasts at least one tick.
/// </summary>
public static class TTCoroutineManager
{
	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	class Runner : MonoBehaviour
	{
		void Update()
		{
			Tick(Time.deltaTime);
		}
	}

	static Runner runner;
	static List<TTCoroutineBase> coroutines = new List<TTCoroutineBase>();

	public static TTCoroutineBase StartCoroutine(IEnumerator routine)
	{
		if (runner == null)
			runner = new GameObject("TTCoroutineManager").AddComponent<Runner>();

		TTCoroutineBase coroutine = new TTCoroutineBase(routine);
		coroutines.Add(coroutine);
		return coroutine;
	}

	/// <summary>
	/// Null and finished coroutines are ignored.
	/// </summary>
	public static void DestroyCoroutine(TTCoroutineBase coroutine)
	{
		if (coroutine != null)
			coroutine.finished = true;
	}

	public static void DestroyAllCoroutines()
	{
		foreach (TTCoroutineBase coroutine in coroutines)
			coroutine.finished = true;
		coroutines.Clear();
	}

	/// <summary>
	/// Holds the coroutines running now. Those started later run until they are paused again.
	/// </summary>
	public static void PauseAllCoroutines()
	{
		foreach (TTCoroutineBase coroutine in coroutines)
			coroutine.paused = true;
	}

	public static void ResumeAllCoroutines()
	{
		foreach (TTCoroutineBase coroutine in coroutines)
			coroutine.paused = false;
	}

	static void Tick(float deltaTime)
	{
		foreach (TTCoroutineBase coroutine in coroutines.ToArray())
			coroutine.Tick(deltaTime);
		coroutines.RemoveAll(coroutine => coroutine.finished);
	}
}
