/*
 * Runs the platform-load update step: Operation hands the static apkUrl to an Android platform
 * updater, or otherwise shows an error dialog whose only button quits the application, and logs
 * the error.
 */
using UnityEngine;
using Mogo.Util;

public class UpdateStep_LoadPlatform : UpdateStep_Base
{
	public UpdateStep_LoadPlatform()
		: base()
	{
		CurStep = UpdateStep_Base.Step.LoadPlatform;
	}

	public override void Operation(string GameConfigPath, string assetIp)
	{
		base.Operation(GameConfigPath, assetIp);

		LoadPlatApkFromDNS(apkUrl);

	}

	
	/// <summary>
	/// Static, so all instances share it; SetApkUrl must set it before Operation reads it.
	/// </summary>
	private static string apkUrl;

	public static void SetApkUrl(string apkUrl_)
	{
		apkUrl = apkUrl_;	
	}

	private void LoadPlatApkFromDNS(string apkUrl)
	{
		if (!apkUrl.IsNullOrEmpty())//判断是否下载客户端地址正确
		{
			IPlatformUpdate platUpdate = PlatformFactory.CreatePlatfrom("Android");
			platUpdate.DoPlatformUpdate(apkUrl);
		}
		else
		{
			string msg = "apkUrl.IsNullOrEmpty(),跳转地址不对";
			ShowConfirm("异常", "无法下载客户端", "退出游戏",
				()=>
				{
					Application.Quit();
				},
				msg);
			LoggerHelper.Error(msg, true);
		}
	}
}
