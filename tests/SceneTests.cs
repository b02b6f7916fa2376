/*
 * Each test builds the example's scene with Program.Load, plays events with Program.Play, and
 * checks either the stub objects' state or lines captured from standard output. The constructor
 * sends the console into a StringWriter, and Lines both reads and empties it, so each call returns
 * only what was printed since the previous one. The scene, Time, Input, the console and
 * Resources.folder are static and shared, which is why test parallelization is turned off. Each
 * test reloads the scene, so tests need no order, though static values such as the camera device's
 * focus mode carry over.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene and plays events as a user would; stand-ins tell what they did on standard output.
public class SceneTests
{
	StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test, so every test captures into its own writer.
	/// </summary>
	public SceneTests() { Console.SetOut(output); }

	string[] Lines()
	{
		// Each printed line ends with a newline, so the last element is always an empty string.
		string[] lines = output.ToString().Split(Environment.NewLine);
		output.GetStringBuilder().Clear();
		return lines;
	}

	static void Load() { Program.Load("com.tencent.mm", new string[0]); }

	/// <summary>
	/// Looked up on each use because every Load builds a new ShareSDK object.
	/// </summary>
	static AppShare Share { get { return GameObject.Find("ShareSDK").GetComponent<AppShare>(); } }

	[Fact]
	public void CamFocusKeepsContinuousAutofocus()
	{
		// Starting from NORMAL means the assertion can only pass if loading the scene sets
		// continuous autofocus, since the singleton keeps whatever an earlier test left.
		CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
		Load();
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode);
	}

	string[] Scheduled(params int[] secondsFromNow)
	{
		// Builds a temporary Resources folder holding XML/AndroidTimes.xml with one push per
		// offset, timed from now, and points Resources.folder at it only while loading; finally
		// puts the shipped folder back even if Load throws.
		string folder = Directory.CreateTempSubdirectory().FullName, shipped = Resources.folder;
		Directory.CreateDirectory(Path.Combine(folder, "XML"));
		File.WriteAllText(Path.Combine(folder, "XML", "AndroidTimes.xml"), "<times>" + string.Concat(secondsFromNow.Select(s =>
			"<push name='in" + s + "' title='Hi' text='Photo' time='" + DateTime.Now.AddSeconds(s).ToString("yyyy-MM-dd HH:mm:ss") + "'/>")) + "</times>");
		Resources.folder = folder;
		try { Load(); }
		finally { Resources.folder = shipped; }
		return Lines().Where(l => l.StartsWith("Notification:")).ToArray();
	}

	[Fact]
	public void NotificationIsTheNearestComingEntry()
	{
		// With offsets -60, 7200, 3600 and -7200, the two past entries and the later future one
		// are all skipped, and only in3600 is scheduled, exactly once.
		Assert.StartsWith("Notification: in3600 ", Assert.Single(Scheduled(-60, 7200, 3600, -7200)));
		// When every entry is in the past, nothing is scheduled.
		Assert.Empty(Scheduled(-60, -3600));
	}

	[Fact]
	public void TapOnCharacterPlaysActionAndVoiceThenIdle()
	{
		Load();
		Animation animation = GameObject.Find("Character").GetComponent<Animation>();
		AudioSource voice = GameObject.Find("Character").GetComponent<AudioSource>();
		// (5, 5) lies outside the character's box, which spans x 100 to 220 and y 120 to 360.
		Program.Play("tap 5 5");
		Assert.True(animation.IsPlaying("idle") && !voice.isPlaying);
		Program.Play("tap 160 240");
		Assert.True(animation.IsPlaying("action") && voice.isPlaying);
		// Emptying the output here lets the next check see only the second tap's lines, none of
		// which may read exactly "action".
		Lines();
		Program.Play("tap 160 240");
		Assert.DoesNotContain("action", Lines());
		// Two seconds outlast the action clip's 1.5 s and the voice's 1 s, so both are over.
		Program.Play("wait 2");
		Assert.True(animation.IsPlaying("idle") && !voice.isPlaying);
	}

	[Fact]
	public void AppCheckLabelSaysWhetherInstalled()
	{
		// Loading twice in one test works because Load clears the scene; only the installed list
		// differs between the two checks.
		Program.Load("com.tencent.mm", new[] { "com.android.chrome", "com.tencent.mm" });
		Assert.Equal("true", GameObject.Find("AppCheckLabel").GetComponent<UILabel>().text);
		Program.Load("com.tencent.mm", new[] { "com.android.chrome" });
		Assert.Equal("false", GameObject.Find("AppCheckLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void PhotoOnlyWhilePhotoPanelShows()
	{
		Load();
		// With the panel marked hidden, a screenshot click must capture nothing.
		Share.photoScriptObj.GetComponent<iTweenScaleMy>().isshow = false;
		Program.Play("click TakeScreenShot");
		Assert.DoesNotContain(Lines(), l => l.StartsWith("Screen captured"));
		Share.photoScriptObj.GetComponent<iTweenScaleMy>().isshow = true;
		Program.Play("click TakeScreenShot");
		// Right after the capture the share buttons are hidden; after one more short wait they
		// must be back.
		Assert.True(File.Exists(AppShare.imgPath) && Share.shareBtns.All(b => !b.activeSelf));
		Program.Play("wait 0.1");
		Assert.True(Share.shareBtns.All(b => b.activeSelf));
	}

	[Fact]
	public void ShareTipOnSuccessAndOnWeChatFailure()
	{
		Load();
		// With no image path the Weibo share fails and the test expects no tip, while the failing
		// WeChat share that follows shows one.
		AppShare.imgPath = null;
		Program.Play("click SinaWeiboFriends");
		Assert.False(Share.ShareTips.enabled);
		Program.Play("click WeChatWeiboFriends");
		Assert.True(Share.ShareTips.enabled);
		Program.Play("click TakeScreenShot");
		// After a new screenshot and a second of frames the tip is hidden again, and Weibo now
		// succeeds and shows it.
		Program.Play("wait 1");
		Assert.False(Share.ShareTips.enabled);
		Program.Play("click SinaWeiboFriends");
		Assert.True(Share.ShareTips.enabled);
	}

	[Fact]
	public void SaveCopiesEachPhotoIntoPictures()
	{
		Load();
		string[] saved = new string[2];
		for (int i = 0; i < 2; i++)
		{
			Program.Play("click TakeScreenShot");
			Program.Play("wait 1");
			Program.Play("click SaveImageToGally");
			Program.Play("wait 0.5");
			// Substring(17) drops the 17-character prefix "Gallery: told of ", which leaves the
			// saved file's path.
			saved[i] = Lines().Single(l => l.StartsWith("Gallery: told of ")).Substring(17);
			Assert.Equal(File.ReadAllBytes(AppShare.imgPath), File.ReadAllBytes(saved[i]));
		}
		// Two saves must land in different files.
		Assert.NotEqual(saved[0], saved[1]);
		Assert.True(Share.SaveTips.enabled);
	}

	[Fact]
	public void RewardOpensSite()
	{
		Load();
		Program.Play("click GetReward");
		// The line must match exactly, as a whole element of Lines.
		Assert.Contains("Opens http://game.example", Lines());
	}

	[Fact]
	public void DownloadAfterItsDateOpensSiteAndHidesShareGroup()
	{
		Load();
		Program.Play("click DownloadGame");
		Assert.Contains("Opens http://game.example", Lines());
		Assert.False(Share.ShareGroup.activeSelf || Share.DownloadTips.enabled);
	}

	[Fact]
	public void BackKeyClosesShareSDK()
	{
		Load();
		Program.Play("click TakeScreenShot");
		Program.Play("key Escape");
		Program.Play("click SinaWeiboFriends");
		// Code 1 is the ShareSDK stub's answer once close has cleared its open flag, so Escape
		// must have closed it.
		Assert.Contains("fail! error code = 1; error msg = ShareSDK is not open", Lines());
	}
}
