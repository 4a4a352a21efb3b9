/*
 * Shrink effect. Each time the object is enabled it resets its scale to one and shrinks it over
 * duration seconds by 1 minus the animationCurve value. It then returns the object to its pool
 * through Recycle.
 */
using System.Collections;
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public AnimationCurve animationCurve;

	public float duration;

	public Explosion()
	{
	}

	private void OnEnable()
	{
		base.StartCoroutine(this.Shrink());
	}

	private IEnumerator Shrink()
	{
		base.transform.localScale = Vector3.one;
		float elapsed = 0f;
		while (elapsed < this.duration)
		{
			// Example: if the curve gives 0.25 at the halfway point, the scale is 0.75. If
			// duration is 0, the loop never runs and the object is recycled at once.
			float scale = 1f - this.animationCurve.Evaluate(elapsed / this.duration);
			base.transform.localScale = new Vector3(scale, scale, scale);
			elapsed += Time.deltaTime;
			yield return 0;
		}
		this.Recycle<Explosion>();
		yield break;
	}
}
