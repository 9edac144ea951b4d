/*
 * Serializable holder for one rank reward tier: its root object, title label and item slots.
 */
using UnityEngine;
using XLua;

[System.Serializable, Hotfix]
public class awdItemData
{
    public GameObject obj;
    public UILabel title;
    public GuiBagItem[] items;
}
