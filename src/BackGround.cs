/*
 * Component that, on Start, caches its MovieClipBehaviour and that behaviour's root movie clip;
 * its other methods are empty.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {

    private MovieClipBehaviour mv;
    private pumpkin.display.MovieClip mc;

    public BackGround() { }

	void Start () 
	{
        mv    = GetComponent<MovieClipBehaviour>();
        mc     = mv.movieClip;
	}

    public void randomProps()
    {
    }

    public void ChangeTexture()
    {
    }


	void Update () 
	{
	}
}
