/*
 * Base for one step of the update flow: a subclass sets CurStep and calls Operation, which logs
 * the step with its inputs and reports the step to UpdateManager, and ShowConfirm forwards a
 * dialog request there too.
 */
using System;
using UnityEngine;
using Mogo.Util;

/// <summary>
/// 更新流程中的一步
/// </summary>
public class UpdateStep_Base
{
    public enum Step
    {
        LoadPlatform,
        DownLoadFiles,
        PreloadObjects,
        Hotfix,
        Finished,
    }

    public Step CurStep;

    public UpdateStep_Base()
    {
    }

    public virtual void Operation(string GameConfigPath, string assetIp)
    {
        LoggerHelper.Info("UpdateStep " + CurStep + " GameConfigPath=" + GameConfigPath + " assetIp=" + assetIp);
        // Both methods skip the UpdateManager call when no instance exists, so a step can still
        // run and only the log line is written.
        if (UpdateManager.Instance != null)
        {
            UpdateManager.Instance.SetCurStep(CurStep);
        }
    }

    public void ShowConfirm(string title, string content, string btn, Action action, string log)
    {
        if (UpdateManager.Instance != null)
        {
            UpdateManager.Instance.ShowConfirm(title, content, btn, action, log);
        }
    }
}
