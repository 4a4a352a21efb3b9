/// <summary>
/// Data holder for a request for a quantity of a TTInventory item between two TTFriend parties;
/// ToString prints the item, quantity, status and extras but neither party.
/// </summary>
public class TTRequest
{
	public TTRequest ()
	{
	}

	public string ObjectID { get; set; }

	public TTInventory Item { get; set; }

	public TTFriend Sender { get; set; }

	public TTFriend Giver { get; set; }

	public int Quantity { get; set; }

	public string Status { get; set; }

	public string ExtraParams { get; set; }

	public override string ToString ()
	{
		return string.Format ("[TTRequest: ObjectID={0}, Item={1}, Quantity={2}, Status={3}, ExtraParams={4}]", ObjectID, Item, Quantity, Status, ExtraParams);
	}
}
