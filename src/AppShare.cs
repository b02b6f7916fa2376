/*
 * Captures the screen, shares the picture to Sina Weibo or WeChat through ShareSDK, saves it to
 * the device gallery and shows brief tip sprites. Start registers this object as the callback
 * target and configures each platform. The share methods send imgPath, which only IETakeScreenShot
 * sets, so a capture must come before any share or save. ShareType records the platform used last
 * and decides whether a failed share still shows the share tip. Results come back through
 * ShareResultHandler, and every tip coroutine shows its sprite for one second.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using System.Collections;
using System.IO;
using System; 
using System.Collections.Generic;

public class AppShare : MonoBehaviour
{
	public GameObject ShareGroup; 
	public GameObject[] shareBtns;
	public UISprite DownloadTips;//下载
	public UISprite ShareTips;//分享
	public UISprite SaveTips;//保存
  
    /// <summary>
    /// Static, so it is shared across instances; it holds the full path of the newest capture and
    /// changes on each screenshot.
    /// </summary>
    public static string imgPath;//sharesdk要分享图片地址
    public static bool IsSharing = false;

    public GameObject photoScriptObj;

	string screenshotFilename;

	/// <summary>
	/// Set to 1 by the Weibo share and to 0 by both WeChat shares; only ShareResultHandler reads
	/// it.
	/// </summary>
	private int ShareType;
    void Start()
    {
        // when the status of app changed,send the message to
        // the GameObject(named "ShareSDK" as default)on the scene
        // register the game object name here.
        ShareSDK.setCallbackObjectName(this.gameObject.name);

      ShareSDK.open("YOUR_SHARESDK_APP_KEY");
     
		Hashtable sinaConf = new Hashtable ();
		sinaConf.Add ("app_key", "YOUR_WEIBO_APP_KEY");
        sinaConf.Add("app_secret", "YOUR_WEIBO_APP_SECRET");
		sinaConf.Add ("redirect_uri", "https://api.weibo.com/oauth2/default.html");
		ShareSDK.setPlatformConfig (PlatformType.SinaWeibo, sinaConf);

		Hashtable wechatConf = new Hashtable();
        wechatConf.Add ("app_id", "YOUR_WECHAT_APP_ID");
		wechatConf.Add("app_secret","YOUR_WECHAT_APP_SECRET");
		wechatConf.Add ("redirect_uri", "http://www.studio.example");
		ShareSDK.setPlatformConfig (PlatformType.WeChat, wechatConf);
		// Chat, Moments and Favorites all use the same credentials table.
		ShareSDK.setPlatformConfig (PlatformType.WeChatMoments, wechatConf);
		ShareSDK.setPlatformConfig (PlatformType.WeChatFavorites, wechatConf);
    }


    void Update()
    {
        // Unity maps the Android back key to Escape, so pressing back shuts ShareSDK down.
        if (Input.GetKeyDown(KeyCode.Escape))
            ShareSDK.close();
    }

    //新浪朋友
    public void SinaWeiboFriends()
    {
        ShareType = 1;
        Debug.Log("SinaWeiboFriends Share");

        Hashtable content = new Hashtable();
        content["content"] = "《不良人》手游自带3D角色互动拍照";
        content["image"] = imgPath;
        content["title"] = "《不良人》AR拍照";
        content["description"] = "《不良人》手游自带3D角色互动拍照";
        content["url"] = "http://game.example";
        // The type is sent as the numeric value of the Image content type, written as a string.
        content["type"] = Convert.ToString((int)ShareContentType.Image);
        content["siteUrl"] = "http://game.example";
        content["site"] = "《不良人》AR";
        content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
		// The outcome arrives later in ShareResultHandler, not as a return value.
		ShareSDK.shareContent (PlatformType.SinaWeibo, content, ShareResultHandler);

    }
    //微信朋友
    public void WeChatWeiboFriends() 
    {
        ShareType = 0;
        Debug.Log("WeChatWeiboFriends Share");
        Hashtable content = new Hashtable();
        content["content"] = "《不良人》手游自带3D角色互动拍照";
        content["image"] = imgPath;
        content["title"] = "《不良人》AR拍照";
        content["description"] = "《不良人》手游自带3D角色互动拍照";
        content["url"] = "http://game.example";
        content["type"] = Convert.ToString((int)ShareContentType.Image);
        content["siteUrl"] = "http://game.example";
        content["site"] = "ShareSDK";
        content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
		ShareSDK.shareContent (PlatformType.WeChat, content, ShareResultHandler);
    }
    //微信朋友圈
    public void WeChatFriendsShareCycle()
    {
        ShareType = 0;
        Debug.Log("WeChatFriendsShareCycle Share");
        Hashtable content = new Hashtable();
        content["content"] = "《不良人》手游自带3D角色互动拍照";
        content["image"] = imgPath;
        content["title"] = "《不良人》AR拍照";
        content["description"] = "《不良人》手游自带3D角色互动拍";
        content["url"] = "http://game.example";
        content["type"] = Convert.ToString((int)ShareContentType.Image);
        content["siteUrl"] = "http://game.example";
        content["site"] = "ShareSDK";
        content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
		ShareSDK.shareContent (PlatformType.WeChatMoments, content, ShareResultHandler);
    }

	 #region About Result
    /// <summary>
    /// Logs the outcome only; on failure it reads error_code and error_msg from the error table.
    /// </summary>
    void AuthResultHandler(ResponseState state, PlatformType type, Hashtable error)
    {
        Debug.Log("AuthResultHandler");
        if (state == ResponseState.Success)
        {
            Debug.Log("success !");
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }

    void GetUserInfoResultHandler(ResponseState state, PlatformType type, Hashtable user, Hashtable error)
    {
        Debug.Log("GetUserInfoResultHandler");
        if (state == ResponseState.Success)
        {
            Debug.Log("get user result :");
            Debug.Log(MiniJSON.jsonEncode(user));
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }

    }

    void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
		Debug.Log("ShareResultHandler:"+state);
        if (state == ResponseState.Success)
        {
            Debug.Log("share111111 result :Success " + MiniJSON.jsonEncode(shareInfo));
			StartCoroutine(IEShowShareTips());
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
			// A failed WeChat share still shows the share tip, while a failed Weibo share shows
			// nothing.
			if(ShareType == 0)
			{
				StartCoroutine(IEShowShareTips());			
			}
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }

    void GetFriendsResultHandler(ResponseState state, PlatformType type, System.Collections.ArrayList friends, Hashtable error)
    {
        Debug.Log("GetFriendsResultHandler");
        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJSON.jsonEncode(friends));
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }

    void GetTokenResultHandler(ResponseState state, PlatformType type, Hashtable credential, Hashtable error)
    {
        Debug.Log("GetTokenResultHandler");
        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJSON.jsonEncode(credential));
        }
        else if (state == ResponseState.Fail)
        {
            Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
        }
    }
    #endregion


	
	//截图
	void TakeScreenShot()
	{
		// Captures only while the photo panel's iTweenScaleMy reports isshow; otherwise the call
		// does nothing.
		if (photoScriptObj.GetComponent<iTweenScaleMy>().isshow){
			
			StartCoroutine(IETakeScreenShot());
		}else{
			return;
		}
	}


    IEnumerator IETakeScreenShot()
    {
        int count = shareBtns.Length;
        // Buttons are hidden so they stay out of the capture, and they come back after the frame
        // ends.
        for (int i = 0; i < count; i++)
            shareBtns[i].SetActive(false);
		// Deletes the previous capture before imgPath moves to a new name, so only one file is
		// kept.
		if(File.Exists(imgPath))
		{
            File.Delete(imgPath);
        }
        // The name joins the play time rounded up with a random 0–69; for example, Time.time 12.3
        // and 5 give share135.png. The same name can recur, which the next check covers.
        screenshotFilename = "share"+Math.Ceiling(Time.time)+UnityEngine.Random.Range(0, 70) + ".png";
        Debug.Log("Save screenshot " + screenshotFilename);
        // Builds the full path under persistentDataPath, where CaptureScreenshot writes a bare
        // file name on mobile.
        imgPath = Application.persistentDataPath + "/" + screenshotFilename;
        if (File.Exists(imgPath))
        {
            File.Delete(imgPath);
        }

        Application.CaptureScreenshot(screenshotFilename);


        // The capture completes at the end of the frame, so the buttons stay hidden until then.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < count; i++)
            shareBtns[i].SetActive(true);
    }

    //保存照片到相册
    private void SaveImageToGally()
    {
        StartCoroutine(IESaveImageToGally());
    }

    /// <summary>
    /// Copies the latest capture into the public Pictures folder on Android and asks the gallery to
    /// rescan it; on other platforms it captures the screen again. It relies on IETakeScreenShot
    /// having set imgPath and screenshotFilename.
    /// </summary>
    IEnumerator IESaveImageToGally()
    {
        GameObject go = new GameObject();
        go.name = "Screenshot";
        // A temporary ScreenshotManager lives for the length of the coroutine and is destroyed at
        // its end.
        go.AddComponent<ScreenshotManager>();

        yield return new WaitForEndOfFrame();
      
        if (Application.platform == RuntimePlatform.Android)
        {
            //android
			AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
			// Asks Android's Environment for the public Pictures directory and takes its absolute
			// path; CreateDirectory does nothing if the folder already exists.
			string pictures = environment.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory", environment.GetStatic<string>("DIRECTORY_PICTURES")).Call<string>("getAbsolutePath");
			Directory.CreateDirectory(pictures);
			string path = Path.Combine (pictures, screenshotFilename);
			Debug.Log("path:"+path);
			// Reads the saved capture as bytes through a file URL, and the yield waits until the
			// read finishes.
			WWW www = new WWW("file://" + imgPath);
			Debug.Log("imgPath:"+imgPath);
			yield return www;
             byte[] bytes = www.bytes;
            File.WriteAllBytes(path, bytes);
			// Collecting garbage and unloading unused assets releases memory held by the loaded
			// image before the gallery refresh.
			GC.Collect(); 
			Resources.UnloadUnusedAssets();
            // The gallery wrapper is fetched from this same GameObject, so it must sit beside this
            // component.
            GetComponent<RefreshGalleryWrapper>().RefreshGallery(path);
        }
        else
        {
            Application.CaptureScreenshot(screenshotFilename);
        }

        yield return new WaitForEndOfFrame();

        UnityEngine.Object.Destroy(go);
       
        StartCoroutine(IEShowSaveTips());

    }
	//领取奖励
	private void GetReward()
	{
		
		Application.OpenURL("http://game.example");
	}
	//下载游戏
	private void DownloadGame()
	{
			// Whole seconds until a fixed release time, using the same day, hour, minute and
			// second sum; for example, 2 days and 30 s left gives 172830.
			DateTime begin = System.DateTime.Now;
			DateTime end = Convert.ToDateTime("2015-05-04 00:00:00");
			
			TimeSpan span = end.Subtract(begin);
			
			int seconds = span.Days * 86400 + span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
			Debug.Log("秒数：" + seconds);
			// Before that time only the download tip flashes; afterwards the download page opens
			// and the share group hides.
			if(seconds > 0)
			{
				StartCoroutine(IEShowDownloadTips());
			}else{
					Application.OpenURL("http://game.example");
					ShareGroup.SetActive(false);
			}
	}
	
	/// <summary>
	/// Each tip coroutine enables its sprite, waits one second of scaled time, then hides the
	/// sprite again.
	/// </summary>
	IEnumerator IEShowDownloadTips()
	{
		print ("down");
		DownloadTips.enabled = true;
		yield return new WaitForSeconds(1);
		DownloadTips.enabled = false;
	}
	IEnumerator IEShowShareTips()
	{
		print ("share");
		ShareTips.enabled = true;
		yield return new WaitForSeconds(1);
		ShareTips.enabled = false;
	}

	IEnumerator IEShowSaveTips()
	{
		print ("showsave");
		SaveTips.enabled = true;
		yield return new WaitForSeconds(1);
		SaveTips.enabled = false;
	}
}
