/*
 * Loops an iTween MoveBy of bounceDistance over bounceTime, using the chosen ease and loop type,
 * while the object is enabled. Awake records the starting local position, and each OnEnable snaps
 * back to it before restarting. This way a bounce interrupted by OnDisable, which stops the tween,
 * does not shift the next one.
 */
using UnityEngine;

public class MoveByObject : MonoBehaviour 
{
    public Vector3 bounceDistance;
    public float bounceTime;
    public iTween.EaseType easeType;
    public iTween.LoopType loopType;

    private GameObject myGameObject;
    private Transform myTransform;
    private Vector3 initialPosition;

    private void Awake() 
    {
        myGameObject = gameObject;
        myTransform = transform;
        initialPosition = myTransform.localPosition;
    }

    private void OnEnable() 
    {
        myTransform.localPosition = initialPosition;
        Bounce();
    }

    private void OnDisable() 
    {
        iTween.Stop(myGameObject);
    }

    private void Bounce() 
    {
        iTween.MoveBy(myGameObject, iTween.Hash(
	                                   "amount", bounceDistance,
	                                   "time", bounceTime,
	                                   "looptype", loopType,
	                                   "easetype", easeType));
    }
}
