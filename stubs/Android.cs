// A stand-in for the phone's Java side, reached through AndroidJavaClass: the Unity player, the app-check plugin and shared storage.
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static object currentActivity = new object();

		public static void UnitySendMessage(string gameObject, string methodName, string message)
		{
			GameObject.Find(gameObject).SendMessage(methodName, message);
		}
	}
}

namespace com.niel.appInstalledCheck
{
	public class MainActivity
	{
		public static string[] installed = new string[0]; // the stand-in phone's packages
		static string handler;

		public static void onCreate(object activity, string handleName) { handler = handleName; }

		public static void CheckInstallApp(string packageName)
		{
			string result = installed.Contains(packageName) ? "true" : "false";
			Debug.Log("Android: " + packageName + " installed: " + result);
			com.unity3d.player.UnityPlayer.UnitySendMessage(handler, "WeChatAppCheckResult", result);
		}
	}
}

namespace android.os
{
	// The stand-in phone's shared storage is a folder under temp.
	public class Environment
	{
		public static string DIRECTORY_PICTURES = "Pictures";

		public static java.io.File getExternalStoragePublicDirectory(string type)
		{
			return new java.io.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdcard", type));
		}
	}
}

namespace java.io
{
	public class File
	{
		string path;
		public File(string path) { this.path = path; }
		public string getAbsolutePath() { return path; }
	}
}
