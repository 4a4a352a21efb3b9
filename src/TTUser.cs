using System;
using LitJson;

/// <summary>
/// 	A special class to hold the common framework user.
/// </summary>
public class TTUser : TTFriend
{
	/// <summary>
	/// Extra fields are filled from the Facebook profile during login. Missing text becomes empty,
	/// and a missing birthday becomes 1 January 1970.
	/// </summary>
	public TTUser ()
	{
	}

	/// <summary>
	/// 	E-mail of the user.
	/// </summary>
	public string Email { get; set; }

	/// <summary>
	/// 	Gender of the user.
	/// </summary>
	public string Gender { get; set; }

	/// <summary>
	/// 	Locale that the user uses.
	/// </summary>
	public string Locale { get; set; }

	/// <summary>
	/// 	Country of the user.
	/// </summary>
	public string Location { get; set; }

	/// <summary>
	/// 	Birthday of the user.
	/// </summary>
	public DateTime Birthday { get; set; }

	public override string ToString ()
	{
		// ObjectID and UserName are not part of this text.
		return string.Format ("[TTUser: Name={0}, Email={1}, Gender={2}, Locale={3}, Location={4}, Birthday={5}, PhotoURL={6}]", Name, Email, Gender, Locale, Location, Birthday, PhotoURL);
	}
}
