// Stand-in for NGUI: UITexture, a widget drawing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	private Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
