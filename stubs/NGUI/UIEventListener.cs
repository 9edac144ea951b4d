// Stand-in for NGUI: UIEventListener, per-GameObject delegates called when the object receives OnClick/OnPress/OnDrag/... messages.
using UnityEngine;

/// <summary>
/// Only click, hover, press and drag are forwarded, while NGUI's listener also forwards select,
/// scroll, drop, key and more.
/// </summary>
[AddComponentMenu("NGUI/Internal/Event Listener")]
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public delegate void BoolDelegate(GameObject go, bool state);

	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;

	public BoolDelegate onHover;

	public BoolDelegate onPress;

	public VectorDelegate onDrag;

	private void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	private void OnHover(bool isOver)
	{
		if (onHover != null) onHover(gameObject, isOver);
	}

	private void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	private void OnDrag(Vector2 delta)
	{
		if (onDrag != null) onDrag(gameObject, delta);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
