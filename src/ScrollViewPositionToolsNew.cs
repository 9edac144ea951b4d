/*
 * Scales this object by its world x distance from CurrentXCenter, and raises the child widgets'
 * depths and an optional mask panel's depth with that scale, so items near the center draw above
 * the rest. Awake records every child widget's starting depth before any Update, and Update
 * recomputes only when x has moved.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
public class ScrollViewPositionToolsNew : MonoBehaviour {

    public float CurrentXCenter = -7.814f;
    private float CurrentX;
    public UIPanel mask;
    public float MaxBound = 2f;
    private List<int> CurrentDepth;
    private UIWidget[] currentWidgets;
    public float ScaleRate = 0.4f;
    private Transform thisTrs;
    private Vector3 Vec3 = Vector3.one;

    private void Awake()
    {
        this.thisTrs = base.transform;
        this.CurrentDepth = new List<int>();
        this.currentWidgets = base.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < this.currentWidgets.Length; i++)
        {
            this.CurrentDepth.Add(this.currentWidgets[i].depth);
        }
    }

    private void Update()
    {
        if (this.CurrentX != this.thisTrs.position.x)
        {
            this.CurrentX = this.thisTrs.position.x;
            // Scale is (MaxBound − distance) × ScaleRate on all axes: with the defaults it peaks
            // at 0.8 at the center, is 0.4 one unit away, and turns negative past two units.
            this.thisTrs.localScale = ((this.Vec3 * (this.MaxBound - Mathf.Abs((float) (this.CurrentX - this.CurrentXCenter)))) * this.ScaleRate);
            if (this.mask != null)
            {
                // Mask depth tiers by scale: above 0.9 it is 105, or 104 when the parent has a
                // TemCardCtr whose isshow is false; above 0.8 it is 104, above 0.7 it is 103, and
                // otherwise 102.
                if (this.thisTrs.localScale.x > 0.9f)
                {
                    if (this.mask.transform.parent.GetComponent<TemCardCtr>() != null)
                    {
                        if (this.mask.transform.parent.GetComponent<TemCardCtr>().isshow)
                        {
                            this.mask.depth = 0x69;
                        }
                        else
                        {
                            this.mask.depth = 0x68;
                        }
                    }
                    else
                    {
                        this.mask.depth = 0x69;
                    }
                }
                else if (this.thisTrs.localScale.x > 0.8f)
                {
                    this.mask.depth = 0x68;
                }
                else if (this.thisTrs.localScale.x > 0.7f)
                {
                    this.mask.depth = 0x67;
                }
                else if (this.thisTrs.localScale.x > 0.5f)
                {
                    this.mask.depth = 0x66;
                }
                else
                {
                    this.mask.depth = 0x66;
                }
            }
            if (this.currentWidgets != null)
            {
                for (int i = 0; i < this.currentWidgets.Length; i++)
                {
                    // Depth is the recorded start depth plus the x scale times 300, truncated; a
                    // scale of 0.4 adds 120.
                    this.currentWidgets[i].depth = (int) (this.CurrentDepth[i] + (this.thisTrs.localScale.x * 300f));
                }
            }
        }
    }
}
