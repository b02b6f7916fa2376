/*
 * Schedules one local notification at startup from an XML resource whose entries each carry a
 * name, title, text and target time. GetTimesConfig turns every entry into seconds from now and
 * keeps only the future ones. It also fills SecondsList as a side effect, so Start must create
 * that list before calling it. Start then picks the entry with the smallest delay and hands it to
 * SimpleNotification.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
public class AndroidNotification : MonoBehaviour {
	private List<AndroidPushStruct> TimeList;
	/// <summary>
	/// Delays of the kept entries, added in the same order as TimeList; sorting it puts the
	/// earliest delay at index 0.
	/// </summary>
	private List<int> SecondsList;
	private void Start() 
	{
		SecondsList = new List<int>();
		SimpleNotification.Notification notification = new SimpleNotification.Notification();
		notification.needVibrate = false; 
		
		TimeList = GetTimesConfig("AndroidTimes");
		if (SecondsList.Count > 0)
		{
			SecondsList.Sort();
			//通过查找拿到数组中的最小数字
			AndroidPushStruct item = TimeList.Find(o => o.Seconds == SecondsList[0]);
			notification.SetNotification( item.Name,item.Title, item.Text ,  item.Seconds);//秒数
		}
	}

	public List<AndroidPushStruct> GetTimesConfig(string xml)
	{
		Debug.Log("System.DateTime.Now:" + System.DateTime.Now);

		List<AndroidPushStruct> objList = new List<AndroidPushStruct>();
		TextAsset txtConfig = (TextAsset)Resources.Load("XML/" + xml, typeof(TextAsset));
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(txtConfig.text);
		XmlNode xmlNode = xmlDoc.DocumentElement;
		foreach (XmlElement xmlEle in xmlNode)
		{
			AndroidPushStruct obj = new AndroidPushStruct();
			obj.Name = xmlEle.Attributes["name"].Value;
			obj.Title = xmlEle.Attributes["title"].Value;
			obj.Text = xmlEle.Attributes["text"].Value;
			DateTime begin = System.DateTime.Now;
			
			string timeinfo = xmlEle.Attributes["time"].Value;
			DateTime end = Convert.ToDateTime(timeinfo);
			TimeSpan span = end.Subtract(begin);
			
			// Whole seconds until the entry's time, with fractions dropped: a span of 1 day 2 h 3
			// min 4 s gives 86400 + 7200 + 180 + 4 = 93784.
			int seconds = span.Days * 86400 + span.Hours * 3600 + span.Minutes * 60 + span.Seconds;
			Debug.Log("秒数：" + seconds);
			// Times now or in the past give zero or less and are skipped, so they never reach
			// either list.
			if(seconds > 0)
			{
				obj.Seconds = seconds;//设置了推送时间
				objList.Add(obj);
				SecondsList.Add(seconds);
			}
		}
		return objList;
	}

	public class AndroidPushStruct
	{
		public string Name;
		public string Title;
		public string Text;
		public int Seconds;
	}
}
