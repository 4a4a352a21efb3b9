/// <summary>
/// Plain data holder for one match between two TTFriend sides, with its leaderboard, each side's
/// integer score, and status, winner and ExtraParams strings; nothing here parses or validates
/// them.
/// </summary>
public class TTMatch
{
	public TTMatch ()
	{
	}

	public string ObjectID { get; set; }

	public TTLeaderboard Leaderboard { get; set; }

	public TTFriend Attacker { get; set; }

	public TTFriend Defender { get; set; }

	public string Status { get; set; }

	public int AttackerScore { get; set; }

	public int DefenderScore { get; set; }

	public string Winner { get; set; }

	public string ExtraParams { get; set; }

	public override string ToString ()
	{
		return string.Format ("[TTMatch: ObjectID={0}, Leaderboard={1}, Attacker={2}, Defender={3}, Status={4}, AttackerScore={5}, DefenderScore={6}, Winner={7}, ExtraParams={8}]", ObjectID, Leaderboard, Attacker, Defender, Status, AttackerScore, DefenderScore, Winner, ExtraParams);
	}
}
