/*
 * Copies a shop item's description into the tk2dTextMesh on the same GameObject.
 */
using UnityEngine;

public class ItemDetailTextScript : MonoBehaviour {

	public ItemDetailTextScript () {
	}
	
	public void UpdateItem(ShopItem data){
		tk2dTextMesh textObject = GetComponent<tk2dTextMesh>();
		textObject.text = data.description.ToString ();
	}
}
