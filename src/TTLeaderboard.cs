/*
 * Holds a leaderboard definition read from a JSON object. The constructor copies the string
 * fields, the nested game._id, the sort value and the matchmaking flag into the properties.
 */
using LitJson;

public class TTLeaderboard
{
	public TTLeaderboard (string json)
	{
		JsonData data = JsonMapper.ToObject (json);

		ObjectID = (string)data ["_id"];

		Name = (string)data ["name"];
		Description = (string)data ["description"];
		Status = (string)data ["status"];
		GameID = (string)data ["game"] ["_id"];
		// The casts require sort to be a JSON integer and enableMatchmaking a JSON boolean.
		Sort = (int)data ["sort"];
		MatchmakingSupported = (bool)data ["enableMatchmaking"];
	}

	public TTLeaderboard ()
	{
	}

	public string ObjectID { get; set; }

	public string Name { get; set; }

	public string Description { get; set; }

	public string Status { get; set; }

	public int Sort { get; set; }

	public bool MatchmakingSupported { get; set; }

	public string GameID { get; set; }

	public override string ToString ()
	{
		return string.Format ("[TTLeaderboard: ObjectID={0}, Name={1}, Description={2}, Status={3}, Sort={4}, MatchmakingSupported={5}, GameID={6}]", ObjectID, Name, Description, Status, Sort, MatchmakingSupported, GameID);
	}
}
