/*
 * Drives the game's Facebook login, social calls, friend requests, leaderboards and scores against
 * a BaasServer that each test instance starts on port 0. The game is pointed at that server
 * through the BAAS_URL environment variable, and the device's Facebook user and friends come from
 * FB_USER and FB_FRIENDS. TT* calls only finish when frames run, so tests advance frames with
 * Settle until the BestHTTP manager is idle. The server logs each call as method, path and status,
 * and ServerCalls splits that log back into lines so a test can check an exact sequence. Dispose
 * prints the TT log lines, clears the three variables, stops the server and deletes the session
 * folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using BestHTTP;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Facebook login to the game server, the social calls and friend requests (issue 7: J33-J35 and
/// TTManager's Show calls), against the sign-in stand-in and the server stand-in started here on
/// a free loopback port.
/// </summary>
public sealed class SocialTests : IDisposable
{
	/// <summary>
	/// Device users in "facebook id:name" form for FB_USER; the ids 1001 and 1002 are what friend
	/// lists and score lines report back.
	/// </summary>
	const string Ana = "1001:Ana";
	const string Bo = "1002:Bo";
	/// <summary>
	/// Path prefix of every user call; the expected ServerCalls lines are built from it, followed
	/// by "/id" or "/login" and the status.
	/// </summary>
	const string App = "/user/YOUR_KINVEY_APP_ID";

	/// <summary>
	/// Port 0 lets the system pick a free port, and server.Url carries the chosen one. xUnit builds
	/// a new instance for each test, so each test gets its own server.
	/// </summary>
	readonly BaasServer server = BaasServer.Start(0);
	readonly StringWriter serverLog = new StringWriter();
	readonly ITestOutputHelper output;
	/// <summary>
	/// Most recent session made through Start, kept so that Dispose can print its TT lines.
	/// </summary>
	GameSession last;

	public SocialTests(ITestOutputHelper output)
	{
		this.output = output;
		// The synchronized wrapper takes its own lock on every write. AwaitAnswer locks the same
		// object, so a read of serverLog never overlaps a write.
		server.Log = TextWriter.Synchronized(serverLog);
		// Tests later swap this for Url + "/offline", where every call is answered 404, or for
		// null, where calls find no network.
		Environment.SetEnvironmentVariable("BAAS_URL", server.Url);
		// Friends of the device account; SocialCallsFindFriendsWhoPlayShareAndInvite expects
		// exactly these ids back, in this order.
		Environment.SetEnvironmentVariable("FB_FRIENDS", "1002:Bo,1003:Cy");
	}

	/// <summary>What the TT* code reported, shown by `dotnet test --logger "console;verbosity=detailed"`.</summary>
	public void Dispose()
	{
		// last stays null when a test built its GameSession directly rather than through Start.
		if (last != null)
			output.WriteLine(string.Join("\n", last.Log.Split('\n').Where(line => line.Contains(" TT"))));
		// Unsetting the variables keeps a null FB_USER or a redirected BAAS_URL from carrying into
		// the next test.
		foreach (string name in new[] { "BAAS_URL", "FB_USER", "FB_FRIENDS" })
			Environment.SetEnvironmentVariable(name, null);
		server.Dispose();
		GameSession.DeleteFolders();
	}

	/// <summary>Starts the game with that Facebook user signed in on the device (none: null).</summary>
	GameSession Start(string deviceUser, string dataDir = null)
	{
		// Null removes the variable, which means no Facebook user on the device.
		Environment.SetEnvironmentVariable("FB_USER", deviceUser);
		// A null dataDir gives a fresh folder. A previous session's DataDir restarts the game on
		// its saved PlayerPrefs.
		last = new GameSession(dataDir);
		// Lets the start-up requests, such as a saved login's, finish before the test goes on.
		Settle(last);
		return last;
	}

	/// <summary>Runs frames until every request sent has been answered.</summary>
	static void Settle(GameSession session)
	{
		// Always runs at least one 0.05 s frame. The 10 s wall-clock limit ends the loop on a
		// request that is never answered, and the test's asserts then fail.
		Stopwatch clock = Stopwatch.StartNew();
		do
			session.Run("wait 0.05");
		while (!HTTPManager.Idle && clock.Elapsed.TotalSeconds < 10);
	}

	/// <summary>The device's Facebook user becomes deviceUser, who logs in; returns what the login reported.</summary>
	static bool LogIn(GameSession session, string deviceUser)
	{
		Environment.SetEnvironmentVariable("FB_USER", deviceUser);
		// Every test calls this after changing FB_USER and before logging in.
		FacebookSNS.Reset();
		// If the callback never fires, result stays null and the comparison below turns it into
		// false.
		bool? result = null;
		TTLoginManager.Login(TTLoginType.Facebook, ok => result = ok);
		Settle(session);
		return result == true;
	}

	string[] ServerCalls()
	{
		// RemoveEmptyEntries drops the empty piece after the final newline, and TrimEntries drops
		// stray whitespace.
		return serverLog.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	}

	/// <summary>Runs no frame until the server has answered that call, so its callback, run at the next frame, meets what the test changes meanwhile.</summary>
	void AwaitAnswer(string call)
	{
		// Spins for up to 5000 ms and fails with the awaited call as its message. No frame runs
		// while it waits, so the callback has not fired yet and the test can change BAAS_URL
		// first.
		Assert.True(SpinWait.SpinUntil(() => { lock (server.Log) return ServerCalls().Contains(call); }, 5000), call);
	}

	[Fact]
	public void FacebookLoginCreatesThenLinksThePlayerSavesItAndLogoutClearsIt()
	{
		// Nobody is logged in at start, so both logins below come from ShowLogin.
		GameSession session = Start(null);
		Environment.SetEnvironmentVariable("FB_USER", Ana);
		FacebookSNS.Reset();

		TTManager.Instance.ShowLogin(null);
		Settle(session);
		string id = TTLoginManager.User.ObjectID;
		TTManager.Instance.ShowLogin(null);
		Settle(session);

		// n occurrences split the log into n + 1 pieces.
		Assert.Equal(2, session.Log.Split("TTUIManager: Login succeeded").Length - 1);
		// The first login creates the user (201) and saves it (PUT). The second login's POST meets
		// the existing Facebook identity (206), then logs in and saves the same id.
		Assert.Equal(new[] { "POST " + App + " 201", "PUT " + App + "/" + id + " 200",
		                     "POST " + App + " 206", "POST " + App + "/login 200", "PUT " + App + "/" + id + " 200" }, ServerCalls());
		Assert.Equal(id, TTLoginManager.User.ObjectID);
		// Only one user document exists, so the second login reused the first one.
		Assert.Equal("Ana", (string)Assert.Single(server.Find("user"))["_socialIdentity"]["facebook"]["name"]);
		Assert.Contains("\"ObjectID\":\"" + id + "\"", PlayerPrefs.GetString("TTUserData"));
		Assert.Equal(TTLoginManager.SessionToken, PlayerPrefs.GetString("TTSessionToken"));
		Assert.True(TTManager.IsFacebookLoggedIn);

		bool? loggedOut = null;
		TTLoginManager.Logout(TTLoginType.Facebook, ok => loggedOut = ok);
		// Asserted without Settle, so logout reports through its callback at once.
		Assert.True(loggedOut);
		Assert.Null(TTLoginManager.User);
		Assert.False(PlayerPrefs.HasKey("TTUserData") || PlayerPrefs.HasKey("TTSessionToken"));
		Assert.False(TTManager.IsFacebookLoggedIn);
	}

	[Theory]
	[InlineData("before the login module starts")]
	[InlineData("no Facebook user")]
	[InlineData("server answers 404")]
	[InlineData("no network")]
	[InlineData("no network after POST " + App + " 201")]
	[InlineData("no network after POST " + App + " 206")]
	public void LoginFailuresReportFalseAndSaveNothing(string failure)
	{
		// The first case runs no frame before Login, so the login module has not started yet; last
		// also stays null.
		GameSession session = failure == "before the login module starts" ? new GameSession() : Start(null);
		// "no network after" a call: the server answers that call, and the next one finds no network.
		string answered = failure.StartsWith("no network after ") ? failure.Substring(17) : null;
		if (failure == "server answers 404" || failure.StartsWith("no network")) {
			Environment.SetEnvironmentVariable("BAAS_URL", failure == "server answers 404" ? server.Url + "/offline" : answered == null ? null : server.Url);
			Environment.SetEnvironmentVariable("FB_USER", Ana);
			FacebookSNS.Reset();
		}
		if (failure.EndsWith("206"))
			server.Insert("user", "{\"_id\":\"known\",\"_socialIdentity\":{\"facebook\":{\"id\":\"1001\"}}}");
		bool? result = null;
		TTLoginManager.Login(TTLoginType.Facebook, ok => result = ok);
		if (answered != null) {
			// The awaited call is answered while the network is still up, and only the call after
			// it finds no URL.
			AwaitAnswer(answered);
			Environment.SetEnvironmentVariable("BAAS_URL", null);
		}
		Settle(session);

		Assert.False(result);
		Assert.Null(TTLoginManager.User);
		Assert.False(PlayerPrefs.HasKey("TTUserData"));
	}

	[Theory]
	[InlineData(Ana, true)]
	[InlineData(Bo, false)]
	public void SavedLoginIsRestoredOnTheNextStartOnlyForTheSameFacebookUser(string deviceUser, bool restored)
	{
		GameSession first = Start(Ana);
		string id = TTLoginManager.User.ObjectID;
		// From here the server answers every call 404, so only the saved login can log the player in.
		Environment.SetEnvironmentVariable("BAAS_URL", server.Url + "/offline");

		// Restarting on the same data folder gives Ana her saved login back, but Bo, a different
		// device user, does not get it.
		Start(deviceUser, first.DataDir);
		Assert.Equal(restored, TTManager.IsFacebookLoggedIn);
		Assert.Equal(restored ? id : null, TTLoginManager.User == null ? null : TTLoginManager.User.ObjectID);
	}

	[Fact]
	public void SocialCallsFindFriendsWhoPlayShareAndInvite()
	{
		// Starting as Bo stores Bo's user on the server. That is why RetrieveUsers finds "Bo",
		// while 1003 (Cy) never played.
		GameSession session = Start(Bo);
		Assert.True(LogIn(session, Ana));

		string[] friendIds = null;
		string[] withSelf = null;
		TTFBSocial.RetrieveFacebookIDs(ids => friendIds = ids);
		// With true, the player's own id 1001 is appended after the friends.
		TTFBSocial.RetrieveFacebookIDs(ids => withSelf = ids, true);
		TTFriend[] players = null;
		// Starts as an empty array, so the null asserted later shows that the callback replaced
		// it.
		TTFriend[] nobody = new TTFriend[0];
		TTFBSocial.RetrieveUsers(friendIds, friends => players = friends);
		TTFBSocial.RetrieveUsers(new[] { "1003" }, friends => nobody = friends);
		bool? shared = null, invited = null, invitedAll = null;
		TTFBSocial.Share("1002", "Pegacorn", TTConstants.GAME_LINK, TTConstants.GAME_PHOTO, "Fly with me", ok => shared = ok);
		TTFBSocial.Invite("1003", "Join me", ok => invited = ok);
		// Without a recipient, the invite goes to every friend, and the log shows both 1002 and
		// 1003.
		TTFBSocial.Invite("Join us", ok => invitedAll = ok);
		Settle(session);

		Assert.Equal(new[] { "1002", "1003" }, friendIds);
		Assert.Equal(new[] { "1002", "1003", "1001" }, withSelf);
		Assert.Equal("Bo", Assert.Single(players).Name);
		Assert.Null(nobody);
		Assert.True(shared);
		Assert.True(invited);
		Assert.True(invitedAll);
		Assert.Contains("FacebookSNS SendAppRequest to 1002,1003: Pegacorn / Join us", session.Log);
	}

	[Fact]
	public void SocialCallsAreRefusedWhenNotLoggedIn()
	{
		GameSession session = Start(null);
		// A non-null start value shows that the refusal really passed null. The callbacks fire
		// without any frame, so the asserts need no Settle.
		string[] ids = new string[0];
		bool? shared = null, invited = null, invitedAll = null;
		// Only log text printed after this point is checked, so start-up lines cannot count.
		int start = session.Log.Length;
		TTFBSocial.RetrieveFacebookIDs(result => ids = result);
		TTFBSocial.Share("1002", "Pegacorn", TTConstants.GAME_LINK, TTConstants.GAME_PHOTO, "Fly with me", ok => shared = ok);
		TTFBSocial.Invite("1002", "Join me", ok => invited = ok);
		TTFBSocial.Invite("Join us", ok => invitedAll = ok);

		Assert.Null(ids);
		Assert.False(shared);
		Assert.False(invited);
		Assert.False(invitedAll);
		string printed = session.Log.Substring(start);
		Assert.Equal(4, printed.Split("TTFBSocial: User not logged in to Facebook").Length - 1);
		Assert.DoesNotContain("FacebookSNS", printed);
	}

	[Fact]
	public void FriendRequestIsAskedAcceptedAndRedeemedBetweenTwoPlayers()
	{
		GameSession session = Start(Bo);
		Assert.True(LogIn(session, Ana));
		bool asked = false;
		// The request UI stays shown until the server answers; Settle then clears it and runs the
		// callback.
		TTManager.Instance.ShowRequestItem("life", 2, () => asked = true);
		Assert.True(TTManager.IsUIShown);
		Settle(session);
		Assert.True(asked);
		Assert.False(TTManager.IsUIShown);

		Assert.True(LogIn(session, Bo));
		TTRequest[] forBo = null;
		TTRequestManager.RetrieveAllRequests(requests => forBo = requests);
		Settle(session);
		TTRequest request = Assert.Single(forBo);
		Assert.Equal(new[] { "Ana", "Bo", "life", TTRequestStatus.CREATED }, new[] { request.Sender.Name, request.Giver.Name, request.Item.ObjectID, request.Status });
		bool? accepted = null;
		TTRequestManager.AcceptRequest(request.ObjectID, ok => accepted = ok);
		Settle(session);
		Assert.True(accepted);

		Assert.True(LogIn(session, Ana));
		TTInventory received = null;
		int quantity = 0;
		TTManager.ItemReceived += (item, count) => { received = item; quantity = count; };
		bool collected = false;
		// Ana's notifications redeem Bo's accepted request, which raises ItemReceived with the
		// item and the count and marks the request VIEWED on the server.
		TTManager.Instance.ShowRequestNotifications("life", 2, () => collected = true);
		Settle(session);

		Assert.True(collected);
		Assert.Equal("Life", received.Name);
		Assert.Equal(2, quantity);
		Assert.Equal(TTRequestStatus.VIEWED, (string)Assert.Single(server.Find("request"))["status"]);
		Assert.Contains("TTRequestManager: Request redeemed successfully", session.Log);
	}

	[Fact]
	public void OnlyActiveItemsOfTheGameAreGiven()
	{
		GameSession session = Start(Ana);
		TTInventory[] all = null;
		TTInventory life = null;
		// Non-null start values, so null afterwards proves that the callback set it.
		TTInventory old = new TTInventory();
		TTInventory none = new TTInventory();
		TTRequestManager.RetrieveAllItems(items => all = items);
		TTRequestManager.RetrieveItem("life", item => life = item);
		TTRequestManager.RetrieveItem("old-gift", item => old = item);
		TTRequestManager.RetrieveItem("", item => none = item);
		Settle(session);

		// "old-gift" is left out of the list and comes back null below, as does the empty id.
		Assert.Equal(new[] { "life", "coins" }, all.Select(item => item.ObjectID));
		Assert.Equal("One extra life", life.Description);
		Assert.Null(old);
		Assert.Null(none);
	}

	[Fact]
	public void RetrievingRequestsDeletesSelfRequestsAndDuplicatesAndADeniedRequestLeavesTheList()
	{
		GameSession session = Start(Bo);
		string bo = TTLoginManager.User.ObjectID;
		Assert.True(LogIn(session, Ana));
		string ana = TTLoginManager.User.ObjectID;
		TTRequest first = null;
		TTRequestManager.CreateRequest("life", 1, bo, ana, created => first = created);
		Settle(session);
		// The first call above creates the request Settle waits for. This one repeats it exactly,
		// and the next one names Ana in both places.
		TTRequestManager.CreateRequest("life", 1, bo, ana, null);
		TTRequestManager.CreateRequest("life", 1, ana, ana, null);
		Settle(session);

		TTRequest[] listed = null;
		TTRequestManager.RetrieveRequests(new[] { "life" }, requests => listed = requests);
		Settle(session);
		Assert.Equal(first.ObjectID, Assert.Single(listed).ObjectID);
		// The server ends up with only the first request, so retrieving deleted the repeat and the
		// one Ana sent to herself.
		Assert.Equal(first.ObjectID, (string)Assert.Single(server.Find("request"))["_id"]);

		bool? denied = null;
		TTRequestManager.DenyRequest(first.ObjectID, ok => denied = ok);
		Settle(session);
		TTRequestManager.RetrieveRequests(new[] { "life" }, requests => listed = requests);
		Settle(session);
		Assert.True(denied);
		Assert.Empty(listed);
	}

	[Fact]
	public void CallsTheServerRefusesOrNeverAnswersReportTheirFailure()
	{
		GameSession session = Start(Ana);
		string ana = TTLoginManager.User.ObjectID;
		TTRequestManager.CreateRequest("life", 1, ana, ana, null);
		Settle(session);
		// The list is read, then the delete of that request to herself is refused.
		TTRequest[] listed = new TTRequest[0];
		TTRequestManager.RetrieveRequests(new[] { "life" }, requests => listed = requests);
		AwaitAnswer("GET /appdata/" + TTConstants.API_KEY + "/request 200");
		// Once the read is answered, every later call gets a 404, so the delete of the
		// self-request fails and the whole retrieval reports null.
		Environment.SetEnvironmentVariable("BAAS_URL", server.Url + "/offline");
		Settle(session);
		Assert.Null(listed);

		Environment.SetEnvironmentVariable("BAAS_URL", null);
		// Every slot starts non-null, so an array of five nulls shows that each callback ran with
		// null.
		object[] found = { new TTFriend[0], new TTInventory(), new TTInventory[0], new TTRequest[0], new TTRequest() };
		bool?[] changed = new bool?[3];
		TTFBSocial.RetrieveUsers(new[] { "1002" }, result => found[0] = result);
		TTRequestManager.RetrieveItem("life", result => found[1] = result);
		TTRequestManager.RetrieveAllItems(result => found[2] = result);
		TTRequestManager.RetrieveRequests(new[] { "life" }, result => found[3] = result);
		TTRequestManager.CreateRequest("life", 1, ana, ana, result => found[4] = result);
		TTRequestManager.AcceptRequest("r1", ok => changed[0] = ok);
		TTRequestManager.DenyRequest("r1", ok => changed[1] = ok);
		TTRequestManager.RedeemRequest("r1", ok => changed[2] = ok);
		Settle(session);
		Assert.Equal(new object[5], found);
		Assert.Equal(new bool?[] { false, false, false }, changed);
	}

	[Fact]
	public void CreateRequestRejectsAMissingPartWithoutAsking()
	{
		GameSession session = Start(null);
		TTRequest created = new TTRequest();
		// A quantity of 0 is refused before any request goes out.
		TTRequestManager.CreateRequest("life", 0, "a", "b", request => created = request);
		Settle(session);
		Assert.Null(created);
		// No server calls at all, because Start(null) logs nobody in and the create never asked.
		Assert.Empty(ServerCalls());
	}

	[Fact]
	public void LeaderboardScreenStaysUpUntilBack()
	{
		GameSession session = Start(null);
		// 20 s of frames bring the game to its title screen, which the leaderboard returns to.
		session.Run("wait 20");
		bool done = false;
		TTManager.Instance.ShowLeaderboard("pegacorn-distance", () => done = true);
		session.Run("wait 0.5");
		Assert.Equal(GameController.GameState.LeaderBoard, GameController.CurrentGameState);
		Assert.Contains("LEADERBOARD", Commands.Screen());
		Assert.True(TTManager.IsUIShown);
		Assert.False(done);

		session.Run("tap UILeaderBoard.OnCLickBack\nwait 0.5");
		Assert.Equal(GameController.GameState.TitleScreen, GameController.CurrentGameState);
		Assert.True(done);
		Assert.False(TTManager.IsUIShown);
	}

	[Fact]
	public void LeaderboardListsItsScoresHighestFirst()
	{
		GameSession session = Start(Ana);
		TTManager.Instance.SubmitScore("pegacorn-distance", 49, null);
		Settle(session);
		LogIn(session, Bo);
		// Bo outscores Ana on "pegacorn-distance"; the "pegacorn-stage" score belongs to another
		// board and must not be listed.
		TTManager.Instance.SubmitScore("pegacorn-distance", 120, null);
		TTManager.Instance.SubmitScore("pegacorn-stage", 500, null);
		Settle(session);

		TTManager.Instance.ShowLeaderboard("pegacorn-distance", null);
		Settle(session);
		string[] scores = session.Log.Split('\n').Where(line => line.Contains("TTUIManager: [TTScore:")).ToArray();
		Assert.Equal(2, scores.Length);
		Assert.EndsWith("Name=Bo, PhotoURL=http://example.invalid/1002/picture.png], Score=120]", scores[0]);
		Assert.EndsWith("Name=Ana, PhotoURL=http://example.invalid/1001/picture.png], Score=49]", scores[1]);
		Assert.All(scores, line => Assert.Contains("ObjectID=pegacorn-distance", line));
	}

	[Fact]
	public void ScoreAndMatchScoreAreStoredOnTheServer()
	{
		GameSession session = Start(Ana);
		string ana = TTLoginManager.User.ObjectID;
		// Ana is the defender of match m1, whose attacker already has 700.
		server.Insert("match", "{\"_id\":\"m1\",\"attacker\":{\"_type\":\"KinveyRef\",\"_collection\":\"user\",\"_id\":\"someone\"}," +
		                       "\"defender\":{\"_type\":\"KinveyRef\",\"_collection\":\"user\",\"_id\":\"" + ana + "\"},\"attackerScore\":700,\"defenderScore\":0}");
		int done = 0;
		TTManager.Instance.SubmitScore("pegacorn-distance", 1200, () => done++);
		TTManager.Instance.SubmitMatchScore("m1", 900, () => done++);
		Settle(session);

		Assert.Equal(2, done);
		JsonNode score = Assert.Single(server.Find("score"));
		Assert.Equal(new[] { "pegacorn-distance", ana, "1200" }, new[] { (string)score["leaderboard"]["_id"], (string)score["user"]["_id"], score["score"].ToJsonString() });
		JsonNode match = server.Find("match")[0];
		// SubmitMatchScore wrote 900 on Ana's defender side and left the attacker's 700 as it was.
		Assert.Equal(new[] { 700, 900 }, new[] { (int)match["attackerScore"], (int)match["defenderScore"] });
	}
}
