// Stand-in for NGUI: UISprite, a widget drawing one sprite of an atlas.
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Sprite")]
public class UISprite : UIWidget
{
	private UIAtlas mAtlas;

	private string mSpriteName;

	private float mFillAmount = 1f;

	private bool mGray;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public bool isGray
	{
		get { return mGray; }
	}

	public override Texture mainTexture
	{
		get
		{
			Material mat = mAtlas != null ? mAtlas.spriteMaterial : null;
			return mat != null ? mat.mainTexture : null;
		}
		set
		{
			Material mat = mAtlas != null ? mAtlas.spriteMaterial : null;
			if (mat != null) mat.mainTexture = value;
		}
	}

	public void SetGray(bool gray)
	{
		mGray = gray;
	}

	/// <summary>
	/// Copies the sprite's size as is, while NGUI adds padding, applies pixel size, makes odd sizes
	/// even and skips tiled sprites.
	/// </summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp != null && sp.width > 0 && sp.height > 0)
		{
			width = sp.width;
			height = sp.height;
		}
	}
}
