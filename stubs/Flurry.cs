// Stand-in for the Flurry analytics SDK: events go to the log instead of Flurry's service.
using UnityEngine;

public static class FlurryAgent {
	public static void LogEvent(string eventName) {
		Debug.Log("Flurry event: " + eventName);
	}
}
