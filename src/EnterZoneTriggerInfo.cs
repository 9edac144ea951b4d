/*
 * Plain record of one zone trigger and the Lua function name it holds.
 */
using UnityEngine;
using XLua;

public class EnterZoneTriggerInfo
{
	public int index;
	public GameObject obj;
	public Vector3 position;
	public bool isTriggered;
	public string callLuaFunctionName;
}
