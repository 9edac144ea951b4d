// Stand-in for NGUI: UIButtonColor, the base of buttons keeping their state (normal, hover, pressed, disabled).
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Color")]
public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	protected State mState;

	public virtual State state
	{
		get { return mState; }
		// This only stores the state, while NGUI's UIButtonColor also moves the widget's colour
		// toward the colour for that state.
		set { mState = value; }
	}

	public virtual bool isEnabled
	{
		get { return enabled && mState != State.Disabled; }
		set
		{
			if (isEnabled != value)
			{
				mState = value ? State.Normal : State.Disabled;
			}
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			mState = isPressed ? State.Pressed : State.Normal;
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			mState = isOver ? State.Hover : State.Normal;
		}
	}
}
