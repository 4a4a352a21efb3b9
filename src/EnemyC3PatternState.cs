/*
 * Drops an enemy down the screen on every unpaused frame, and about half the time shows it with an
 * appear animation after a short random delay. OnEnter resets the animation and calls
 * StartAppears, which may start Appears. OnUpdate keeps moving the entity until it falls below y
 * -900, then recycles it.
 */
using UnityEngine;

using System.Collections;
[System.Serializable]
public class EnemyC3PatternState : FSMState
{
    [System.NonSerialized]
    public EntityClass enemy;
    bool _inPosition = false;
    Bezier bz;
    float t;
	TTCoroutineBase crAppear;
	Vector3 _top;
	float _appearsCountDown = 0.5f;
	string _appearAnimationName = "EnemyC3_Fly";


    public override void OnEnter()
    {
		_top = new Vector3 (0, 0, -0.001f);			  
        enemy.DestroyCoroutine();
		// The delay falls between 0.5 and 0.8 seconds and is consumed by Appears.
		_appearsCountDown = Random.Range (0.5f,0.8f);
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
		// About half of entries pass this. The rest never run Appears, so they get no appear
		// animation, no OnScreen and no IsDead reset.
		if (rnd<500f) {
			crAppear=TTCoroutineManager.StartCoroutine (Appears ());
		}
		
	}
	IEnumerator Appears()
	{
		// IsDead is reset before the delay, and only in entries that passed the roll.
		enemy.IsDead = false;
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
			// Moves along the local down axis by Speed times deltaTime each frame, so movement
			// tracks elapsed time rather than frame count.
			enemy.transform.position += enemy.transform.up * -1f * (GameController.Speed * Time.deltaTime);
		} else {
			enemy.RecycleEntity();
		}
    }

    public override void OnCoroutineUpdate()
    {
    }


}
