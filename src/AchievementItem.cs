/*
 * Shows one achievement row. SetParameter fills the fixed title, detail and prize text once, and
 * CheckStats later refreshes the progress label, gauge width and status sprite for row i from
 * AchievementManager's shared tables. A tk2dTextMesh change only appears after its Commit call.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
	//Public
	public tk2dTextMesh		_txtTitle;
	public tk2dTextMesh		_txtDetail;
	public tk2dTextMesh		_txtPrize;
	public tk2dTextMesh		_txtProgress;
	public GameObject		_gauge;
	public tk2dSprite		_stats;

	void Start() {
	
	}
	
	//Setting Parameter of Achievement Items
	public void SetParameter(string sTitle, string sDetail, int iPrize)
	{
		_txtTitle.text			= sTitle;
		_txtDetail.text			= sDetail;
		_txtPrize.text			= "Bonus : " + iPrize + " Gold";

		_txtTitle.Commit ();
		_txtDetail.Commit ();
		_txtPrize.Commit ();
	}

	public void CheckStats(int unlocked, int i)
	{
		// Column 1 holds a 1-based type, so type 1 reads counter slot 0, and achievements with
		// equal type read the same counter.
		int iType 			= (int)AchievementManager.AchievementList[i][1];
		float fCounter		= AchievementManager.AchievementCounters[iType-1];
		float fGoal			= (int)AchievementManager.AchievementList[i][6];
	
		Debug.Log("Achievement Title " + (string)AchievementManager.AchievementList[i][2] );
		Debug.Log("Achievement i = " + i);
		Debug.Log("Achievement type =  " + (iType-1) + " Counter " + AchievementManager.AchievementCounters[iType-1] );
		Debug.Log("Achievement Id =  " + i + " Goal " + (int)AchievementManager.AchievementList[i][6] );

		if(AchievementManager.AchievementData[i,1] == 1)
		{
			_txtProgress.text = "Complete";
			_txtProgress.Commit ();
		
			Debug.Log ("Complete !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!  ");
		}
		else
		{
			_txtProgress.text = fCounter + " / " + fGoal;
			_txtProgress.Commit ();
		}

		// Gauge width is progress as a fraction, capped at 1. Counter 3 with goal 10 gives 0.3,
		// and counter 12 gives 1.2, which is cut to 1.
		float scalex = fCounter / fGoal;

		if(scalex >= 1)scalex = 1;
		Debug.Log("scalex  = " +  scalex);
		_gauge.transform.localScale = new Vector3(scalex,1,1);

		// The label written above is replaced here, so the final text, sprite and gauge all follow
		// the unlocked argument. An unlocked row shows a full gauge whatever its counter.
		if(unlocked == 1)
		{
			_stats.SetSprite(6);
			_txtProgress.text = "Complete";
			_txtProgress.Commit ();
		
			Debug.Log ("Complete !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!  ");
			_gauge.transform.localScale = new Vector3(1,1,1);
		}
		else
		{
			_stats.SetSprite(1);
			_txtProgress.text = fCounter + " / " + fGoal;
			_txtProgress.Commit ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}


}
