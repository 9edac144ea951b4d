// Stand-in for NGUI: UICamera, the camera that turns screen input into UI events; Raycast finds the UI collider under a screen point.
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Event System (UICamera)")]
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	public static RaycastHit lastHit;

	private void Awake()
	{
		if (currentCamera == null)
		{
			currentCamera = GetComponent<Camera>();
		}
	}

	public static bool Raycast(Vector3 inPos)
	{
		lastHit = new RaycastHit();
		if (currentCamera == null)
		{
			return false;
		}
		Ray ray = currentCamera.ScreenPointToRay(inPos);
		// This uses one camera and all layers, with no panel clipping, unlike NGUI.
		return Physics.Raycast(ray, out lastHit);
	}
}
