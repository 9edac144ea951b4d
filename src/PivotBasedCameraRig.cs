/*
 * Base for camera rigs whose subclass moves the rig toward a target in FollowTarget, which runs
 * every physics step. Awake finds the child camera, or builds a Pivot with a MainCamera under it,
 * and takes the camera's parent as the pivot.
 */
using UnityEngine;

//摄像机架：根节点跟随目标，Pivot控制俯仰，摄像机挂在Pivot下
public abstract class PivotBasedCameraRig : MonoBehaviour
{
    public Transform m_Target;
    public Transform m_Pivot;
    public Transform CameraTrans;
    public Camera MainCam;

    protected virtual void Awake()
    {
        MainCam = GetComponentInChildren<Camera>();
        if (MainCam == null)
        {
            GameObject pivot = new GameObject("Pivot");
            pivot.transform.SetParent(transform);
            pivot.transform.localPosition = Vector3.zero;
            GameObject cam = new GameObject("MainCamera");
            cam.transform.SetParent(pivot.transform);
            // Ten units behind the pivot along its local z axis.
            cam.transform.localPosition = new Vector3(0f, 0f, -10f);
            MainCam = cam.AddComponent<Camera>();
        }
        CameraTrans = MainCam.transform;
        m_Pivot = CameraTrans.parent;
    }

    protected virtual void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
        FollowTarget(Time.deltaTime);
    }

    protected abstract void FollowTarget(float deltaTime);

    public virtual void SetTarget(Transform newTransform)
    {
        m_Target = newTransform;
    }
}
