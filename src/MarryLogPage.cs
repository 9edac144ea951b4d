/*
 * Fills a list of marriage log rows by reusing the child objects under ParentList. It adds copies
 * of Temp when there are too few and hides spare ones from the end. It then writes each entry's
 * action text and local time, and re-enables the grid so it lays the rows out.
 */
using UnityEngine;
using System.Collections.Generic;
using Mogo.Util;

public class MarryLogPage : MonoBehaviour {
   
    public Transform ParentList;
    public GameObject Temp;

    public void SetLog(List<msg_marry_dlglog> obj)
    {
        // For example, 3 entries and 5 children give 2, so the last two children are hidden; 5
        // entries and 3 children give 2 new copies.
        int tempCount = Mathf.Abs(obj.Count - ParentList.childCount);

        if (obj.Count >= ParentList.childCount)
        {
            for (int i = 0; i < tempCount; i++)
            {
                setPreafab();
            }
        }
        else
        {
            for (int i = 0; i < tempCount; i++)
            {
                ParentList.GetChild(ParentList.childCount - 1 - i).gameObject.SetActive(false);
            }
       
        }
        
        for (int i = 0; i < obj.Count; i++)
        {

            string ret = string.Empty;
            // The first template is used when wifedo equals mate.iswife and the second otherwise,
            // so the two tests cover every case.
            if ((obj[i].wifedo && obj[i].mate.iswife) || (!obj[i].wifedo && !obj[i].mate.iswife))
            {
                ret = SystemManager.database.GetLanguagePark("marry", "sheaction");
            }
            else if ((obj[i].wifedo && !obj[i].mate.iswife) || (!obj[i].wifedo && obj[i].mate.iswife))
            {
                ret = SystemManager.database.GetLanguagePark("marry", "weaction");
            }

            string action = SystemManager.database.GetLanguagePark("marry", "action_"+obj[i].dlgid);
            ret = DebugTrace.Printf(ret, new[] { action, obj[i].addpt.ToString(),obj[i].addmatept.ToString() });
            System.DateTime dtStart = System.DateTime.MinValue;
            // tm is taken as seconds after the Unix epoch, counted from that moment converted to
            // local time; fields are printed without zero padding.
            System.DateTime dt2 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0));
            dtStart = dt2.AddSeconds(obj[i].tm);
            string temp = dtStart.Year + "/" + dtStart.Month + "/" + dtStart.Day + "         " + dtStart.Hour + ":" + dtStart.Minute;
            // Rows hidden by an earlier, shorter list are shown again here.
            ParentList.GetChild(i).gameObject.SetActive(true);
            ParentList.GetChild(i).GetChild(0).GetComponent<UILabel>().text = ret;
            ParentList.GetChild(i).GetChild(1).GetComponent<UILabel>().text = temp;
        }
        ParentList.GetComponent<UIGrid>().enabled = true;
        
    }
    void setPreafab()
    {

        GameObject temp = GameObject.Instantiate(Temp) as GameObject;
        temp.transform.parent = ParentList;
        temp.transform.localScale = Vector3.one;
    }
    public void OpenLog()
    {
        this.gameObject.SetActive(true);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
