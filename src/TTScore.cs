/// <summary>
/// Data holder pairing one TTFriend with an integer score on one TTLeaderboard.
/// </summary>
public class TTScore
{
	public TTScore ()
	{
	}

	public TTLeaderboard Leaderboard { get; set; }

	public TTFriend User { get; set; }

	public int Score { get; set; }

	public override string ToString ()
	{
		return string.Format ("[TTScore: Leaderboard={0}, User={1}, Score={2}]", Leaderboard, User, Score);
	}
}
