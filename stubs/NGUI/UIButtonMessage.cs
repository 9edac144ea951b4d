// Stand-in for NGUI: UIButtonMessage, sends its function name to the target (its own GameObject when none) when clicked; a copy of a list item calls its own copy.
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Message (Legacy)")]
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;

	public string functionName;

	private void OnClick()
	{
		// Only clicks send here; NGUI also offers a choice of trigger.
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			(target != null ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
