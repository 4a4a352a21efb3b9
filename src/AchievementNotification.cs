/*
 * Animates one achievement or mission banner. SetParameter fills in the text and sprite.
 * ShowNotification slides the banner down, holds it, then slides it back up. Finally it raises the
 * finish event that lets AchievementManager show the next banner, and returns itself to its pool.
 */
using UnityEngine;
using System.Collections;


public class AchievementNotification : MonoBehaviour {
	
	public tk2dTextMesh _txtTitle;
	public tk2dTextMesh _txtDetail;

	private int _type = 1;


	void Start () { }

	void OnEnable() { 
		this.transform.position = new Vector3( 4500f, 700f, -110f	); 
	}

	public void ShowNotification() {
		StartCoroutine(performShowAchievement());
	}


	public void SetParameter(string textTitle,string textDetail, int type){
		_type = type;

		// Type 1 means an achievement and uses sprite 28; any other value means a mission and uses
		// sprite 37.
		if(type == 1){
			EventsManager.ShowNewAchievementNotificationMethod(1);

			this.GetComponent<tk2dSprite>().SetSprite(28);
			Debug.Log("++++++============================================================================Koplak");
			PlayerInfo.Instance._gotNewAchievement = 1;
		}else{
			EventsManager.ShowNewMissionNotificationMethod(1);
			this.GetComponent<tk2dSprite>().SetSprite(37);
			PlayerInfo.Instance._gotCompleteNewMission = 1;
		}
		_txtTitle.text = textTitle;
		// Commit applies the new text to the mesh.
		_txtTitle.Commit();
		_txtDetail.text = textDetail;
		_txtDetail.Commit();

	}

	// Update is called once per frame
	void Update () { }

	/// <summary>
	/// Moves down in steps of 5 from y 700 to 450, about 50 steps. It holds for 2.5 seconds, then
	/// moves up in steps of 15 until it is back at y 700 or above.
	/// </summary>
	IEnumerator performShowAchievement(){
		
		while (this.transform.position.y > 450f)
		{
			this.transform.position += new Vector3(0f, -5f, 0f);
			yield return new WaitForSeconds(0.01f);
		}
		this.transform.position = new Vector3(4500f, 450f, -109f);
		yield return new WaitForSeconds(2.5f);
		while (this.transform.position.y < 700f)
		{
			this.transform.position += new Vector3(0f, 15f, 0f);
			yield return new WaitForSeconds(0.01f);
		}
		EventsManager.UpdateAchievementNotificationFinishMethod();
		if (_type == 1) {			
			EventsManager.ShowNewAchievementNotificationMethod( 1 );
			PlayerInfo.Instance._gotNewAchievement = 1;
		}else{
			EventsManager.ShowNewMissionNotificationMethod( 1 );
			PlayerInfo.Instance._gotCompleteNewMission = 1;
		}
		RecycleObject();
	}

	void RecycleObject( )
	{
		this.Recycle();
	}
}
