// A stand-in for the device's local-notification plugin: it prints what it schedules.
using UnityEngine;

namespace SimpleNotification
{
	public class Notification
	{
		public bool needVibrate;

		public void SetNotification(string name, string title, string text, int seconds)
		{
			Debug.Log("Notification: " + name + " (" + title + ": " + text + ") in " + seconds + " s" + (needVibrate ? ", vibrates" : ""));
		}
	}
}
