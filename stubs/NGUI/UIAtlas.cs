// Stand-in for NGUI: UIAtlas, a named set of sprites sharing one material; a replacement atlas stands in for it.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Atlas")]
public class UIAtlas : MonoBehaviour
{
	private Material material;

	private List<UISpriteData> mSprites = new List<UISpriteData>();

	private UIAtlas mReplacement;

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			// Only self-replacement is refused, while NGUI's setter also clears the other atlas's
			// replacement when it points back here and refreshes the widgets using it.
			mReplacement = value == this ? null : value;
		}
	}

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set
		{
			if (mReplacement != null) mReplacement.spriteMaterial = value;
			else material = value;
		}
	}

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set
		{
			if (mReplacement != null) mReplacement.spriteList = value;
			else mSprites = value;
		}
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null)
		{
			return mReplacement.GetSprite(name);
		}
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		for (int i = 0; i < mSprites.Count; ++i)
		{
			if (mSprites[i].name == name)
			{
				return mSprites[i];
			}
		}
		return null;
	}
}
