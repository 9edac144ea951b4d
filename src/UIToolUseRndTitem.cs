/*
 * Result of opening a random item. Show puts the name in the label and opens the panel, and
 * closing only hides it.
 */
using UnityEngine;

/// <summary>
/// 使用随机道具(开宝箱)的结果提示
/// </summary>
public class UIToolUseRndTitem : MonoBehaviour
{
    public UILabel itemName;

    public void Show(string name)
    {
        itemName.text = name;
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
