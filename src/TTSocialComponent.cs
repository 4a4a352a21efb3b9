/// <summary>
/// 	Collects the social user ID and user name
/// 	of one particular friend, determined by the <see cref="TTLoginType" />
/// 	registered to a <see cref="TTFriend" />
/// </summary>
public class TTSocialComponent
{
	/// <summary>
	/// Instances live inside TTFriend.SocialIdentities. An entry never keeps an empty UserID,
	/// because SetSocialNetworkData removes it instead.
	/// </summary>
	public TTSocialComponent ()
	{
	}

	/// <summary>
	/// 	Shorthand friend's social ID corresponding 
	/// 	to the <see cref="TTFriend.SocialIdentities" />
	/// </summary>
	public string UserID { get; set; }

	/// <summary>
	/// 	Shorthand friend's social name corresponding 
	/// 	to the <see cref="TTFriend.SocialIdentities" />
	/// </summary>
	public string UserName { get; set; }
}
