/*
 * Enlarges this object as its world x nears the middle of the band between LeftBound and
 * RightRound, and lifts its child widgets' depths with the scale so central items draw on top.
 * Start caches the band center, half width and divisor, plus each widget's starting depth. Update
 * does work only when x has changed.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;

[Hotfix]
public class ScrollViewPositionTools : MonoBehaviour
{

    Transform thisTrs;
    float CurrentX;
    public float LeftBound = -0.8f;

    public float RightRound = 0.8f;

    public float ScaleRate = 0.4f;
    Vector3 Vec3 = Vector3.one * 0.7f;
    float CurrentXCenter;
    float HalfBound;
    float RateChange;

    UIWidget[] currentWidgets;
    List<int> CurrentDepth;

    void Start()
    {
        thisTrs = transform;
        CurrentDepth = new List<int>();
        CurrentXCenter = (RightRound + LeftBound) / 2;
        HalfBound = Mathf.Abs(RightRound - CurrentXCenter);
        RateChange = HalfBound / ScaleRate;
        currentWidgets = GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < currentWidgets.Length; i++)
        {
            CurrentDepth.Add(currentWidgets[i].depth);
        }
    }


    void Update()
    {
        if (CurrentX != thisTrs.position.x)
        {
            CurrentX = thisTrs.position.x;
            if (CurrentX > LeftBound && CurrentX < RightRound)
            {
                // The defaults give center 0, half width 0.8 and divisor 2, so x = 0 yields 0.7 ×
                // 1.4 = 0.98 and the band edges yield 0.7. At the center, depth becomes the start
                // depth plus about 294.
                thisTrs.localScale = Vec3 * (1 + (HalfBound - Mathf.Abs(CurrentX - CurrentXCenter)) / RateChange);

                if (currentWidgets != null)
                {
                    for (int i = 0; i < currentWidgets.Length; i++)
                    {
                        currentWidgets[i].depth = (int)(CurrentDepth[i] + thisTrs.localScale.x * 300f);
                    }
                }


            }
            else
            {
                // Outside the band, the base scale and the original depths are restored.
                thisTrs.localScale = Vec3;

                if (currentWidgets != null)
                {
                    for (int i = 0; i < currentWidgets.Length; i++)
                    {
                        currentWidgets[i].depth = CurrentDepth[i];
                    }
                }
            }
        }

    }
  

}
