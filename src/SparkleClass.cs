/*
 * Restarts its movie clip from frame 1 each time the bullet-spawn event fires. The clip is fetched
 * in Start, while the subscription is made in OnEnable.
 */
using UnityEngine;
using pumpkin.display;
public class SparkleClass : MonoBehaviour
{
    MovieClip _mv;
	// Use this for initialization
	void Start () {
        _mv = GetComponent<MovieClipBehaviour>().movieClip;
	}
    void OnEnable()
    {
        EventsManager.onUpdateSpawnBulletEvent +=HandleonUpdateSpawnBulletEvent;
    }
    void OnDisable()
    {
        EventsManager.onUpdateSpawnBulletEvent -=HandleonUpdateSpawnBulletEvent;
    }

    void HandleonUpdateSpawnBulletEvent()
    {
        _mv.gotoAndPlay(1);
    }
}
