/*
 * Plays the GetItem sprite animation from frame 0 each time the object is enabled, then recycles
 * it once the animation stops. _isDead keeps it from being recycled twice.
 */
using UnityEngine;
public class GetItem : MonoBehaviour
{
    private tk2dSpriteAnimator _anim;
    private bool _isDead;
    void Awake()
    {
    }


    void Start()
    {
        _anim = GetComponent<tk2dSpriteAnimator>();

    }
    void OnEnable()
    {
        _isDead = false;
        _anim = GetComponent<tk2dSpriteAnimator>();
        _anim.Play("GetItem");
        _anim.PlayFrom(0);
    }
    void FixedUpdate()
    {
        if (_isDead) return;
        if (!_anim.IsPlaying("GetItem"))
        {
            _isDead = true;
            this.Recycle();
        }
    }
    void Update()
    {
    }
}
