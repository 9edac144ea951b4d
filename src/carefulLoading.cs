/*
 * Keeps a current value that moves from min toward max in equal steps, one step per material.
 */
using UnityEngine;

public class carefulLoading
{
    private int count;
    private float min;
    private float max;
    private int index;
    private float step;
    private float cur;
    private Material[] m_mats;
    // 触摸点
    private Vector2 touchPosition;
    public carefulLoading(Material[] mats, int min1, int max1)
    {
        m_mats = mats;

        if (m_mats != null)
        {
            count = mats.Length;
            cur = min1;
            min = min1;
            max = max1;

            index = 1;
            step = 0;
            if (count > 0)
            {
                // With min 0, max 100 and 4 materials, step is 25; since index starts at 1, the
                // first update gives 50.
                step = (max - min) / count;
            }
        }
    }

    public void update()
    {
        index += 1;
        cur = min + index * step;
        if (cur > max)
            cur = max;
    }
}
