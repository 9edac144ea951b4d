// Stand-in for NGUI: UIDrawCall, the batch a panel draws its widgets with (named by the Lua bindings only).
using UnityEngine;

[AddComponentMenu("NGUI/Internal/Draw Call")]
public class UIDrawCall : MonoBehaviour
{
}
