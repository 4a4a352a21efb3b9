/*
 * On start, flashes the object's movie clip between white and red every 0.05 seconds until 5
 * seconds' worth of intervals have been counted, about 100 switches, then restores white. It also
 * logs the clip's color every frame.
 */
using UnityEngine;
using System.Collections;

public class Flicker : MonoBehaviour {

    private MovieClipBehaviour mv;

    Color[] colors = {Color.white, Color.red,};
    public float red = 1.0f;
    public float green;
    public float blue;
    public float alpha = 1.0f;

    /// <summary>
    /// Fetched in Awake so the coroutine started in Start and the logging in Update both find it
    /// set.
    /// </summary>
    public void Awake(){
        mv = GetComponent<MovieClipBehaviour>();
    }

    void Start () {
        StartCoroutine(Flash(5,0.05f));
    }
	
	void Update () {

        Debug.Log("Change Color " + mv.movieClip.colorTransform.r + " , " + mv.movieClip.colorTransform.g + " , " + mv.movieClip.colorTransform.b + " , a " + mv.movieClip.colorTransform.a);
	}

    IEnumerator Flash(float time, float intervalTime)
    {
        float elapsedTime = 0f;
        int index = 0;
        // elapsedTime counts intervals rather than measuring real time, so frame timing can
        // stretch the actual duration.
        while (elapsedTime < time)
        {
            mv.movieClip.colorTransform = colors[index % 2];
            elapsedTime += intervalTime;
            index++;
            yield return new WaitForSeconds(intervalTime);
        }
        mv.movieClip.colorTransform = new Color(1f, 1f, 1f, 1f);
    }
}
