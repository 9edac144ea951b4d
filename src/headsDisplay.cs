/*
 * Creates and tracks head-up labels under this object for characters, drops, delivery points and
 * boss graves, each as a child GameObject with name, title, VIP, wuxun and speak labels. Each Add
 * method builds the labels, attaches a UIFollowTarget when a target exists, and stores the record
 * in _heads under the current _nextIndex. It returns that index before incrementing it. The update
 * methods find a record through BaseController.mHeadInfoIndex and rewrite label text and
 * visibility, and the Remove methods destroy the GameObject and drop the record.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 头顶信息: 玩家/怪物/掉落/传送点/首领墓碑头顶的名字、称号、VIP、武勋
/// </summary>
public class headsDisplay : MonoBehaviour
{
    /// <summary>
    /// Holds one head display: its root object, the followed target, the labels, and the plain name
    /// and clan name kept so the name label can be rebuilt.
    /// </summary>
    private class HeadInfo
    {
        public GameObject go;
        public GameObject target;
        public UILabel nameLabel;
        public UILabel titleLabel;
        public UILabel vipLabel;
        public UILabel wuxunLabel;
        public UILabel speakLabel;
        public string name;
        public string clanName;
        /// <summary>
        /// Holds the character type passed by the caller, or -1, -2 or -3 for item, delivery and
        /// boss grave heads.
        /// </summary>
        public int type;
    }

    private Dictionary<int, HeadInfo> _heads = new Dictionary<int, HeadInfo>();
    /// <summary>
    /// The index handed to the next head only grows, so removed indexes are not reused.
    /// </summary>
    private int _nextIndex = 0;

    /// <summary>
    /// _create registers the record at _nextIndex but does not advance it; each public Add method
    /// returns _nextIndex++ afterwards, so a second _create without that step would overwrite the
    /// first record.
    /// </summary>
    private HeadInfo _create(GameObject target, string name, int type)
    {
        HeadInfo info = new HeadInfo();
        info.go = new GameObject("head_" + _nextIndex);
        info.go.transform.parent = transform;
        info.target = target;
        info.type = type;
        info.name = name;
        info.nameLabel = _addLabel(info.go, "name");
        info.titleLabel = _addLabel(info.go, "title");
        info.vipLabel = _addLabel(info.go, "vip");
        info.wuxunLabel = _addLabel(info.go, "wuxun");
        info.speakLabel = _addLabel(info.go, "speak");
        info.titleLabel.gameObject.SetActive(false);
        info.vipLabel.gameObject.SetActive(false);
        info.wuxunLabel.gameObject.SetActive(false);
        info.speakLabel.gameObject.SetActive(false);
        info.nameLabel.text = name;
        if (target != null)
        {
            UIFollowTarget follow = info.go.AddComponent<UIFollowTarget>();
            follow.target = target.transform;
            follow.Inital();
        }
        _heads[_nextIndex] = info;
        return info;
    }

    private static UILabel _addLabel(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<UILabel>();
    }

    private HeadInfo _get(int index)
    {
        HeadInfo info;
        _heads.TryGetValue(index, out info);
        return info;
    }

    private HeadInfo _get(BaseController bc)
    {
        if (bc == null)
        {
            return null;
        }
        // The controller's mHeadInfoIndex must hold the index an Add method returned, or no head
        // is found.
        return _get(bc.mHeadInfoIndex);
    }

    private void _remove(int index)
    {
        HeadInfo info = _get(index);
        if (info != null)
        {
            _heads.Remove(index);
            Destroy(info.go);
        }
    }

    /// <summary>
    /// 添加角色/怪物头顶信息, 返回索引
    /// </summary>
    public int AddHeadInfo(GameObject target, int type, string name, long camp = 0, bool isVip = false, int title = -1, int vip = 0, string clanName = null, string nobName = null, string mateName = null, long clanid = 0)
    {
        HeadInfo info = _create(target, name, type);
        info.clanName = clanName;
        // With a clan name the label shows two lines: name A and clan B gives A, a newline, then
        // B.
        if (!string.IsNullOrEmpty(clanName))
        {
            info.nameLabel.text = name + "\n" + clanName;
        }
        // The VIP label shows only when isVip is set; vip 3 reads VIP3.
        if (isVip)
        {
            info.vipLabel.text = "VIP" + vip;
            info.vipLabel.gameObject.SetActive(true);
        }
        // Returns the index before incrementing it: the first head gets 0, the next 1.
        return _nextIndex++;
    }

    public void RemoveHeadInfo(int index)
    {
        _remove(index);
    }

    public int AddHeadInfo_item(GameObject target, string info, string color)
    {
        HeadInfo head = _create(target, info, -1);
        // Wraps the text in NGUI colour tags; color ff0000 gives [ff0000]text[-].
        head.nameLabel.text = "[" + color + "]" + info + "[-]";
        return _nextIndex++;
    }

    public void RemoveHeadInfo_item(int index)
    {
        _remove(index);
    }

    public int AddHeadInfo_delivery(GameObject target, string name)
    {
        _create(target, name, -2);
        return _nextIndex++;
    }

    public void RemoveHeadInfo_delivery(int index)
    {
        _remove(index);
    }

    public int AddHeadInfo_bossgrave(GameObject target, Cross.Variant name, string content)
    {
        // A null Variant gives an empty name.
        string str = name == null ? string.Empty : name._str;
        HeadInfo head = _create(target, str, -3);
        if (!string.IsNullOrEmpty(content))
        {
            head.titleLabel.text = content;
            head.titleLabel.gameObject.SetActive(true);
        }
        return _nextIndex++;
    }

    public void RemoveHeadInfo_bossgrave(int index)
    {
        _remove(index);
    }

    public void UpdateHeadinfoContent_bossgrave(int index, string content)
    {
        HeadInfo head = _get(index);
        if (head == null)
        {
            return;
        }
        head.titleLabel.text = content;
        // Empty content hides the title label instead of showing a blank line.
        head.titleLabel.gameObject.SetActive(!string.IsNullOrEmpty(content));
    }

    /// <summary>
    /// 模型换了以后头顶信息跟随新的模型
    /// </summary>
    public void UpdateHeadinfoOwner(BaseController bc)
    {
        HeadInfo head = _get(bc);
        // Without a head or a new model nothing changes, and the old follow target stays.
        if (head == null || bc.CoreModel == null)
        {
            return;
        }
        head.target = bc.CoreModel;
        UIFollowTarget follow = head.go.GetComponent<UIFollowTarget>();
        // A head created with a null target has no follower yet, so one is added here.
        if (follow == null)
        {
            follow = head.go.AddComponent<UIFollowTarget>();
        }
        follow.target = bc.CoreModel.transform;
        follow.Inital();
    }

    /// <summary>
    /// 只显示名字 / 显示完整信息
    /// </summary>
    public void HeadInfoShowModeChange(BaseController bc, bool onlyNameMode, string name)
    {
        HeadInfo head = _get(bc);
        if (head == null)
        {
            return;
        }
        // The new name is stored so that later colour refreshes in UpdateHeadDisplay rebuild from
        // it.
        head.name = name;
        if (onlyNameMode || string.IsNullOrEmpty(head.clanName))
        {
            head.nameLabel.text = name;
        }
        else
        {
            head.nameLabel.text = name + "\n" + head.clanName;
        }
        // Name-only mode hides title, VIP and wuxun; full mode shows each one only if it has text.
        head.titleLabel.gameObject.SetActive(!onlyNameMode && !string.IsNullOrEmpty(head.titleLabel.text));
        head.vipLabel.gameObject.SetActive(!onlyNameMode && !string.IsNullOrEmpty(head.vipLabel.text));
        head.wuxunLabel.gameObject.SetActive(!onlyNameMode && !string.IsNullOrEmpty(head.wuxunLabel.text));
    }

    public void UpdateVip(BaseController bc, bool isShow, uint vip)
    {
        HeadInfo head = _get(bc);
        if (head == null)
        {
            return;
        }
        // Hiding also clears the text, so a later HeadInfoShowModeChange keeps the VIP label
        // hidden.
        head.vipLabel.text = isShow ? "VIP" + vip : string.Empty;
        head.vipLabel.gameObject.SetActive(isShow);
    }

    public void UpdateWuxun(BaseController bc, string wuxun)
    {
        HeadInfo head = _get(bc);
        if (head == null)
        {
            return;
        }
        // A null wuxun is stored as empty text, so the mode switch treats it as absent.
        head.wuxunLabel.text = wuxun ?? string.Empty;
        head.wuxunLabel.gameObject.SetActive(!string.IsNullOrEmpty(wuxun));
    }

    public void UpdateTitles(BaseController bc, bool isShow, string title)
    {
        HeadInfo head = _get(bc);
        if (head == null)
        {
            return;
        }
        head.titleLabel.text = isShow ? title : string.Empty;
        head.titleLabel.gameObject.SetActive(isShow && !string.IsNullOrEmpty(title));
    }

    /// <summary>
    /// 宝宝说话气泡
    /// </summary>
    public void ElfSpeak(BaseController bc, bool isShow, string words = null)
    {
        HeadInfo head = _get(bc);
        if (head == null)
        {
            return;
        }
        // Hiding clears the words, and HeadInfoShowModeChange never touches the speak label.
        head.speakLabel.text = isShow ? words : string.Empty;
        head.speakLabel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 按敌我关系刷新头顶名字颜色
    /// </summary>
    public void UpdateHeadDisplay(BaseController bc, bool isEnemy, int mid = 0)
    {
        HeadInfo head = _get(bc);
        if (head == null)
        {
            return;
        }
        // Rebuilds from the stored name and clan, so colour tags never stack: an enemy shows
        // [ff0000]name[-] and a friend the plain text.
        string name = head.name;
        if (!string.IsNullOrEmpty(head.clanName))
        {
            name = name + "\n" + head.clanName;
        }
        head.nameLabel.text = isEnemy ? "[ff0000]" + name + "[-]" : name;
    }
}
