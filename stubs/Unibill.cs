// Stand-in for the Unibill in-app billing plug-in (Unibiller, PurchasableItem, UnibillState).
// There is no store and no money: every purchase answers unpaid (onPurchaseFailed)
// and nothing is granted. The inventory is read from the text asset
// "unibillInventory.json" (src/Resources/unibillInventory.json.txt):
// { "items": [ { "id", "name", "localizedPriceString", ... }, ... ] },
// kept in file order because the shop code indexes AllPurchasableItems.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedPriceString { get; private set; }

	internal PurchasableItem (string id, string name, string localizedPriceString)
	{
		Id = id;
		this.name = name;
		this.localizedPriceString = localizedPriceString;
	}
}

public class Unibiller
{
	const string InventoryAsset = "unibillInventory.json";

	static PurchasableItem[] items;
	static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int> ();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;
#pragma warning disable 0067 // no store: nothing is ever cancelled, refunded or restored
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;
#pragma warning restore 0067

	// The inventory in file order; empty until Initialise has read it.
	public static PurchasableItem[] AllPurchasableItems {
		get {
			return items ?? new PurchasableItem[0];
		}
	}

	// Reads the inventory (once; later calls keep the same items) and raises onBillerReady.
	public static void Initialise ()
	{
		if (items != null) {
			Debug.Log ("Unibiller.Initialise: already initialised, " + items.Length + " items");
			RaiseBillerReady (UnibillState.SUCCESS);
			return;
		}

		TextAsset asset = Resources.Load<TextAsset> (InventoryAsset);
		if (asset == null) {
			Debug.LogError ("Unibiller.Initialise: inventory " + InventoryAsset + " not found");
			RaiseBillerReady (UnibillState.CRITICAL_ERROR);
			return;
		}

		List<PurchasableItem> loaded = new List<PurchasableItem> ();
		bool hadErrors = false;
		try {
			JsonArray entries = JsonNode.Parse (asset.text) ["items"].AsArray ();
			HashSet<string> seen = new HashSet<string> ();
			for (int i = 0; i < entries.Count; i++) {
				JsonNode entry = entries [i];
				string id = Text (entry, "id");
				if (string.IsNullOrEmpty (id) || !seen.Add (id)) {
					Debug.LogWarning ("Unibiller.Initialise: inventory entry " + i + " has no id or a repeated one, skipped");
					hadErrors = true;
					continue;
				}
				loaded.Add (new PurchasableItem (id, Text (entry, "name"), Text (entry, "localizedPriceString")));
			}
		} catch (Exception e) {
			Debug.LogError ("Unibiller.Initialise: unreadable inventory: " + e.Message);
			RaiseBillerReady (UnibillState.CRITICAL_ERROR);
			return;
		}

		items = loaded.ToArray ();
		Debug.Log ("Unibiller.Initialise: " + items.Length + " items");
		RaiseBillerReady (hadErrors ? UnibillState.SUCCESS_WITH_ERRORS : UnibillState.SUCCESS);
	}

	// No billing service: the attempt is printed and answered as failed, unpaid.
	public static void initiatePurchase (PurchasableItem purchasable)
	{
		Debug.Log ("Unibiller.initiatePurchase " + purchasable.Id + " " + purchasable.localizedPriceString + ": no billing service, unpaid");
		if (onPurchaseFailed != null) {
			onPurchaseFailed (purchasable);
		}
	}

	public static int GetPurchaseCount (PurchasableItem item)
	{
		return GetPurchaseCount (item.Id);
	}

	public static int GetPurchaseCount (string purchasableId)
	{
		int count;
		return purchaseCounts.TryGetValue (purchasableId, out count) ? count : 0;
	}

	public static void clearTransactions ()
	{
		Debug.Log ("Unibiller.clearTransactions");
		purchaseCounts.Clear ();
	}

	// TEST HOOK ONLY: no run or host calls this. Records one purchase of the
	// item with this id and raises onPurchaseComplete, as a paid store would.
	public static void TestCompletePurchase (string id)
	{
		PurchasableItem item = Array.Find (items, i => i.Id == id);
		purchaseCounts [id] = GetPurchaseCount (id) + 1;
		Debug.Log ("Unibiller.TestCompletePurchase " + id);
		if (onPurchaseComplete != null) {
			onPurchaseComplete (item);
		}
	}

	static string Text (JsonNode entry, string key)
	{
		JsonNode value = entry == null ? null : entry [key];
		return value == null ? null : value.GetValue<string> ();
	}

	static void RaiseBillerReady (UnibillState state)
	{
		if (onBillerReady != null) {
			onBillerReady (state);
		}
	}
}
