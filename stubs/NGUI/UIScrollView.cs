// Stand-in for NGUI: UIScrollView, moves its content under the clip region of its panel; SetDragAmount(0..1, 0..1) scrolls from the top-left to the bottom-right.
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Scroll View")]
public class UIScrollView : MonoBehaviour
{
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null)
		{
			return;
		}
		Bounds b;
		if (!CalculateContentBounds(out b))
		{
			return;
		}
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float cx = clip.x;
		float cy = clip.y;
		if (b.size.x > clip.z)
		{
			cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, Mathf.Clamp01(x));
		}
		if (b.size.y > clip.w)
		{
			cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, Mathf.Clamp01(y));
		}
		Vector2 delta = new Vector2(cx - clip.x, cy - clip.y);
		Transform t = transform;
		t.localPosition = new Vector3(t.localPosition.x - delta.x, t.localPosition.y - delta.y, t.localPosition.z);
		panel.clipOffset = panel.clipOffset + delta;
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	// the rectangle of the active widgets under the scroll view, in its own space (widgets are centred on their position)
	private bool CalculateContentBounds(out Bounds bounds)
	{
		bounds = new Bounds();
		bool found = false;
		Transform me = transform;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(false);
		for (int i = 0; i < widgets.Length; i++)
		{
			Vector3 pos = Vector3.zero;
			for (Transform t = widgets[i].transform; t != null && t != me; t = t.parent)
			{
				pos += t.localPosition;
			}
			Vector3 half = new Vector3(widgets[i].width * 0.5f, widgets[i].height * 0.5f, 0f);
			if (!found)
			{
				bounds = new Bounds(pos, Vector3.zero);
				found = true;
			}
			bounds.Encapsulate(pos - half);
			bounds.Encapsulate(pos + half);
		}
		return found;
	}
}
