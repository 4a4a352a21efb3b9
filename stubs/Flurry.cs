// Stand-in for the Flurry analytics Android plug-in (FlurryAnalyticsAndroid, global namespace).
// No analytics service: each logged event is printed.
using UnityEngine;

public class FlurryAnalyticsAndroid
{
	static FlurryAnalyticsAndroid instance;

	public static FlurryAnalyticsAndroid Instance ()
	{
		if (instance == null) {
			instance = new FlurryAnalyticsAndroid ();
		}
		return instance;
	}

	public void LogEvent (string eventId, string[] keyVals, bool timed)
	{
		Debug.Log ("Flurry LogEvent " + eventId + " [" + string.Join (",", keyVals) + "] timed " + timed);
	}
}
