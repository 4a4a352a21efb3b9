/*
 * Component exposing three public ArrayList fields for left, right and road props; none of its
 * methods do anything.
 */
using UnityEngine;
using System.Collections;

public class BackGroundPropClass : MonoBehaviour 
{
    public ArrayList _leftPropList;
    public ArrayList _rightPropList;
    public ArrayList _roadPropList;
    
	public BackGroundPropClass() {}

	void Start () 
	{
	}

	void Update () 
	{
	}
}
