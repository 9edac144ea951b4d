/*
 * Panel for choosing a skill for a slot: OpenChangeSKill stores the list and callback and shows
 * the panel; a click reports the chosen id and closes it. Closing always drops the callback, so a
 * later click cannot reach an old caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//切换技能位上技能的选择面板
public class SkillChangeController : MonoBehaviour
{
    private static SkillChangeController _instance;

    public static SkillChangeController Instance
    {
        get { return _instance; }
    }

    public GameObject panel;
    public List<skillsInfo> skills = new List<skillsInfo>();
    private Action<int> onChoose;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void OpenChangeSKill(List<skillsInfo> data, Action<int> callback)
    {
        // Keeps a reference to the caller's list, not a copy.
        skills = data;
        onChoose = callback;
        if (panel != null)
        {
            panel.SetActive(true);
        }
    }

    //点击面板中的技能，物体名为技能id
    public void OnClickSkill(GameObject go)
    {
        int id;
        // If the object name is not an integer, the callback is skipped but the panel still
        // closes.
        if (onChoose != null && int.TryParse(go.name, out id))
        {
            onChoose(id);
        }
        CloseChangeSkillPanel();
    }

    public void CloseChangeSkillPanel()
    {
        onChoose = null;
        if (panel != null)
        {
            panel.SetActive(false);
        }
    }
}
