/*
 * Stands in for the analytics plug-in's GoogleAnalyticsForApps: each hit writes one line with its
 * fields to the log, and nothing is sent.
 */
using UnityEngine;

public class GoogleAnalyticsForApps
{
	string profileId;
	string appname;
	string appversion;

	public GoogleAnalyticsForApps(string profileId, string appname, string appversion, MonoBehaviour owner) {
		this.profileId = profileId;
		this.appname = appname;
		this.appversion = appversion;
	}

	public void TrackSession(bool start) {
		Debug.Log(prefix() + " session " + (start ? "start" : "end"));
	}

	public void TrackAppview(string screen) {
		Debug.Log(prefix() + " appview " + screen);
	}

	string prefix() {
		return "analytics: profile " + profileId + " app " + appname + " version " + appversion;
	}
}
