/// <summary>
/// Five lowercase string constants naming match statuses, with no behavior.
/// </summary>
public sealed class TTMatchStatus {
	public const string CREATED	= "created";
	public const string PENDING	= "pending";
	public const string CANCELLED	= "cancelled";
	public const string ENDED	= "ended";
	public const string VIEWED	= "viewed";
}
