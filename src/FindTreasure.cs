/*
 * A panel with four list anchors; Creatitem fills the top list through GuiBagItemTools, and
 * ClosePanel hides the pad.
 */
using UnityEngine;

public class FindTreasure:PadBase
{
    public Transform topitemlist;
    public Transform buttomlist;
    public Transform leftlist;
    public Transform rightlist;

    void Creatitem()
    {
        GuiBagItemTools.instance.CreateGuiBagItems(topitemlist, 3, 75f, 1, 75f);
    }

    public void ClosePanel()
    {
        ShowPad(false);
    }
}
