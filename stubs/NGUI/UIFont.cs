// Stand-in for NGUI: UIFont, a font asset wrapping a dynamic font.
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Font")]
public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}
