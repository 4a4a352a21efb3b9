using UnityEngine;

/// <summary>
/// Adds nothing to shopItemClass. Start only calls the base, so the entry begins collapsed.
/// </summary>
public class shopItemUpgrade : shopItemClass 
{
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}
}
