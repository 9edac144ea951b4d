/*
 * Opening shows the pad and then its ride page; closing hides the page and then the pad.
 */
using UnityEngine;

/// <summary>
/// 养成面板: 坐骑页
/// </summary>
public class ExperiencePanel : PadBase
{
    public GameObject RidePage;

    public void OpenRidePanel()
    {
        ShowPad(true);
        RidePage.SetActive(true);
    }

    public void OnClickClose()
    {
        RidePage.SetActive(false);
        ShowPad(false);
    }
}
