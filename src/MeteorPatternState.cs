/*
 * Moves a meteor entity straight along its negative up axis each frame and recycles it once it
 * falls past the entity's recycle area, counting it as avoided. It can also start a coroutine,
 * with a random chance, that plays an appear animation after a delay and marks the meteor as on
 * screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MeteorPatternState : FSMState
{
	private bool _inPosition;
	private Bezier bz;
	private float t;
	
	[System.NonSerialized]
	public EntityClass enemy;
	private TTCoroutineBase crAppear;

	private float _appearsCountDown = 2.0f;
	private string _appearAnimationName = "Meteor";

	public MeteorPatternState ()
	{
	}

	public override void OnEnter ()
	{

	}

	void OnEnabled ()
	{
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}

	void OnDisable ()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}

	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		switch (state) {
		case GameController.GameState.Pause:
			
			break;
		}
	}

	void StartAppears ()
	{
		if (crAppear != null) {
			TTCoroutineManager.DestroyCoroutine (crAppear);
		}
		
		// A value in 0 to 1000 below 500 starts the appear coroutine, which is roughly an even
		// chance.
		float value = Random.Range (0.0f, 1000.0f);
		if (value < 500f) {
			crAppear = TTCoroutineManager.StartCoroutine (Appears ());
		}

	}

	IEnumerator Appears ()
	{
		yield return new TTCoroutineManager.WaitForSeconds (_appearsCountDown);
		enemy.StartAppearAnimation (_appearAnimationName);
		enemy.OnScreen = true;
	}

	void SetShootParameterA ()
	{

	}

	void SetShootParameterB ()
	{

	}

	public void setPath (int type)
	{

	}

	void setPathA (int type)
	{

	}

	public void removeItween ()
	{

	}

	public override void OnExit ()
	{

	}

	public override void OnUpdate ()
	{
		if (GameController.IsPause) {
			return;
		}

		// Motion scales with GameController.Speed and frame time: at speed 100 and a 0.02 s frame
		// the meteor moves 2 units. At y -900 or lower it is recycled instead.
		if (enemy.transform.position.y > enemy.RecycleArea) {
			enemy.transform.position += enemy.transform.up * -1.0f * (GameController.Speed * Time.deltaTime);
		} else {
			Debug.Log ("Remove Meteor Outside Ingame camera");
			GameController.MeteorAvoidCounter++;
			enemy.RecycleEntity ();
		}
	}

	public override void OnCoroutineUpdate ()
	{
	
	}
}
