// The start: the engine's part. It loads the scene the scripts were made for, as the inspector would set it,
// then plays a user's events from standard input, one a line, and prints what the screen shows after each.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Load(args.Length > 0 ? args[0] : "com.tencent.mm", args.Length > 1 ? args[1].Split(',') : new string[0]);
		string line;
		// Reads events until standard input ends, and prints the screen only after a line that
		// Play understood.
		while ((line = Console.ReadLine()) != null)
			if (Play(line))
				Console.WriteLine(Screen());
	}

	// Loads the scene, clearing any before, and plays its first frame.
	public static void Load(string packageName, string[] installed)
	{
		// Clearing first lets Load run again in one process, as the tests do, with an empty scene,
		// no coroutines and time back at 0.
		Engine.Clear();
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject arCamera = new GameObject("ARCamera");
		arCamera.AddComponent<CamFocus>();
		arCamera.AddComponent<CamScripts>();
		new GameObject("Notification").AddComponent<AndroidNotification>();

		GameObject character = new GameObject("Character");
		character.AddComponent<AnimationControl>().anims = new[] { new AnimationClip { name = "idle", length = 2 }, new AnimationClip { name = "action", length = 1.5f } };
		character.AddComponent<Animation>();
		character.AddComponent<AudioSource>().clip = new AudioClip { name = "voice", length = 1 };
		Collider box = character.AddComponent<Collider>();
		// The box spans x 100 to 220, y 120 to 360 and z 5 to 15, so a tap at (160, 240) hits it
		// and one at (5, 5) misses.
		box.center = new Vector3(160, 240, 10);
		box.size = new Vector3(120, 240, 10);

		com.niel.appInstalledCheck.MainActivity.installed = installed;
		AppCheck appCheck = new GameObject("AppCheck").AddComponent<AppCheck>();
		appCheck.PackageName = packageName;
		appCheck.AppCheckLabel = new GameObject("AppCheckLabel").AddComponent<UILabel>();

		GameObject shareSDK = new GameObject("ShareSDK");
		AppShare share = shareSDK.AddComponent<AppShare>();
		shareSDK.AddComponent<RefreshGalleryWrapper>();
		share.ShareGroup = new GameObject("ShareGroup");
		share.shareBtns = new[] { new GameObject("WeiboButton"), new GameObject("WeChatButton"), new GameObject("MomentsButton") };
		share.DownloadTips = Tip("DownloadTips");
		share.ShareTips = Tip("ShareTips");
		share.SaveTips = Tip("SaveTips");
		share.photoScriptObj = new GameObject("Photo");
		share.photoScriptObj.AddComponent<iTweenScaleMy>().isshow = true;
		// This frame runs Start on every behaviour, so Load returns a started scene with time at
		// 0.1.
		Engine.Frame();
	}

	static UISprite Tip(string name)
	{
		UISprite tip = new GameObject(name).AddComponent<UISprite>();
		// Tips start hidden; Screen names only the enabled ones.
		tip.enabled = false;
		return tip;
	}

	// Plays one event in a frame, or says it does not know the line.
	public static bool Play(string line)
	{
		// Dropping empty entries means repeated spaces do not change the word count.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		KeyCode key;
		if (words.Length == 3 && words[0] == "tap" && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
		{
			// A tap lasts one frame: Engine.Frame clears the touch at its end, while the mouse
			// position stays until the next tap.
			Input.touches.Add(new Touch { phase = TouchPhase.Began });
			Input.mousePosition = new Vector3(x, y, 0);
		}
		else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key))
			Input.keysDown.Add(key);
		else if (words.Length == 2 && words[0] == "click")
			GameObject.Find("ShareSDK").SendMessage(words[1]);
		else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out x))
		{
			// Frames run until time reaches its start plus x, at 0.1 per frame, so "wait 1" plays
			// about ten frames and a zero or negative wait plays none; returning here skips the
			// extra frame at the end.
			for (float end = Time.time + x; Time.time < end; )
				Engine.Frame();
			return true;
		}
		else
		{
			// An unknown line gives false, so Main prints no screen for it.
			Console.WriteLine("Unknown event, skipped: " + line);
			return false;
		}
		Engine.Frame();
		return true;
	}

	public static string Screen()
	{
		GameObject character = GameObject.Find("Character");
		AppShare share = GameObject.Find("ShareSDK").GetComponent<AppShare>();
		// For example, with only ShareTips enabled this is "ShareTips"; with none enabled it is
		// empty and shows as "none".
		string tips = string.Join(", ", new[] { share.DownloadTips, share.ShareTips, share.SaveTips }.Where(t => t.enabled).Select(t => t.name));
		// Asking IsPlaying also lets a queued clip take over in the Animation stub, so printing
		// the screen can change its state.
		return string.Format("t={0:0.0} | character: {1}, voice {2} | AppCheck: {3} | tips: {4} | share group {5}",
			Time.time, character.GetComponent<Animation>().IsPlaying("action") ? "action" : "idle", character.GetComponent<AudioSource>().isPlaying ? "on" : "off",
			GameObject.Find("AppCheckLabel").GetComponent<UILabel>().text, tips == "" ? "none" : tips, share.ShareGroup.activeSelf ? "shown" : "hidden");
	}
}
