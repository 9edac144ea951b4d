// Stand-in for NGUI: UIPanel, the clipping container of widgets (depth, clip region, offset).
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Panel")]
public class UIPanel : MonoBehaviour
{
	private int mDepth;

	private float mAlpha = 1f;

	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	public Vector2 clipOffset;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// NGUI returns the screen area when clipping is off; this stub does not.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}
}
