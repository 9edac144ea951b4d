// Stand-in for NGUI: UIWidget, the base of every drawn element (color, alpha, size, depth).
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Widget")]
public class UIWidget : MonoBehaviour
{
	protected Color mColor = new Color(1f, 1f, 1f, 1f);

	protected int mWidth = 100;

	protected int mHeight = 100;

	protected int mDepth;

	public bool autoResizeBoxCollider;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value < 2 ? 2 : value;
			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value < 2 ? 2 : value;
			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
		if (autoResizeBoxCollider) ResizeCollider();
	}

	/// <summary>
	/// Keeps the collider's center and depth, while NGUI's version also centers it on the widget by
	/// pivot and handles 2D colliders.
	/// </summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			box.size = new Vector3(mWidth, mHeight, box.size.z);
		}
	}

	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		t.localPosition = pos;
		Vector3 ls = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}
