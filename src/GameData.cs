/*
 * Holds process-wide settings as public static fields, so any code can read or overwrite them at
 * any time, with no locking or reset.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GameData
{
    public static string Key = "<ENCRYPTION_KEY_PLACEHOLDER>";
    public static bool fromSDK;
    public static bool fromUpdate;
    public static string AssetIp;
    public static string ServerName;
    public static string ServerIp;
    public static int ServerPort;
    public static string AccountName;
    public static string Password;
    /// <summary>
    /// Both check lists start as empty arrays rather than null, so callers can loop over them
    /// before anything is assigned.
    /// </summary>
    public static string[] CheckUserName = new string[0];
    public static string CheckServerIP;
    public static string CheckServerPort;
    public static string SnAddress;
    public static string HintContent;
    public static string SdkPayBackUrl = string.Empty;
    public static int CheckType = 1;
    public static string[] CheckUserIp = new string[0];
    public static int pushMsgLength = 0;
}
