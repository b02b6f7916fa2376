// A stand-in for the ShareSDK plugin and the platforms behind it: it keeps its set-up and answers each share at once.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType { SinaWeibo, WeChat, WeChatMoments, WeChatFavorites }
	public enum ResponseState { Success, Fail, Cancel }
	public enum ShareContentType { Text, Image }
	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public static class ShareSDK
	{
		static bool isOpen;
		static Dictionary<PlatformType, Hashtable> configs = new Dictionary<PlatformType, Hashtable>();

		public static void setCallbackObjectName(string name) { Debug.Log("ShareSDK: answers " + name); }

		public static void open(string appKey)
		{
			isOpen = true;
			Debug.Log("ShareSDK: open with " + appKey);
		}

		public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
		{
			configs[type] = configInfo;
			Debug.Log("ShareSDK: " + type + " set up");
		}

		public static void close()
		{
			isOpen = false;
			Debug.Log("ShareSDK: closed");
		}

		public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
		{
			// Codes 1 to 3 are this stub's own; a closed SDK reports 1 whatever else is wrong.
			int code = !isOpen ? 1 : !configs.ContainsKey(type) ? 2 : !File.Exists(content["image"] as string) ? 3 : 0;
			string[] messages = { "shared", "ShareSDK is not open", type + " is not set up", "no image file" };
			Debug.Log("ShareSDK: " + type + ": " + messages[code]);
			if (code == 0)
				resultHandler(ResponseState.Success, type, content, null, true);
			else
				resultHandler(ResponseState.Fail, type, null, new Hashtable { { "error_code", code }, { "error_msg", messages[code] } }, true);
		}
	}

	public static class MiniJSON
	{
		public static string jsonEncode(object json) { return JsonSerializer.Serialize(json, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }); }
	}
}
