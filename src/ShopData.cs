/*
 * Builds the shop catalog as a list of ShopItem, then marks which entries the player already owns
 * from PlayerInfo's levels and inventory. Init runs on Start and again on ReloadData. Each run
 * builds a new list, so flags set on the old items are dropped. Flags are applied by list
 * position, not by item id, so the Add order below is a fixed layout that the loops depend on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopData : MonoBehaviour {
	public List<ShopItem> itemList;
    private static ShopData instance;

	public string _unicornHorn= "UnicornHorn";
	public string _bullet= "Bullet";
	public string _extraLife= "ExtraLife";
	public string _fireRate= "fire";
	public string _dash1= "Dash1";
	public string _dash2= "Dash2";
	public string _dash3= "Dash3";

    public static ShopData Instance
    {
        get
        { 
			return instance;
        }
    }
	
	void Awake()
	{
		instance = this;
	}

	void Start(){
		Init ();
	}
	
	public void ReloadData(){
		Init ();
	}

	private void Init(){
		itemList = new List<ShopItem> ();	
		Debug.Log ("Init Shop Data ");
		// Index map: 0-2 hold ids 19-21, 3-8 bullet damage ids 1-6, 9-11 fire rate, 12-14 pegacorn
		// duration, 15-17 dash stages, 18 extra hearts, 19 goo, 20 fairies, and 21-25 power-up
		// duration ids 22-26.
		itemList.Add(new ShopItem(19,0.99f, "10.000 COINS","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(20,3.99f, "50.000 COINS","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(21,5.99f, "100.000 COINS","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(1,500f, "BULLET DAMAGE LVL 1","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(2,2000, "BULLET DAMAGE LVL 2","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(3,5000, "BULLET DAMAGE LVL 3","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(4,10000, "BULLET DAMAGE LVL 4","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(5,20000, "BULLET DAMAGE LVL 5","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(6,50000, "BULLET DAMAGE LVL 6","Upgrade Bullet Damage")); 

		itemList.Add(new ShopItem(7,1000f, "FIRE RATE LVL 1","Increase Fire Rate ")); 
		itemList.Add(new ShopItem(8,5000, "FIRE RATE LVL 2","Increase Fire Rate ")); 
		itemList.Add(new ShopItem(9,10000, "FIRE RATE LVL 3","Increase Fire Rate ")); 

		itemList.Add(new ShopItem(10,5000, "PEGACORN DURATION LVL 1","Pegacorn Duration 7sec")); 
		itemList.Add(new ShopItem(11,10000, "PEGACORN DURATION LVL 2","Pegacorn Duration 10sec")); 
		itemList.Add(new ShopItem(12,20000, "PEGACORN DURATION LVL 3","Pegacorn Duration 15sec")); 

		// The five-argument constructor stores the current PlayerInfo count in own.
		itemList.Add(new ShopItem(13,10000f, "DASH TO STAGE 1","Start from 1000m",PlayerInfo.Instance.dash1)); 
		itemList.Add(new ShopItem(14,20000, "DASH TO STAGE 2","Start from 2000m",PlayerInfo.Instance.dash2)); 
		itemList.Add(new ShopItem(15,50000, "DASH TO STAGE 3","Start from 3000m",PlayerInfo.Instance.dash3)); 

		itemList.Add(new ShopItem(16,10000, "BUY 5 EXTRA HEART","Revive ",PlayerInfo.Instance.extraLife)); 
		itemList.Add(new ShopItem(17,5000f, "BUY 5 UNICORN GOO", string.Empty,PlayerInfo.Instance.unicornGoo)); 
		itemList.Add(new ShopItem(18,10000, "BUY FAIRIES TO ASSIST", string.Empty)); 
		itemList.Add(new ShopItem(22,500f, "POWER UP EFFECT +5 SEC","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(23,2000f, "POWER UP EFFECT +10 SEC","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(24,5000f, "POWER UP EFFECT +15 SEC","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(25,10000f, "POWER UP EFFECT +20 SEC","Upgrade Bullet Damage")); 
		itemList.Add(new ShopItem(26,20000f, "POWER UP EFFECT +25 SEC","Upgrade Bullet Damage")); 

		// A level of n marks the first n items of a row as bought. For example,
		// powerUpDurationLevel 2 marks indices 21 and 22 and leaves 23 to 25 unbought. The next
		// three loops apply the same rule to their own rows.
		for(int i=21; i<26; i++){
	     	if(PlayerInfo.Instance.powerUpDurationLevel>(i-21)){
				itemList[i].isBought=true;
			}else{
				itemList[i].isBought=false;
			}
		}

		for(int i=3; i<9; i++){
	     	if(PlayerInfo.Instance.bulletDamageLevel>(i-3)){
				itemList[i].isBought=true;
			}else{
				itemList[i].isBought=false;
			}
		}

		for(int i=9; i<12; i++){
	     	if(PlayerInfo.Instance.fireRateLevel>(i-9)){
				itemList[i].isBought=true;
			}else{
				itemList[i].isBought=false;
			}
		}

		for(int i=12; i<15; i++){
	     	if(PlayerInfo.Instance.pegacornDurationLevel>(i-12)){
				itemList[i].isBought=true;
			}else{
				itemList[i].isBought=false;
			}
		}

		// Dash stages are equipable, and only the one stored in dash1 shows as bought. A dash1
		// outside 0 to 3 leaves all three at the new items' default of false.
		itemList[15].isEquipable=true;
		itemList[16].isEquipable=true;
		itemList[17].isEquipable=true;

		switch (PlayerInfo.Instance.dash1){
			case 0: 
				itemList[15].isBought =false;
				itemList[16].isBought =false;
				itemList[17].isBought =false;
			break;
			case 1: 
				itemList[15].isBought =true;
				itemList[16].isBought =false;
				itemList[17].isBought =false;
			break;
			case 2: 
				itemList[15].isBought =false;
				itemList[16].isBought =true;
				itemList[17].isBought =false;
			break;
			case 3: 
				itemList[15].isBought =false;
				itemList[16].isBought =false;
				itemList[17].isBought =true;
			break;
		}
		// The goo entry counts as bought while the player holds at least 5 goo, and the fairy
		// entry while any fairy remains.
		if(PlayerInfo.Instance.unicornGoo>=5){
			Debug.Log("goo Already purchased");
			itemList[19].isBought=true;

		}else{
			Debug.Log("goo not purchased");
			itemList[19].isBought=false;
		}
		itemList[20].isEquipable=true;
		if(PlayerInfo.Instance.fairy>0){
			itemList[20].isBought=true;
		}else{
			itemList[20].isBought=false;
		}
	}
}
