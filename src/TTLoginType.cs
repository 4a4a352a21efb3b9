/// <summary>
/// The names are keys of the saved social identities, so they must not change.
/// </summary>
public enum TTLoginType
{
	Facebook
}
