/*
 * Holds one shop entry: id, price, texts, an owned count, and lock, bought and equip flags.
 * BuyItem sets isBought only for ids below 19. IsAffordable compares price with PlayerInfo gold
 * and returns true on an exact match.
 */
using UnityEngine;

public class ShopItem{
	public int id;
	public string name;
	public string description;
	public bool isLocked;
	public bool isBought;
	public int own;
	public float price;
	public bool isEquipable;
	
	public ShopItem(int id, float price, string name, string description){
		this.id = id;
		this.name = name;
		this.price = price;
		this.description = description;
		// These assign the fields to themselves, so both stay false.
		isBought = isBought;
		isLocked = isLocked;
	}
	public ShopItem(int id, float price, string name, string description, int count){
		this.id = id;
		this.name = name;
		this.price = price;
		this.description = description;
		isBought = isBought;
		isLocked = isLocked;
		own =count;
	}
	public ShopItem(int id, float price, string name){
		this.id = id;
		this.name = name;
		this.price = price;
		this.description = "very niceee";
		isBought = false;
		isLocked = false;
	}
	
	public void UnlockItem(){
		isLocked = false;
	}
	
	public void BuyItem(){
		if(id<19)
		isBought = true;
	}
	
	public bool IsAffordable(){
		if(PlayerInfo.Instance.gold >= price){
			return true;
		}
		return false;
	}
}
