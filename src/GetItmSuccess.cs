/*
 * Shows a reward popup that lists items from a comma-separated string of id and count pairs.
 * needshow must be set true before _setItems runs, because _setItems clears it again, even when
 * the string is empty and nothing is shown.
 */
using System;
using UnityEngine;

public class GetItmSuccess : PadBase
{
    public GameObject SussesPage;

    public Transform ItemContent;

    public bool needshow;

    public void _setItems(string items)
    {
        if (this.needshow)
        {
            if (!string.IsNullOrEmpty(items))
            {
                this.ShowPad(true);
                string[] array = items.split(",");
                // All rows are hidden first, so rows left over from an earlier, longer list do not
                // stay visible.
                for (int i = 0; i < this.ItemContent.childCount; i++)
                {
                    this.ItemContent.GetChild(i).gameObject.SetActive(false);
                }
                // Each pair fills one child row: child 0 shows the item icon, child 1 its name and
                // child 2 the count. "5,3,7,1" gives two rows, item 5 X3 and item 7 X1, and an odd
                // trailing value is ignored.
                for (int j = 0; j < array.Length / 2; j++)
                {
                    this.ItemContent.GetChild(j).GetChild(0).GetComponent<GuiBagItem>().SetValue(Convert.ToInt32(array[2 * j]));
                    this.ItemContent.GetChild(j).GetChild(1).GetComponent<UILabel>().text = SystemManager.database.GetLanguagePark("itemname", array[2 * j]);
                    this.ItemContent.GetChild(j).GetChild(2).GetComponent<UILabel>().text = "X" + array[2 * j + 1];
                    this.ItemContent.GetChild(j).gameObject.SetActive(true);
                }
            }
            this.needshow = false;
        }
    }

    public void OnclickClose()
    {
        this.ShowPad(false);
    }
}
