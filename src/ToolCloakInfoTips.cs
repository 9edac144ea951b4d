/*
 * Opens a summary of four item categories: the title joins the name with a formatted count of all
 * entries, each list goes to its own child section, and the layout and scroll position are reset.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
using Mogo.Util;

[Hotfix]
public class ToolCloakInfoTips : MonoBehaviour {

    public ToolCloakInfoChildCtr[] CloakInfoChilds;
    public UIGridAuto autoGrid;
    public UILabel roleName;
    public UIScrollView scrollView;
    public UILabel tips1;
    public UILabel tips2;

    private void Start()
    {
        this.tips1.text = SystemManager.database.GetLanguagePark("newpanel", "tool7");
        this.tips2.text = SystemManager.database.GetLanguagePark("newpanel", "tool8");
    }

    public void InitCloakInfos(string name, List<education> clothList, List<education> wingList, List<education> weaponList, List<education> rideList)
    {
        // With 2, 1, 0 and 3 entries, the count passed to the format is 6.
        this.roleName.text = name + DebugTrace.Printf(SystemManager.database.GetLanguagePark("newpanel", "tool9"), new string[] { (((clothList.Count + wingList.Count) + weaponList.Count) + rideList.Count).ToString() });
        base.gameObject.SetActive(true);
        // CloakInfoChilds needs four elements, filled in cloth, wing, weapon, ride order; the grid
        // is repositioned only after every section has shown or hidden itself.
        this.CloakInfoChilds[0].InitItems(clothList);
        this.CloakInfoChilds[1].InitItems(wingList);
        this.CloakInfoChilds[2].InitItems(weaponList);
        this.CloakInfoChilds[3].InitItems(rideList);
        this.autoGrid.Reposition();
        this.scrollView.SetDragAmount(0f, 0f, false);
    }

    public void Close()
    {
        base.gameObject.SetActive(false);
        UIToolTipManager.Instance.bg.SetActive(false);
    }
}
