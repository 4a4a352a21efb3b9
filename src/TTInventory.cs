/*
 * Holds an inventory item read from a JSON object. The constructor copies _id, name, status,
 * description and the nested game._id into the properties, while the empty constructor leaves them
 * all null.
 */
using LitJson;

public class TTInventory
{
	public TTInventory (string json)
	{
		JsonData data = JsonMapper.ToObject (json);

		ObjectID = (string)data ["_id"];
		Name = (string)data ["name"];
		Status = (string)data ["status"];
		Description = (string)data ["description"];

		GameID = (string)data ["game"] ["_id"];
	}

	public TTInventory ()
	{
	}

	public string ObjectID { get; set; }

	public string Name { get; set; }

	public string Status { get; set; }

	public string Description { get; set; }

	public string GameID { get; set; }

	public override string ToString ()
	{
		return string.Format ("[TTInventory: ObjectID={0}, Status={1}, Description={2}, GameID={3}]", ObjectID, Status, Description, GameID);
	}
}
