// Stand-in for NGUI: UITable, lays its (active) children out in a table of `columns` columns, each cell as large as its widget.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Table")]
public class UITable : UIWidgetContainer
{
	public int columns;

	public Vector2 padding = Vector2.zero;

	private static Vector2 CellSize(Transform t)
	{
		UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>(false);
		float w = 0f;
		float h = 0f;
		for (int i = 0; i < widgets.Length; ++i)
		{
			if (widgets[i].width > w) w = widgets[i].width;
			if (widgets[i].height > h) h = widgets[i].height;
		}
		return new Vector2(w, h);
	}

	public override void Reposition()
	{
		List<Transform> children = GetChildList();
		int cols = columns > 0 ? columns : children.Count;
		if (cols == 0)
		{
			return;
		}
		int rows = (children.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		Vector2[] sizes = new Vector2[children.Count];
		for (int i = 0; i < children.Count; ++i)
		{
			sizes[i] = CellSize(children[i]);
			int c = i % cols;
			int r = i / cols;
			if (sizes[i].x > colWidth[c]) colWidth[c] = sizes[i].x;
			if (sizes[i].y > rowHeight[r]) rowHeight[r] = sizes[i].y;
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols; ++c)
			{
				int i = r * cols + c;
				if (i >= children.Count)
				{
					break;
				}
				Transform t = children[i];
				// Puts each child's origin at its cell corner plus padding, while NGUI offsets by
				// the child's bounds and also sorts and honors direction.
				t.localPosition = new Vector3(x + padding.x, -y - padding.y, t.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
	}
}
