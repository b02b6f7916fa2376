/*
 * Asks an Android plugin whether an app with a given package name is installed and shows the
 * answer in a label. Start must run SDKInstance first, because it sets mBtJavaClass and passes the
 * current activity and this object's name to the plugin. WeChatAppCheck then sends the package
 * name through that class.
 */
using UnityEngine;
/// <summary>
/// 游戏包名
/// </summary>
public class AppCheck : MonoBehaviour {
	public string PackageName;//包名称

	public UILabel AppCheckLabel;
	AndroidJavaObject mBtJavaObject;
	AndroidJavaClass mBtJavaClass;

	void Start()
	{ 
		SDKInstance(this.gameObject.name);
		
		WeChatAppCheck(PackageName);
	}
    
    public  void SDKInstance(string handlename)
    {
        //先找类的路径，注意空间名的写法
            mBtJavaClass = new AndroidJavaClass("com.niel.appInstalledCheck.MainActivity");
            using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))//这里类似与jni c0中找java类。
            {
                using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))//获取unity的上下文实例。
                {
                    //调用其内部方法，onCreate是java类中定义的方法，currentActivity和handlename是传入的参数。
                    mBtJavaClass.CallStatic("onCreate", currentActivity,handlename);//初始化
                }
            }
    }

	public  void WeChatAppCheck(string pkName)
	{
		mBtJavaClass.CallStatic("CheckInstallApp",pkName);//如用微信支付，传入com.tencent.mm
	}

	/// <summary>
	/// Writes whatever string it receives into the label unchanged.
	/// </summary>
	private void WeChatAppCheckResult(string result)
	{
		AppCheckLabel.text = result;
	}
	
}
