using System;

/// <summary>
/// A login session of one social network. The callbacks are properties so that several listeners
/// can be added with +=.
/// </summary>
public interface ITTSocialLogin
{
	Action<TTUser, string> LoginFinished { get; set; }

	Action<bool> LogoutFinished { get; set; }

	Action LoginReady { get; set; }

	TTLoginType LoginType { get; }

	bool IsLoggedIn { get; }

	bool IsInitialized { get; }

	string UserID { get; }

	void Login();

	void Logout();
}
