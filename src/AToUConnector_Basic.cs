/*
 * Forwards Unity calls to Java methods on the current Android activity. Init reads UnityPlayer's
 * static currentActivity into jo, and each other method passes its string arguments to a Java
 * method of the same or a mapped name through AndroidJavaObject.Call. When jo is null, a method
 * logs an error and makes no call. Init must run before any other method. Every method is virtual,
 * so a subclass can change how it forwards.
 */
using System;
using UnityEngine;

#pragma warning disable 1591
public class AToUConnector_Basic
{
	/// <summary>
	/// Holds the UnityPlayer Java class, which is needed only to read currentActivity during Init.
	/// </summary>
	public AndroidJavaClass jc;
	/// <summary>
	/// The activity object that every forwarding method checks for null before it calls into Java.
	/// </summary>
	public AndroidJavaObject jo;

	/// <summary>
	/// Until this runs, jo stays null and each forwarding method only writes an error log.
	/// </summary>
	public virtual void Init()
	{
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		Debug.Log("==>jc:" + jc);
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("==>jo:" + jo);
	}

	public virtual void Login()
	{
		if (jo != null)
		{
            jo.Call("Login");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("Init()==>jo == null");
		}
	}

	public virtual bool GetIsPaying()
	{
		// Stays false when jo is null, so a caller gets the same result whether there is no bridge
		// or no payment in progress.
		bool isPaying = false;
		if (jo != null)
		{
			isPaying = jo.Call<Boolean>("GetIsPaying");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("GetIsPaying()==>jo == null");
		}
		return isPaying;
	}

	public virtual void Logout()
	{
		if (jo != null)
		{
            jo.Call("Logout");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("Logout()==>jo == null");
		}
	}

    public virtual void ExchangeGoods(string payJson)
    {
        if (jo != null)
        {
            jo.Call("ExchangeGoods", payJson);//Android接收
        }
        else
        {
            Mogo.Util.LoggerHelper.Error("ExchangeGoods()==>jo == null");
        }
    }

	public virtual void UpdateRoleInfo(string roleJson)
	{
		if (jo != null)
		{
            jo.Call("UpdateRoleInfo", roleJson);//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("UpdateRoleInfo()==>jo == null");
		}
	}

	public virtual void QuitGame()
	{
		// Both log messages in this method carry the ShowSDKLogout label, so its log lines read
		// the same as those from ShowSDKLogout.
		Mogo.Util.LoggerHelper.Info("UnityVerify-->PlatformSdkConnector-->ShowSDKLogout()");
		if (jo != null)
		{
            jo.Call("QuitGame");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("ShowSDKLogout()==>jo == null");
		}
	}

	public virtual void ShowSDKLogout()
	{
		Mogo.Util.LoggerHelper.Info("UnityVerify-->PlatformSdkConnector-->ShowSDKLogout()");
		if (jo != null)
		{
            jo.Call("ShowSDKLogout");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("ShowSDKLogout()==>jo == null");
		}
	}

	public virtual void GetLoginInfor()
	{
		Mogo.Util.LoggerHelper.Info("UnityVerify-->PlatformSdkConnector-->GetLoginInfor()");
		if (jo != null)
		{
            jo.Call("GetLoginInfor");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("GetLoginInfor()==>jo == null");
		}
	}

	public virtual void CreateRole(string para)
	{
		Mogo.Util.LoggerHelper.Info("UnityVerify-->PlatformSdkConnector-->CreateRole()");
		if (jo != null)
		{
            jo.Call("CreateRole", para);//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("CreateRole()==>jo == null");
		}
	}

	public virtual void InitRoleInfor(string gameRanking, string roleName, string area, string extroParam)
	{
		if (jo != null)
		{
			Mogo.Util.LoggerHelper.Info("===>InitRoleInfor");
            // The four strings are passed positionally, so their order must match the parameter
            // order of the Java method.
            jo.Call("InitRoleInfor", gameRanking, roleName, area, extroParam);//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("InitRoleInfor()==>jo == null");
		}
	}

	public virtual void SDKEventPoint(string eventType)
	{
		if (jo != null)
		{
			Mogo.Util.LoggerHelper.Info("===>SDKEventPoint");
            jo.Call("SDKEventPoint", eventType);//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("SDKEventPoint()==>jo == null");
		}
	}

	public virtual void NoLockScreen()
	{
		if (jo != null)
		{
			Mogo.Util.LoggerHelper.Info("===>NoLockScreen");
            jo.Call("NoLockScreen");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("AToUConnector_Basic NoLockScreen()==>jo == null");
		}
		// Runs whether or not the Java call was made.
		Debug.Log("AToUConnector_Basic-->NoLockScreen() ");
	}

	public virtual void RoleEnterGame(string roleInfo)
	{
		if (jo != null)
		{
			Mogo.Util.LoggerHelper.Info("===>RoleEnterGame");
            // The Java method called here is named reportServerCode, not RoleEnterGame.
            jo.Call("reportServerCode", roleInfo);//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("AToUConnector_Basic RoleEnterGame()==>jo == null");
		}
		Debug.Log("AToUConnector_Basic-->RoleEnterGame() ");
	}

    public virtual void OnClickUserCenter()
	{
		if (jo != null)
		{
			Mogo.Util.LoggerHelper.Info("===>OpenUserCenter");
            // The Java method called here is named OpenUserCenter.
            jo.Call("OpenUserCenter");//Android接收
		}
		else
		{
			Mogo.Util.LoggerHelper.Error("AToUConnector_Basic OpenUserCenter()==>jo == null");
		}
        Debug.Log("AToUConnector_Basic-->OpenUserCenter() ");
	}
}
#pragma warning restore 1591
