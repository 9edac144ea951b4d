// Stand-in for NGUI: UITexture, a widget drawing a whole texture.
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Texture")]
public class UITexture : UIWidget
{
	private Texture mTexture;

	/// <summary>
	/// NGUI falls back to its material's texture; this stub does not.
	/// </summary>
	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
