/*
 * Plays the object's MovieClip from frame 1 when enabled. Once the frame passes 30, it rewinds the
 * clip to frame 1 and recycles the object.
 */
using UnityEngine;

public class ExplotionClass : MonoBehaviour
{
    private MovieClipBehaviour _mv;

    public ExplotionClass()
    {
    }

    private void Start()
    {
        this._mv = base.GetComponent<MovieClipBehaviour>();
    }

    private void OnEnable()
    {
        // Fetched again here because Unity calls OnEnable before Start on first activation, so _mv
        // would otherwise still be null.
        this._mv = base.GetComponent<MovieClipBehaviour>();
        this._mv.movieClip.gotoAndPlay(1);
    }

    private void Update()
    {
        if (this._mv.movieClip.currentFrame > 30)
        {
            this._mv.movieClip.gotoAndStop(1);
            this.Recycle<ExplotionClass>();
        }
    }
}
