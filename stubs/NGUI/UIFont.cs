// Stand-in for NGUI: UIFont, a font asset wrapping a dynamic font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}
