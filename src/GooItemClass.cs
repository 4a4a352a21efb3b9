/*
 * Marks the pickup as GogeHealth by setting _type before ItemClass's Start runs.
 */
using UnityEngine;
public class GooItemClass : ItemClass
{
    // Use this for initialization
    protected override void Start()
    {
        _type = (int)GameController.PowerUpType.GogeHealth;
        base.Start();
    }
}
