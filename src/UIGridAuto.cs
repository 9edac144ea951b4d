/*
 * Lays out active children in a grid, filling rows to the right and then moving downward.
 */
using UnityEngine;

/// <summary>
/// 自动排列: 只排显示着的子节点, 每行 maxPerLine 个
/// </summary>
public class UIGridAuto : MonoBehaviour
{
    public float cellWidth = 100f;
    public float cellHeight = 100f;
    public int maxPerLine = 0;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // Hidden children leave no gap. Reposition must be called again after showing or
            // hiding one.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            // With maxPerLine 3, the fourth visible child (index 3) lands at column 0, row 1,
            // which is (0, -100). A maxPerLine of 0 puts every child on one row.
            int x = maxPerLine > 0 ? index % maxPerLine : index;
            int y = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
            index++;
        }
    }
}
