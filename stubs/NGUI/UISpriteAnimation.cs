// Stand-in for NGUI: UISpriteAnimation, cycles its sprite through the atlas sprites whose names start with namePrefix.
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/UI/Sprite Animation")]
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;

	public string namePrefix = string.Empty;

	public bool loop = true;

	private UISprite mSprite;

	private float mDelta;

	private int mIndex;

	private bool mActive = true;

	private List<string> mSpriteNames = new List<string>();

	public bool isPlaying
	{
		get { return mActive; }
	}

	private void Start()
	{
		RebuildSpriteList();
	}

	private void Update()
	{
		if (mActive && mSpriteNames.Count > 1 && framesPerSecond > 0)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / framesPerSecond;
			while (rate < mDelta)
			{
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = loop;
				}
				if (mActive)
				{
					// NGUI also calls MakePixelPerfect after each frame change, here and in
					// ResetToBeginning, when its snap option is set; this stub has no snap.
					mSprite.spriteName = mSpriteNames[mIndex];
				}
			}
		}
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
		}
		mSpriteNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			List<UISpriteData> sprites = mSprite.atlas.spriteList;
			for (int i = 0; i < sprites.Count; ++i)
			{
				UISpriteData sprite = sprites[i];
				if (string.IsNullOrEmpty(namePrefix) || sprite.name.StartsWith(namePrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Sort();
		}
	}

	public void Play()
	{
		mActive = true;
	}

	public void Pause()
	{
		mActive = false;
	}

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
		}
	}
}
