/*
 * Runs a cutscene through state kept in _pendingMapId, IsCheckDone and _playing.
 * CheckCutsceneCondition sets a pending map and starts LoadCutscene, which holds IsCheckDone false
 * until the bundle is done. startcutscene then activates the object and shows CutscenePad. Ending
 * through Update or JumpCutscene stores a PlayerPrefs flag, so this character skips that map's
 * cutscene afterwards; ClearRef resets everything without storing it.
 */
using System.Collections;
using AssetBundles;
using UnityEngine;

/// <summary>
/// 过场剧情：进入剧情地图时检查是否要播放（每个角色每张剧情地图只播一次），
/// 读条结束后开始播放，播放期间隐藏怪物并显示可跳过的遮挡界面
/// </summary>
public class CutSceneManager : MonoBehaviour
{
    /// <summary>
    /// 剧情资源的检查（加载）已结束
    /// </summary>
    public bool IsCheckDone = true;

    private uint _pendingMapId;

    private GameObject _cutsceneObj;

    private bool _playing;

    private static string PlayedKey(uint mapid)
    {
        // sid 5, map 1001 and cid 42 give the key "5cutscene1001_42".
        return SystemManager.sid + "cutscene" + mapid + "_" + PlayerManager.characterInfo.cid;
    }

    /// <summary>
    /// 进入地图 mapid：是剧情地图且本角色还没看过时，加载剧情并返回 true
    /// </summary>
    public bool CheckCutsceneCondition(uint mapid)
    {
        if (MapManager.Instance == null || !MapManager.Instance.isCurmapIDCutSceneMap(mapid))
        {
            return false;
        }
        if (PlayerPrefs.HasKey(PlayedKey(mapid)))
        {
            return false;
        }
        _pendingMapId = mapid;
        // Cleared before the coroutine starts, so startcutscene waits for the load.
        IsCheckDone = false;
        StartCoroutine(LoadCutscene(mapid));
        return true;
    }

    private IEnumerator LoadCutscene(uint mapid)
    {
        // Without a bundle loader _cutsceneObj stays null, yet IsCheckDone still returns to true.
        if (GameManager.assetBundleNew != null)
        {
            string name = "cutscene_" + mapid;
            ABLoadInfo info = GameManager.assetBundleNew.CreatAB("cutscene/" + name + AssetBundleManagerNew.PrefabSuffix, name, false, true, AssetType.Normal, false, false, false);
            while (!info.IsDone)
            {
                yield return null;
            }
            _cutsceneObj = info.objInst as GameObject;
        }
        IsCheckDone = true;
    }

    /// <summary>
    /// 开始播放已加载的剧情（没有待播剧情时什么也不做）
    /// </summary>
    public void startcutscene()
    {
        // Needs a pending map, a finished load and no current playback, so repeat calls do
        // nothing.
        if (_pendingMapId == 0 || !IsCheckDone || _playing)
        {
            return;
        }
        _playing = true;
        // If nothing loaded, _playing is still set and the next Update ends it, marking the map as
        // seen.
        if (_cutsceneObj != null)
        {
            _cutsceneObj.SetActive(true);
        }
        if (GUIManager.CutscenePad != null)
        {
            GUIManager.CutscenePad.ShowPad(true);
        }
    }

    void Update()
    {
        // 剧情对象播完（失活、被销毁或没有动画可播）时结束
        if (_playing && (_cutsceneObj == null || !_cutsceneObj.activeSelf || _cutsceneObj.GetComponent<Animator>() == null))
        {
            EndCutscene();
        }
    }

    public bool CutscenePlaying()
    {
        return _playing;
    }

    /// <summary>
    /// 剧情播放期间怪物隐藏
    /// </summary>
    public bool CheckMonsterHide(int modelId)
    {
        // modelId is unused; monsters also hide while a pending cutscene is still loading.
        return _playing || (_pendingMapId != 0 && !IsCheckDone);
    }

    /// <summary>
    /// 跳过正在播放的剧情
    /// </summary>
    public void JumpCutscene()
    {
        if (_playing)
        {
            EndCutscene();
        }
    }

    private void EndCutscene()
    {
        if (_pendingMapId != 0 && PlayerManager.characterInfo != null)
        {
            // Skipping marks the map as seen, just as a natural end does.
            PlayerPrefs.SetInt(PlayedKey(_pendingMapId), 1);
        }
        _playing = false;
        _pendingMapId = 0;
        if (_cutsceneObj != null)
        {
            Destroy(_cutsceneObj);
            _cutsceneObj = null;
        }
        if (GUIManager.CutscenePad != null && GUIManager.CutscenePad.IsShow())
        {
            GUIManager.CutscenePad.ShowPad(false);
        }
    }

    /// <summary>
    /// 离开地图：结束并清理剧情
    /// </summary>
    public void CheckCutSceneEndOp()
    {
        // JumpCutscene stores the flag only if playback began. ClearRef then stops a load in
        // progress, so an unplayed cutscene can still play on a later visit.
        JumpCutscene();
        ClearRef();
    }

    public void ClearRef()
    {
        StopAllCoroutines();
        _playing = false;
        _pendingMapId = 0;
        IsCheckDone = true;
        if (_cutsceneObj != null)
        {
            Destroy(_cutsceneObj);
            _cutsceneObj = null;
        }
    }
}
