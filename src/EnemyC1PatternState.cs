/*
 * Makes an enemy fall down the screen on every unpaused frame, and on a coin flip plays its appear
 * animation after a short random delay. OnEnter resets the animation and calls StartAppears, which
 * may start the Appears coroutine. OnUpdate moves the entity until it drops past y -900, then
 * recycles it.
 */
using UnityEngine;

using System.Collections;
[System.Serializable]
public class EnemyC1PatternState : FSMState
{
    [System.NonSerialized]
    public EntityClass enemy;
    bool _inPosition = false;
    Bezier bz;
    float t;
	TTCoroutineBase crAppear;
	Vector3 _top;
	float _appearsCountDown = 2f;
	string _appearAnimationName = "EnemyC1_Fly";


    public override void OnEnter()
    {
		_top = new Vector3 (0, 0, -0.001f);			  
        enemy.DestroyCoroutine();
		// The delay is drawn between 0.1 and 1.2 seconds and is read by Appears when it yields.
		_appearsCountDown = Random.Range (0.1f,1.2f);
		enemy.ResetAnimation(_appearAnimationName);
		StartAppears ();
    }
    void OnEnabled()
    {
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
    }
    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;

    }

    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.Pause:
                break;
            case GameController.GameState.InGame:
                break;
            case GameController.GameState.EndGame:
                break;
        }
    }

	void StartAppears()
	{
		if (crAppear != null) {
			TTCoroutineManager.DestroyCoroutine (crAppear);
		}
		float rnd = Random.Range (0f, 1000);
		// This passes about half the time. Otherwise this entry never plays the appear animation
		// and never sets OnScreen.
		if (rnd<500f) {
			crAppear=TTCoroutineManager.StartCoroutine (Appears ());
		}
		
	}
	IEnumerator Appears()
	{		
		yield return new TTCoroutineManager.WaitForSeconds (_appearsCountDown);		
		enemy.StartAppearAnimation(_appearAnimationName);
		enemy.OnScreen = true;
	}
	
    void SetShootParameterA()
    {
		
    }
    void SetShootParameterB()
    {		
    }
    public void setPath(int type)
    {

    	
    }
    void setPathA(int type)
    {
    }
	
    public void removeItween()
    {

    }
    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
		if(GameController.IsPause){
			return;
		}		
		if (enemy.transform.position.y > -900f) {
			// The entity moves along its local down axis by Speed times deltaTime, plus _top. _top
			// is a z step of -0.001 per frame that is not scaled by time, so 60 frames shift z by
			// 0.06.
			enemy.transform.position += _top + enemy.transform.up * -1f * (GameController.Speed * Time.deltaTime);
		} else {
			enemy.RecycleEntity();
		}


    }

    public override void OnCoroutineUpdate()
    {
    }


}
