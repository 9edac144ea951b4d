/*
 * Drives the move from character selection into the game. A static listener reacts to each
 * character list from the server. It refreshes the sorted list and then either enters with a newly
 * created character or selects the first one. OnClickEnterGame blocks double entry and starts the
 * teardown coroutine on CharacterBuilder. EnterMapLevel keeps this object across the scene load,
 * loads the map level, copies the selected character into the player info and joins the game, then
 * destroys itself. DoBack stops that flow.
 */
using System.Collections;
using System.Collections.Generic;
using Mogo.Util;
using NetSocket.Request;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 选角场景的流程：进入游戏时载入地图关卡场景并以选中的角色进入；返回登录时清掉选角的状态
/// </summary>
public class CharbuilderManager : MonoBehaviour
{
    private static CharbuilderManager _instance;

    public static CharbuilderManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private bool _entering;

    /// <summary>
    /// Static, so the listener is registered only once even when the component is created again.
    /// The handler reads _instance rather than a captured this.
    /// </summary>
    private static bool _listenerAdded;

    void Awake()
    {
        _instance = this;
        if (!_listenerAdded)
        {
            _listenerAdded = true;
            NetSocket.MsgManager.AddListener<s2c_ret_login>(OnCharList);
        }
    }

    /// <summary>
    /// 选角场景里服务器发来角色列表（建角、删角之后）：刷新列表；新建了角色时选中它并进入游戏
    /// </summary>
    private static void OnCharList(s2c_ret_login msg)
    {
        if (_instance == null || CharacterBuilder.instance == null || msg.chas == null)
        {
            return;
        }
        SystemManager sm = SystemManager.instance;
        // The ids from the previous list let the new list reveal a newly created character.
        HashSet<int> old = new HashSet<int>();
        for (int i = 0; i < sm.mCharList.Count; i++)
        {
            old.Add(sm.mCharList[i].cid);
        }
        sm.mCharList = msg.chas;
        // Sorts by last in descending order, so the character with the largest last value comes
        // first.
        sm.mCharList.Sort(delegate (CharInfo small, CharInfo big)
        {
            return big.last.CompareTo(small.last);
        });
        for (int i = 0; i < sm.mCharList.Count; i++)
        {
            // The first id not seen before is taken as the new character, which is selected and
            // entered at once.
            if (!old.Contains(sm.mCharList[i].cid))
            {
                sm.selectIndex = (uint)i;
                sm.cid = (uint)sm.mCharList[i].cid;
                sm.selChaCamp = sm.mCharList[i].camp;
                _instance.OnClickEnterGame();
                return;
            }
        }
        //删了角色：选中列表里的第一个
        sm.selectIndex = 0;
        if (sm.mCharList.Count > 0)
        {
            sm.cid = (uint)sm.mCharList[0].cid;
            sm.selChaCamp = sm.mCharList[0].camp;
        }
        CharacterBuilder.instance.ShowCharList(true);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// 点击进入游戏：拆掉选角场景后进入
    /// </summary>
    public void OnClickEnterGame()
    {
        // _entering blocks repeated clicks until DoEnterMapLevel finishes or DoBack resets it.
        if (_entering || CharacterBuilder.instance == null)
        {
            return;
        }
        if (SystemManager.instance.mCharList.Count == 0)
        {
            CharacterBuilder.instance.SetTips("请先创建角色");
            return;
        }
        _entering = true;
        PlatformSdkManager.Instance.SDKEventPoint("Game_CharBuild_EnterGame");
        CharacterBuilder.instance.StartCoroutine("_DoEnterGame");
    }

    /// <summary>
    /// 选角场景已拆掉：载入地图关卡场景，然后以选中的角色进入游戏（服务器回复换图消息后载入地图）
    /// </summary>
    public void EnterMapLevel()
    {
        _entering = true;
        DontDestroyOnLoad(gameObject);
        StartCoroutine(DoEnterMapLevel());
    }

    private IEnumerator DoEnterMapLevel()
    {
        string level = SystemManager.mapLevel;
        if (!string.IsNullOrEmpty(level))
        {
            LoggerHelper.Info("load map level " + level);
            AsyncOperation async = SceneManager.LoadSceneAsync(level);
            // An empty mapLevel skips the load and joins the game straight away.
            yield return async;
        }
        SetSelectedRole();
        SystemManager.instance.DoJoinGame();
        _entering = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// 选中的角色即进入世界的自己：名字、职业、性别、阵营与等级
    /// </summary>
    private static void SetSelectedRole()
    {
        SystemManager sm = SystemManager.instance;
        // An out-of-range index, such as 0 on an empty list, leaves the player info untouched.
        if (sm.selectIndex >= sm.mCharList.Count)
        {
            return;
        }
        CharInfo c = sm.mCharList[(int)sm.selectIndex];
        Cross.RoleInfo p = PlayerManager.characterInfo;
        p.cid = (uint)c.cid;
        p.name = c.name;
        p.carr = c.carr;
        p.carrlvl = c.clvl;
        p.sex = c.sex;
        p.camp = c.camp;
        p.level = c.lvl;
    }

    /// <summary>
    /// 返回登录：停掉进入游戏的流程
    /// </summary>
    public void DoBack()
    {
        StopAllCoroutines();
        _entering = false;
    }
}
