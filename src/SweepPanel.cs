/*
 * Lists sweepable chapters as rows built from a prefab and shows the free and buyable sweep
 * counts. The first SetData call instantiates one row per data entry under the grid. Later calls
 * reuse those rows and only refresh their contents, so they expect no more entries than the first
 * call. Close hides the panel and shows the nine-content model again when that content is active
 * and the copy map flag is set.
 */
using Cross;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using Mogo.Util;

[Hotfix]
public class SweepPanel : MonoBehaviour
{
    public UILabel Freecnt;
    public UILabel BuyCnd;

    public Transform ChilidList;
    public GameObject sweepChild;

    /// <summary>
    /// True until rows are created; this makes CreatPrefab run once per panel instance.
    /// </summary>
    private bool _firstopen;
    private List<SweepPrefab> Sweeps;

    public SweepPanel()
    {
        this._firstopen = true;
        this.Sweeps = new List<SweepPrefab>();
    }

    public void SetData(List<Variant> data)
    {
        if (_firstopen)
        {
            this.Sweeps = this.CreatPrefab(data.Count);
            this._firstopen = false;
        }
        // Row i receives data entry i.
        for (int i = 0; i < data.Count; i++)
        {
            this.Sweeps[i].SetData(data[i]);
        }
    }

    private List<SweepPrefab> CreatPrefab(int number)
    {
        List<SweepPrefab> list = new List<SweepPrefab>();
        for (int i = 0; i < number; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.sweepChild);
            gameObject.transform.parent = this.ChilidList;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            // Even rows (0, 2, 4...) show their first child sprite and odd rows hide it, so the
            // sprite alternates row by row.
            if ((i % 2) == 0)
            {
                gameObject.transform.GetChild(0).GetComponent<UISprite>().gameObject.SetActive(true);
            }
            else
            {
                gameObject.transform.GetChild(0).GetComponent<UISprite>().gameObject.SetActive(false);
            }
            SweepPrefab item = gameObject.GetComponent<SweepPrefab>();
            list.Add(item);
        }
        // The grid is enabled after all rows are added so it lays them out, then the scroll view
        // is dragged to its far end with amount 1,1.
        this.ChilidList.GetComponent<UIGrid>().enabled = true;
        this.ChilidList.GetComponent<UIScrollView>().SetDragAmount(1f, 1f, false);
        return list;
    }

    public void SetUIinfo(int cnt, int buycnt)
    {
        // Both texts are language templates, each filled with a single count by DebugTrace.Printf.
        string languagePark = SystemManager.database.GetLanguagePark("multiLvlInfo", "freecnt");
        string str2 = SystemManager.database.GetLanguagePark("multiLvlInfo", "canbuycnt");
        languagePark = DebugTrace.Printf(languagePark, new string[] { cnt.ToString() });
        str2 = DebugTrace.Printf(str2, new string[] { buycnt.ToString() });
        this.Freecnt.text = languagePark;
        this.BuyCnd.text = str2;
    }

    public void Close()
    {
        GUIManager.pad_CopyMap.nineSweepPanel.gameObject.SetActive(false);
        if (GUIManager.pad_CopyMap._NineContent.gameObject.activeSelf && GUIManager.pad_CopyMap.flag)
        {
            GUIManager.pad_CopyMap._NineContent.ModelTrans.gameObject.SetActive(true);
        }
    }
}
