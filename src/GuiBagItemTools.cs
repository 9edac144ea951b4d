/*
 * Lazily created singleton that builds lines or grids of item cells under a parent transform. Each
 * layout overload works out a local position for every cell and passes it to CreateGuiBagItem.
 * That method makes a bare GameObject named by the cell's index, adds a GuiBagItem, resets it with
 * Maincreat and hides its icon. The cells are returned in layout order.
 */
using UnityEngine;

// makes the item cells (GuiBagItem) of the award lists, the equipment slots and the sale space
public class GuiBagItemTools
{
    private static GuiBagItemTools _instance;

    public static GuiBagItemTools instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GuiBagItemTools();
            }
            return _instance;
        }
    }

    // one row of cells, width apart
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width)
    {
        GuiBagItem[] items = new GuiBagItem[column];
        for (int i = 0; i < column; i++)
        {
            items[i] = CreateGuiBagItem(tf, i, new Vector3(width * i, 0f, 0f));
        }
        return items;
    }

    // row x column cells, row after row
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int column, float width, int row, float height)
    {
        GuiBagItem[] items = new GuiBagItem[row * column];
        for (int r = 0; r < row; r++)
        {
            for (int c = 0; c < column; c++)
            {
                int idx = r * column + c;
                // Rows run downward. With width 80 and height 90, the cell at row 1, column 2 sits
                // at (160, -90) and has index column + 2.
                items[idx] = CreateGuiBagItem(tf, idx, new Vector3(width * c, -height * r, 0f));
            }
        }
        return items;
    }

    // count cells in a line, space apart, from the parent's point (or centred on it)
    public GuiBagItem[] CreateGuiBagItems(Transform tf, int count, float space, BagItemDiret diret, BagItemStartingPoint startingPoint)
    {
        if (count < 0)
        {
            count = 0;
        }
        GuiBagItem[] items = new GuiBagItem[count];
        for (int i = 0; i < count; i++)
        {
            float offset = space * i;
            if (startingPoint == BagItemStartingPoint.center)
            {
                // Centring subtracts half the span. With count 3 and space 100 the offsets are
                // -100, 0 and 100; with count 4 they are -150, -50, 50 and 150.
                offset = space * (i - (count - 1) / 2f);
            }
            // Vertical lines grow downward along negative y.
            Vector3 pos = (diret == BagItemDiret.horizontal) ? new Vector3(offset, 0f, 0f) : new Vector3(0f, -offset, 0f);
            items[i] = CreateGuiBagItem(tf, i, pos);
        }
        return items;
    }

    private GuiBagItem CreateGuiBagItem(Transform tf, int index, Vector3 pos)
    {
        GameObject go = new GameObject(index.ToString());
        // localPosition and localScale are set after parenting, so the cell ends up at pos with
        // unit scale in the parent's space.
        go.transform.parent = tf;
        go.transform.localPosition = pos;
        go.transform.localScale = Vector3.one;
        if (tf != null)
        {
            go.layer = tf.gameObject.layer;
        }
        GuiBagItem item = go.AddComponent<GuiBagItem>();
        item.Maincreat();
        item.SetIcon(string.Empty);
        return item;
    }
}
