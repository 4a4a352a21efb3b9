/*
 * Steps one coroutine's enumerator on each manager tick, skipping ticks while a yielded
 * WaitForSeconds still has time left, and marks itself finished when the enumerator ends.
 */
using System.Collections;

/// <summary>
/// The handle of a coroutine run by TTCoroutineManager.
/// </summary>
public class TTCoroutineBase
{
	IEnumerator routine;
	float wait;
	bool started;
	internal bool paused;
	internal bool finished;

	public TTCoroutineBase(IEnumerator routine)
	{
		this.routine = routine;
	}

	internal void Tick(float deltaTime)
	{
		if (finished || paused)
			return;

		if (started) {
			wait -= deltaTime;
			if (wait > 0)
				return;
		}
		started = true;

		if (!routine.MoveNext()) {
			finished = true;
			return;
		}
		TTCoroutineManager.WaitForSeconds waitForSeconds = routine.Current as TTCoroutineManager.WaitForSeconds;
		// Any other yielded value, null included, sets no wait, so the next tick steps again.
		wait = waitForSeconds != null ? waitForSeconds.seconds : 0;
	}
}
