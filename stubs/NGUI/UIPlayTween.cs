// Stand-in for NGUI: UIPlayTween, plays the tweens of its target (and the target's children) of one tween group.
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Play Tween")]
public class UIPlayTween : MonoBehaviour
{
	// a property, so that the engine stand-in leaves it empty (empty means this GameObject)
	public GameObject tweenTarget { get; set; }

	public int tweenGroup;

	public bool includeChildren;

	public bool resetOnPlay;

	public void Play(bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
		if (!go.activeInHierarchy)
		{
			return;
		}
		UITweener[] tweens = go.GetComponentsInChildren<UITweener>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			UITweener tw = tweens[i];
			if (tw.tweenGroup != tweenGroup || (!includeChildren && tw.gameObject != go))
			{
				continue;
			}
			if (resetOnPlay)
			{
				tw.ResetToBeginning();
			}
			tw.Play(forward);
		}
	}
}
