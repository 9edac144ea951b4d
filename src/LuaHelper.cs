/*
 * Static helpers callable from Lua. They filter arrays by a field value, format strings, look up
 * types, create generic lists, load textures and atlases through LuaPanelManager coroutines, and
 * clear cached message listeners. The loading helpers start coroutines on LuaPanelManager.Instance
 * and pass the loaded result to a callback. cachedListen maps a message argument type to a holder
 * object, which RemoveAllCachedListenMessage uses to unregister that holder's listener from
 * Messenger<T>.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XLua;
using Welrovo.Game;

public class LuaHelper
{
    /// <summary>
    /// Keyed by the Messenger type argument. Each value must expose a public Listener property,
    /// which is read by reflection when listeners are removed.
    /// </summary>
    public static Dictionary<Type, object> cachedListen = new Dictionary<Type, object>();

    static Assembly assembly = null;

    /// <summary>
    /// 数组what条件查询
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ListT"></param>
    /// <param name="ht"></param>
    /// <returns></returns>
    public static T[] Execute<T>(T[] ListT, Hashtable ht)
    {
        T[] arrayT = null;

        // Only the first entry of the hashtable is used as the condition, and which entry comes
        // first follows Hashtable's own ordering. An empty table yields a default entry with a
        // null Key, and ToString then throws.
        string Key = ht.Cast<System.Collections.DictionaryEntry>().FirstOrDefault().Key.ToString();
        string Value = ht.Cast<System.Collections.DictionaryEntry>().FirstOrDefault().Value.ToString();

        // Compares as strings. The public field named Key is read by reflection from each non-null
        // element and converted with ToString. For example, Key "id" with Value 3 keeps elements
        // whose id prints as "3". Null elements are dropped, and a name with no matching public
        // field throws.
        IEnumerable<T> Items = ListT.Where(m => { if (m != null) { string v = m.GetType().GetField(Key).GetValue(m).ToString(); return v == Value; } return false; });
        arrayT = Items.ToArray<T>();

        return arrayT;
    }


    /// <summary>
    /// string.Format
    /// </summary>
    /// <param name="formatString"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public static string Format(string formatString, object[] args)
    {
        return string.Format(formatString, args);
    }

    /// <summary>
    /// System.Type.GetType(typeName
    /// </summary>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public static Type GetType(string typeName)
    {
        // Type.GetType needs an assembly-qualified name for types outside the calling assembly and
        // mscorlib, and it returns null for names it cannot resolve.
        return Type.GetType(typeName);
    }

    /// <summary>
    /// 创建泛型listGetTypes
    /// </summary>
    /// <param name="typeName"></param>
    /// <returns></returns>
    public static IList CreateGeneric(string typeName)
    {
        Type typeGeneric = typeof(List<>);
        // Builds List<T> for the named type. For example, "System.Int32" gives a List<int> typed
        // as IList. An unresolved name passes null to MakeGenericType, which throws.
        var IList = Activator.CreateInstance(typeGeneric.MakeGenericType(new Type[] { Type.GetType(typeName) })) as IList;
        return IList;
    }

    /// <summary>
    /// 加载模型
    /// </summary>
    /// <param name="modelId"></param>
    /// <param name="callBackLuaFunction"></param>
    public static void LoadModel(int modelId, object callBackLuaFunction, object luaParam)
    {
        // Requires LuaPanelManager.Instance to exist, because the coroutine runs on that
        // component.
        LuaPanelManager.Instance.StartCoroutine(LoadModelCoroutine(modelId, callBackLuaFunction, luaParam));
    }

    /// <summary>
    /// 加载模型协程
    /// </summary>
    /// <param name="modelId"></param>
    /// <param name="callBackLuaFunction"></param>
    /// <returns></returns>
    public static System.Collections.IEnumerator LoadModelCoroutine(int modelId, object callBackLuaFunction, object luaParam)
    {
        yield break;
    }

    public static void UnLoadModel(int modelID)
    {
    }


    //加载图片
    public static void LoadTexture(string name, Action<Texture2D> callBackFunction)
    {
        // The callback receives whatever LoadTexture2D passes when its own callback fires.
        LuaPanelManager.Instance.StartCoroutine(LuaPanelManager.Instance.LoadTexture2D(name, (obj) =>
            {
                callBackFunction(obj);
            }));
    }

    //加载图集
    public static void LoadUIAtlas(string name, Action<UIAtlas> callBackAction)
    {
        LuaPanelManager.Instance.StartCoroutine(LuaPanelManager.Instance.LoadAtlas<UIAtlas>(name, (obj) =>
            {
                callBackAction(obj);
            }));
    }

    //卸载
    public static void UnloadObject(string name, bool force = false)
    {
        // Names are lowercased before the atlas lookup. A missing manager makes this return
        // quietly.
        string key = name.ToLower();

        if (LuaPanelManager.Instance == null)
        {
            return;
        }

        var info = LuaPanelManager.Instance.GetAtlas(key);
        // Only infos flagged IsUnLoad are unloaded, and force is passed through unchanged.
        if (info != null && info.IsUnLoad)
        {
            info.Unload(force);
        }
    }

    /// <summary>
    /// 检测屏蔽字组装String，用于检测游戏名、组队说明
    /// </summary>
    /// <param name="str"></param>
    public static bool CheckShieldWorld(string str)
    {
        return false;
    }

    public static string ReplaceShieldWorld(string str)
    {
        return str;
    }

    /// <summary>
    /// 去除字符前后空格
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string Trim(string str)
    {
        return str.Trim();
    }
    /// <summary>
    /// ui坐标转换
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector3 GetUIPosition(Vector3 pos)
    {
        // Projects a world point into screen pixels through UICamera.currentCamera.
        return UICamera.currentCamera.WorldToScreenPoint(pos);
    }

    public delegate void VoidDelegate();

    public static void RemoveAllCachedListenMessage()
    {
        // For each cached type T, builds Messenger<T> by reflection. It then calls the static
        // RemoveListener with the type's short name as the message name and the cached Listener.
        foreach (var v in cachedListen)
        {
            var messengeType = typeof(Messenger<>);
            messengeType = messengeType.MakeGenericType(new Type[] { v.Key });
            var method = messengeType.GetMethod("RemoveListener");
            var value = v.Value;
            var listener = value.GetType().GetProperty("Listener").GetValue(value, null);
            method.Invoke(null, new object[] { v.Key.Name, listener });
        }
        // Cleared only after the loop, since changing a dictionary during foreach throws.
        cachedListen.Clear();
    }
}
