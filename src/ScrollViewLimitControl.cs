/*
 * Shows or hides an indicator object depending on whether a clipped UIPanel list can still scroll
 * further. Start sets the content's total height from the child count, column count and row
 * spacing, minus the panel's clip height, and stores the result in MaxDisY. Update then compares
 * the panel's scroll offset against MaxDisY every frame. Each method first runs its static
 * delegate, when one is set, in place of its own body.
 */
#pragma warning disable 414, 169
using XLua;
using UnityEngine;






public class ScrollViewLimitControl : UnityEngine.MonoBehaviour
{
    public int limitCount;
    public UnityEngine.GameObject arr;
    public UnityEngine.Transform Parent;
    public int ColumnLimit;
    public int EachColumnDis;
    public UIPanel MyPanel;
    private float MaxDisY;
    private int rowCount;

    private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor;
    public ScrollViewLimitControl()
    {
        if (_c__Hitfix0_ctor != null)
        {
            _c__Hitfix0_ctor(this);
        }
    }

    private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_GetMaxOffsetDis;
    private void GetMaxOffsetDis()
    {
        if (__Hitfix0_GetMaxOffsetDis != null)
        {
            __Hitfix0_GetMaxOffsetDis(this);
        }
        else
        {
            GetChildCount();
            // Rows are rounded up, so a partial last row counts: 7 children in 3 columns gives
            // 2.33, which becomes 3 rows.
            rowCount = Mathf.CeilToInt((float)limitCount / (float)ColumnLimit);
            float finalY = gameObject.GetComponent<UIPanel>().finalClipRegion.w;
            // MaxDisY is the distance the content can still scroll. For example, 3 rows of 100
            // units in a 250-high clip region gives 50. Update never recomputes it, so changes to
            // the child count after Start do not affect it.
            MaxDisY = (float)(rowCount * EachColumnDis) - finalY;
        }
    }

    private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_GetChildCount;
    private void GetChildCount()
    {
        if (__Hitfix0_GetChildCount != null)
        {
            __Hitfix0_GetChildCount(this);
        }
        else
        {
            // When Parent is null, limitCount keeps the value set in the Inspector.
            if(Parent!=null)
                limitCount = Parent.childCount;
        }
    }

    private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_Start;
    private void Start()
    {
        if (__Hitfix0_Start != null)
        {
            __Hitfix0_Start(this);
        }
        else
        {
            GetMaxOffsetDis();
        }
    }

    private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_Update;
    private void Update()
    {
        if (__Hitfix0_Update != null)
        {
            __Hitfix0_Update(this);
        }
        else
        {
            if (arr != null)
            {
                // The indicator hides when the content fits in the clip region or overflows it by
                // at most 10 units.
                if (MaxDisY < 0)
                {
                    arr.SetActive(false);
                }
                else if (MaxDisY <= 10)
                {
                    arr.SetActive(false);
                }
                else
                {
                    // A negated clipOffset.y is the distance scrolled down. With MaxDisY at 50, an
                    // offset of -40 gives 40, which is at least 38, so the indicator hides within
                    // 12 units of the end.
                    if (MyPanel.clipOffset.y * -1 >= (MaxDisY - 12))
                    {
                        arr.SetActive(false);
                    }
                    else
                    {
                        arr.SetActive(true);
                    }
                }

                // This check runs after the others and overrides them, so lists of two rows or
                // fewer never show the indicator.
                if (rowCount <= 2)
                {
                    arr.SetActive(false);
                }
            }
        }
    }
}
