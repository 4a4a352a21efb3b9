using System;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// 	A friend can hold multiple social identities,
/// 	determined by its <see cref="TTLoginType" />.
/// </summary>
public class TTFriend : TTPerson
{
	/// <summary>
	/// Keyed by TTLoginType.ToString(), so Facebook data sits under "Facebook". There is at most
	/// one entry per login type.
	/// </summary>
	public Dictionary<string, TTSocialComponent> SocialIdentities;

	public TTFriend ()
	{
		SocialIdentities = new Dictionary<string, TTSocialComponent> ();
	}

	/// <summary>
	/// 	Retrieves a friend object from a Kinvey query JSON.
	/// </summary>
	/// <param name="json">The Kinvey JSON.</param>
	public TTFriend (string json)
	{
		SocialIdentities = new Dictionary<string, TTSocialComponent> ();

		// Expects one user document. _id, username and _socialIdentity are read without checks.
		JsonData data = JsonMapper.ToObject (json);

		ObjectID = (string)data ["_id"];
		UserName = (string)data ["username"];

		// Only the facebook identity is read. Its name and id are required, while photoURL and
		// username fall back to empty strings.
		if (data ["_socialIdentity"].Keys.Contains ("facebook")) {
			Name = (string)data ["_socialIdentity"] ["facebook"] ["name"];
			PhotoURL = data ["_socialIdentity"] ["facebook"].Keys.Contains ("photoURL") ? (string)data ["_socialIdentity"] ["facebook"] ["photoURL"] : string.Empty;

			SetSocialNetworkData (
				TTLoginType.Facebook,
				(string)data ["_socialIdentity"] ["facebook"] ["id"],
				data ["_socialIdentity"] ["facebook"].Keys.Contains ("username") ? (string)data ["_socialIdentity"] ["facebook"] ["username"] : string.Empty
			);
		}
	}

	/// <summary>
	/// 	The Social name of the friend.
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// 	The photo URL of the friend.
	/// </summary>
	public string PhotoURL { get; set; }

	/// <summary>
	/// 	Sets the social network data for one particular <see cref="TTLoginType" />.
	/// </summary>
	/// <param name="type">The social network type.</param>
	/// <param name="userId"><see cref="TTSocialComponent.UserID" /></param>
	/// <param name="userName"><see cref="TTSocialComponent.UserName" /></param>
	public void SetSocialNetworkData (TTLoginType type, string userId, string userName)
	{
		string socialName = type.ToString ();

		if (!SocialIdentities.ContainsKey (socialName)) {
			SocialIdentities.Add (socialName, new TTSocialComponent ());
		}

		// A null or empty userId drops the entry just added, or any earlier one, so
		// GetSocialNetworkData then returns null for that type.
		if (userId == null || userId == string.Empty) {
			// sets to null
			SocialIdentities.Remove (type.ToString ());

		} else {
			SocialIdentities [socialName].UserID = userId;
			SocialIdentities [socialName].UserName = userName;
		}
	}

	/// <summary>
	/// 	Gets the social network data registered to this friend for one particular <see cref="TTLoginType" />.
	/// </summary>
	/// <returns>
	/// 	A <see cref="TTSocialComponent" /> with social network data, <c>null</c> if there are no registrations
	/// 	for the targeted social network.
	/// </returns>
	/// <param name="type">The social network type.</param>
	public TTSocialComponent GetSocialNetworkData (TTLoginType type)
	{
		string socialName = type.ToString ();

		if (SocialIdentities.ContainsKey (socialName)) {
			return SocialIdentities [socialName];
		}

		return null;
	}

	public override string ToString ()
	{
		return string.Format ("[TTFriend: Name={0}, PhotoURL={1}]", Name, PhotoURL);
	}
}

/// <summary>
/// <para>
/// 	Helper class to implement checking whether or not two friends
/// 	match by ID regardless of their social identities. This is useful for
/// 	testing a particular friend within a Generic List.
/// </para>
/// 
/// <para>
/// 	<i>Usage: <c>list.Contains(player, new TTFriendComparer());</c></i>
/// </para>
/// </summary>
public class TTFriendComparer : IEqualityComparer<TTFriend>
{
	/// <summary>
	/// Friends are equal when their ObjectIDs match, even if their social identities differ. Two
	/// null ObjectIDs also match.
	/// </summary>
	public bool Equals (TTFriend a, TTFriend b)
	{
		return a.ObjectID == b.ObjectID;
	}

	/// <summary>
	/// Every friend hashes to the same value, which stays consistent with Equals because the hash
	/// ignores all fields.
	/// </summary>
	public int GetHashCode (TTFriend friend)
	{
		return (0);
	}
}
