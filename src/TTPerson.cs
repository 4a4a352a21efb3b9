/// <summary>
/// 	A person object that basically hold data of one particular user.
/// </summary>
public class TTPerson
{
	/// <summary>
	/// 	Kinvey ID
	/// </summary>
	public string ObjectID { get; set; }

	/// <summary>
	/// 	Kinvey username
	/// </summary>
	public string UserName { get; set; }
}
