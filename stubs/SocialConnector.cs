/*
 * Stands in for the share plug-in's SocialConnector, which opens the phone's share sheet: it writes
 * one line to the log with what would be shared.
 */
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string image) {
		Debug.Log("share: text=" + text + " url=" + url + " image=" + image);
	}
}
