/*
 * Passes an update download URL to the current Android activity by calling its DownLoadNewApk
 * method through Unity's Java bridge, unless the XLua delegate takes the call.
 */
using UnityEngine;

public class PlatformUpdate_Android : IPlatformUpdate
{
	private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor = null;

	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_DoPlatformUpdate = null;

	public PlatformUpdate_Android()
	{
		if (_c__Hitfix0_ctor != null)
		{
			_c__Hitfix0_ctor(this);
		}
	}

	//连接到android原生层触发下载地址
	void IPlatformUpdate.DoPlatformUpdate(string downLoadURL){
		if (__Hitfix0_DoPlatformUpdate != null)
		{
			__Hitfix0_DoPlatformUpdate(this, downLoadURL);
			return;
		}
        
		// The activity is looked up from UnityPlayer.currentActivity on every call.
		AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jobj = jcls.GetStatic<AndroidJavaObject>("currentActivity");
		jobj.Call("DownLoadNewApk",downLoadURL);
	}
}
