// Stand-in for the studio's analytics service: an event is only logged.
using UnityEngine;

public static class FirebaseAnalyticsHandler {
	public static void TrackEvent (string name, string value) {
		Debug.Log ("Analytics: " + name + " = " + value);
	}
}
