/*
 * Drives a third-person orbit camera rig: the rig root follows a target and turns for yaw, a pivot
 * child tilts for pitch, and the camera child sits on the pivot's negative forward axis at
 * CurCameraDist. Each Update reads input in a fixed order, a two-finger pinch first and then a
 * one-finger drag on mobile or a right-mouse drag elsewhere, and sets InOperation when either
 * acted. FollowTarget places the rig; when no input acted it may swing the view back behind a
 * running or jumping player. While a curve coroutine runs (isCurMove), input is ignored and
 * position and distance come from animation curves. The yaw and pitch kept in m_LookAngle and
 * m_TiltAngle are resynced from the transforms after code rotates them directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeLookCam : PivotBasedCameraRig
{
    // This script is designed to be placed on the root object of a camera rig,
    // comprising 3 gameobjects, each parented to the next:

    // 	Camera Rig
    // 		Pivot
    // 			Camera

    private const float k_LookDistance = 100f;              // How far in front of the pivot the character's look target is.
    [SerializeField] private float m_MoveSpeed = 1f;        // How fast the rig will move to keep up with the target's position.
    [Range(0f, 10f)] [SerializeField] private float m_TurnSpeed = 1.5f;   // How fast the rig will rotate from user input.
    /// <summary>
    /// Used as the Slerp fraction per second, multiplied by deltaTime: 0.1 at 60 fps moves only
    /// about 0.17% of the way per call. A value of zero or less snaps straight to the target
    /// rotation.
    /// </summary>
    [SerializeField] private float m_TurnSmoothing = 0.1f;  // How much smoothing to apply to the turn input, to reduce mouse-turn jerkiness
    /// <summary>
    /// Together with m_TiltMin this forms the clamp range [-m_TiltMin, m_TiltMax], which is [-45,
    /// 75] with the defaults.
    /// </summary>
    [SerializeField] private float m_TiltMax = 75f;         // The maximum value of the x axis rotation of the pivot.
    [SerializeField] private float m_TiltMin = 45f;         // The minimum value of the x axis rotation of the pivot.

    private float m_LookAngle;                    // The rig's y axis rotation.
    private float m_TiltAngle;                    // The pivot's x axis rotation.
    /// <summary>
    /// Only the y and z of these captured pivot angles are reused, so manual rotation changes pivot
    /// pitch and leaves its other axes as they were.
    /// </summary>
    private Vector3 m_PivotEulers;                // 用于初始化x轴， y轴的旋转
    private Quaternion m_PivotTargetRot;          // The target rotation being lerped towards (pivot 上下旋转）
    private Quaternion m_TransformTargetRot;      // The target rotation being lerped towards (rig 左右旋转）

    /// <summary>
    /// Pinch zoom keeps CurCameraDist inside [minOriginalDist, maxOriginalDist] and steps it by
    /// cameraDistChangeSpeed per second, e.g. 3 * 0.02 s = 0.06 units per frame.
    /// </summary>
    public float minOriginalDist;
    public float maxOriginalDist;
    public float CurCameraDist;  // 当前的摄像机距离
    public float cameraDistChangeSpeed = 3f;

    private bool _canRotate = true;

    public bool AutoBackView;   // 自动回到身后视角

    [SerializeField] public float DefaultCameraDist = 8f;  // 默认的相机距离
    [SerializeField] private float DefaultCameraTiltAngle = 20f; // 默认相机需要倾斜的角度
    [SerializeField] public float BackYRotateSpeedFast = 10f; // 镜头 Y 轴旋转的速度(快)
    [SerializeField] public float BackYRotateSpeedSlow = 5f;  // 镜头 Y 轴旋转的速度（慢）
    /// <summary>
    /// Degrees between the player's yaw and m_LookAngle above which the fast return speed is used
    /// instead of the slow one.
    /// </summary>
    [SerializeField] private float ChangeBackSpeedValue = 45f; // 切换速度快和慢的 角度阀值
    private float curBackYRotateSpeed = 0f; // 当前的速度
    [SerializeField] private float BackXRotateSpeed = 5f; // 镜头 X 轴旋转的速度
    [SerializeField] private float AutoBackDisSpeed = 3f;  // 镜头靠近和远离的速度

    /// <summary>
    /// Snapshots of the inspector values, taken in Awake; the Run branch of auto-back restores the
    /// speeds from them after the Jump branch has lerped the live fields.
    /// </summary>
    public float originalBackYRotateSpeedFast;
    public float originalBackYRotateSpeedSlow;
    public bool isNeedCameraBackRotate = true;
    public float originalDefaultCameraDist;

    [SerializeField]
    public float moveToJumpActionDistance = 6f;
    [SerializeField]
    public float moveToJumpActionSpeed = 3f;
    [SerializeField]
    public float moveToSlideActionDistance = 7f;
    [SerializeField]
    public float moveToSlideActionSpeed = 5f;
    [SerializeField]
    public float moveToSprintActionDistance = 8f;
    [SerializeField]
    public float moveToSprintActionSpeed = 100f;
    [SerializeField]
    public float SprintBackYRotateSpeedFast = 20f; // 奔跑时 镜头 Y 轴旋转的速度(快)
    [SerializeField]
    public float SprintBackYRotateSpeedSlow = 16f;  // 奔跑是 镜头 Y 轴旋转的速度（慢）
    [SerializeField]
    public float SprintBackChangeSpeed = 10f;
    [SerializeField]
    public float JumpBackYRotateSpeedFast = 16f; // 跳起时 镜头 Y 轴旋转的速度(快)
    [SerializeField]
    public float JumpBackYRotateSpeedSlow = 8f;  // 跳起是 镜头 Y 轴旋转的速度（慢）
    [SerializeField]
    public float JumpBackChangeSpeed = 10f;
    [SerializeField]
    public float ChangeToTaiTanDistance = 15f;

    public ProtectCameraFromWallClip protectWall;
    /// <summary>
    /// Single static reference set in Awake and cleared in OnDestroy, so the rig that awoke last is
    /// the one returned.
    /// </summary>
    private static FreeLookCam _instance;
    public bool CanRotate
    {
        get { return _canRotate; }
        set { _canRotate = value; }
    }
    public static FreeLookCam Instance
    {
        get { return _instance; }
    }
    protected override void Awake()
    {
        _instance = this;
        base.Awake();
        
        // Reads the current transforms into the angle and distance fields so that the first input
        // continues from the rig's starting pose.
        InitialParam();

        originalBackYRotateSpeedFast = BackYRotateSpeedFast;
        originalBackYRotateSpeedSlow = BackYRotateSpeedSlow;
        isNeedCameraBackRotate = true;
        originalDefaultCameraDist = DefaultCameraDist;
    }


    private void InitialParam()
    {
        // The camera's distance is the length of its local offset from the pivot, which matches
        // how every distance write places it at -forward * distance.
        CurCameraDist = CameraTrans.localPosition.magnitude;
        m_PivotTargetRot = m_Pivot.transform.localRotation;
        m_TransformTargetRot = transform.localRotation;

        // Yaw comes from the rig root and pitch from the pivot, mirroring how
        // HandleRotationMovement writes them back.
        m_LookAngle = transform.localEulerAngles.y;
        m_PivotEulers = m_Pivot.localRotation.eulerAngles;

        m_TiltAngle = m_PivotEulers.x;
    }


    protected void Update()
    {
        // While a curve move runs, all input is skipped, and InOperation keeps its last value.
        if (isCurMove)
            return;
        // The || short-circuits, so a frame that handled a pinch never tries rotation; InOperation
        // then blocks auto-back for that frame.
        if (TouchController() || GetViewRotate())
        {
            InOperation = true;
        }
        else
        {
            InOperation = false;
        }
    }
    
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public bool IsMouseOverUI(Vector3 pos)
    {
        // Uses the UICamera raycast; any reported hit counts as the pointer being over UI.
        var hiObj = UICamera.Raycast(pos) ? UICamera.lastHit.collider.gameObject : null;
        if (hiObj != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when this frame's input moved the camera; HandleAutoBackViewMoveMent and
    /// HandleCameraCurve return early while it is set.
    /// </summary>
    private bool InOperation = false;
    private Vector2 oldPosition1 = Vector2.zero;
    private Vector2 oldPosition2 = Vector2.zero;
    private float distance = 10;
    private bool canScale = false;
    private RaycastHit hit;
    /// <summary>
    /// Pinch-to-zoom: returns true only on a frame where CurCameraDist was stepped and the camera
    /// repositioned. The first moving frame of a pinch just records finger positions, because there
    /// is no earlier pair to compare against.
    /// </summary>
    public bool TouchController()
    {
        canScale = false;
        if (ETCJoystick.Instance == null)
        {
            oldPosition1 = Vector2.zero;
            oldPosition2 = Vector2.zero;
            return false;
        }
        Vector2 screenCenter = Vector2.zero;
        Vector2 vec2 = Vector2.zero;
        int touchCount = Input.touchCount;
        // Fewer than two touches clears the stored finger pair, so a later pinch starts fresh
        // instead of comparing against stale positions.
        if (touchCount < 2)
        {
            oldPosition1 = Vector2.zero;
            oldPosition2 = Vector2.zero;
            return false;
        }
        // With exactly two touches while the joystick is in use, one finger is taken to be on the
        // joystick, so no pinch is possible.
        if (touchCount <= 2 && PlayController.Instance.isJoyStick)
        {
            oldPosition1 = Vector2.zero;
            oldPosition2 = Vector2.zero;
            return false;
        }
        int leftScreenNot = 0;
        int index1 = 0;
        int index2 = 0;
        for (int i = 0; i < touchCount; i++)
        {
            Touch tempTouch = Input.GetTouch(i);
            vec2 = (Vector2)tempTouch.position;
            // A touch qualifies only if it is outside the joystick base and thumb areas, is not
            // the touch the active joystick is tracking, does not hit layers 23 or 24 through the
            // UI camera ray, and is not over UI.
            if (!ETCJoystick.Instance.isScreenPointOverArea(vec2, ref screenCenter) && !ETCJoystick.Instance.isScreenPointOverThumbArea(vec2, ref screenCenter))
            {
                if (ETCJoystick.Instance.activated && ETCJoystick.Instance.curTouchIndex != -1 && i == ETCJoystick.Instance.curTouchIndex)
                {

                }
                else
                {
                    Ray ray = WorldManager.Instance.UiCamera.ScreenPointToRay(vec2);
                    if (Physics.Raycast(ray, out hit, Mathf.Infinity, (1 << 23) | (1 << 24)))
                    {
                        continue;
                    }
                    if (IsMouseOverUI(vec2))
                    {
                        continue;
                    }
                    // Records the indices of the first two qualifying touches; a third raises the
                    // count past 2, so the check below rejects the pinch.
                    leftScreenNot++;
                    if (leftScreenNot == 1)
                    {
                        index1 = i;
                    }
                    if (leftScreenNot == 2)
                    {
                        index2 = i;
                    }
                }
            }
        }
        // Exactly two qualifying touches are required; any other count resets the stored
        // positions.
        if (leftScreenNot == 2)
        {
            Touch temTouch1 = Input.GetTouch(index1);
            Touch temTouch2 = Input.GetTouch(index2);
            // If neither finger moved, the stored positions stay untouched and canScale stays
            // false, so the distance does not change.
            if (temTouch1.phase == TouchPhase.Moved || temTouch2.phase == TouchPhase.Moved)
            {
                Touch temTouch = Input.GetTouch(index1);
                Vector2 newP1 = temTouch.position;
                Vector2 newP2 = Input.GetTouch(index2).position;
                if (oldPosition1 != Vector2.zero && oldPosition2 != Vector2.zero)
                {
                    // Fingers spreading apart means zooming in: distance = 1 lowers CurCameraDist.
                    // Anything else, including no real change, gives -1, which raises it.
                    if (isEnlarge(oldPosition1, oldPosition2, newP1, newP2))
                    {
                        //放大
                        canScale = true;
                        distance = 1;
                    }
                    else
                    {
                        //缩小
                        canScale = true;
                        distance = -1;
                    }
                }
                oldPosition1 = newP1;
                oldPosition2 = newP2;
            }
        }
        else
        {
            oldPosition1 = Vector2.zero;
            oldPosition2 = Vector2.zero;
        }
        if (canScale)
        {
            if (distance > 0)
            {
                if (CurCameraDist > minOriginalDist)
                {
                    float tempCamDis = CurCameraDist - cameraDistChangeSpeed * Time.deltaTime;
                    if (tempCamDis < minOriginalDist)
                        tempCamDis = minOriginalDist;
                    CurCameraDist = tempCamDis;
                }
            }
            else
            {
                if (CurCameraDist < maxOriginalDist)
                {
                    float tempCamDis = CurCameraDist + cameraDistChangeSpeed * Time.deltaTime;
                    if (tempCamDis > maxOriginalDist)
                        tempCamDis = maxOriginalDist;
                    CurCameraDist = tempCamDis;
                }
            }
            // Keeps the wall-clip helper's distance in step with the new camera position.
            protectWall.m_CurrentDist = CurCameraDist;
            CameraTrans.localPosition = -Vector3.forward * CurCameraDist;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares the distance between the two fingers before and after. For example, 100 px apart
    /// growing to 102 px returns true, while 100.5 px returns false because growth must exceed 1
    /// px.
    /// </summary>
    bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势 
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng2 - leng1 > 1.0f)
        {
            //放大手势
            return true;
        }
        else
        {
            return false;
        }
    }

    void OnDisable()
    {
       
    }

    void OnDestroy()
    {
        _instance = null;

    }

    public void ChangeTarget(Transform newtarget)
    {
        m_Target = newtarget;
    }

    /// <summary>
    /// Places the rig for the current frame immediately instead of waiting for the regular follow
    /// call.
    /// </summary>
    public void InitFollowTaregt()
    {
        FollowTarget(Time.deltaTime);
    }

    /// <summary>
    /// During a curve move the rig is offset from the target and the camera distance is offset too;
    /// otherwise the rig snaps exactly onto the target and auto-back may rotate it.
    /// </summary>
    protected override void FollowTarget(float deltaTime)
    {
        if (m_Target == null) return;

        if (isCurMove)
        {
            UpdateCameraDisWithOffset(curCameraDisOffset);
            UpdateTransFormPosWithOffset(curXYCurveVector);
        }
        else
        {
            transform.position = m_Target.position;
            HandleAutoBackViewMoveMent();
        }
    }

    void UpdateTransFormPosWithOffset(Vector3 offset)
    {
        transform.position = m_Target.position + offset;
    }

    /// <summary>
    /// The offset is applied to the camera only and CurCameraDist is left alone, so the normal
    /// distance returns once the curve move ends.
    /// </summary>
    void UpdateCameraDisWithOffset(float offset = 0)
    {
        protectWall.m_CurrentDist = CurCameraDist + offset;
        CameraTrans.localPosition = -Vector3.forward * (CurCameraDist + offset);
    }

    /// <summary>
    /// Unlike the offset version, this stores the value in CurCameraDist, so it persists and later
    /// pinches continue from it.
    /// </summary>
    public void UpdateCameraDisWithValue(float value)
    {
        CurCameraDist = value;
        protectWall.m_CurrentDist = CurCameraDist;
        CameraTrans.localPosition = -Vector3.forward * CurCameraDist;
    }

    /// <summary>
    /// Rotation input is gated by CanRotate; mobile uses one-finger drag and other platforms use
    /// the right mouse button.
    /// </summary>
    private bool GetViewRotate()
    {
        if(!CanRotate)
        {
            return false;
        }
        if (Application.isMobilePlatform)
        {
            return GetFingerRotate();
        }
        else
        {
            return GetMouseRotate();
        }
    }
    private Vector2 touchrotate = Vector2.zero;
    /// <summary>
    /// Rotates from the frame's finger movement when exactly one touch qualifies under the same
    /// joystick and UI filters as the pinch, minus the layer raycast. If several qualify, none is
    /// used.
    /// </summary>
    public bool GetFingerRotate()
    {
        if (ETCJoystick.Instance == null)
        {
            return false;
        }
        Vector2 screenCenter = Vector2.zero;
        Vector2 vec2 = Vector2.zero;

        int touchCount = Input.touchCount;
        if (touchCount < 1)
        {
            return false;
        }
        // A single touch while the joystick is in use is assumed to be steering, not rotating.
        if (touchCount == 1 && PlayController.Instance.isJoyStick)
        {
            return false;
        }
        int leftScreenNot = 0;
        int index = 0;
        for (int i = 0; i < touchCount; i++)
        {
            Touch tempTouch = Input.GetTouch(i);
            vec2 = (Vector2)tempTouch.position;
            if (!ETCJoystick.Instance.isScreenPointOverArea(vec2, ref screenCenter) && !ETCJoystick.Instance.isScreenPointOverThumbArea(vec2, ref screenCenter))
            {
                if (ETCJoystick.Instance.activated && ETCJoystick.Instance.curTouchIndex != -1 && i == ETCJoystick.Instance.curTouchIndex)
                {

                }
                else
                {
                    if (IsMouseOverUI(vec2))
                    {
                        continue;
                    }
                    leftScreenNot++;
                    index = i;
                }
            }
        }
        if (leftScreenNot == 1)
        {
            Touch temTouch = Input.GetTouch(index);
            // deltaPosition is the finger's pixel movement since the last frame, fed directly as
            // the yaw and pitch input.
            touchrotate = temTouch.deltaPosition;
            HandleRotationMovement(touchrotate.x, touchrotate.y);
            return true;
        }
        return false;
    }

    public int GetFingerEnlarge()
    {
        return 0;
    }
    /// <summary>
    /// Each early return means no rotation this frame: pointer over the joystick area, game paused
    /// (timeScale near zero), right button not held, joystick in use, or pointer over UI.
    /// </summary>
    private bool GetMouseRotate()
    {
        Vector2 screenCenter = Vector2.zero;
        Vector2 vec2 = Vector2.zero;
        if (ETCJoystick.Instance != null && ETCJoystick.Instance.isTouchOverJoystickArea(ref screenCenter, ref vec2))
        {
            return false;
        }
        if (Time.timeScale < float.Epsilon)
            return false;
        if (Input.GetMouseButton(1) == false)
        {
            return false;
        }
        if(PlayController.Instance != null && PlayController.Instance.isJoyStick)
        {
            return false;
        }
        if(IsMouseOverUI(Input.mousePosition))
        {
            return false;
        }
        
        var x = Input.GetAxis("Mouse X");
        var y = Input.GetAxis("Mouse Y");
        
        HandleRotationMovement(x, y);
        return true;
    }

    /// <summary>
    /// Accumulates yaw and pitch from input, builds target rotations from them, then moves the
    /// transforms toward those targets, either smoothed or snapped.
    /// </summary>
    private void HandleRotationMovement(float x, float y)
    {
        var realTurnSpeed = m_TurnSpeed;
        if (!Application.isMobilePlatform)
        {
            // Desktop input is doubled, so the default 1.5 becomes 3 degrees per axis unit.
            realTurnSpeed *= 2f;
        }
        m_LookAngle += x * realTurnSpeed;
        m_TransformTargetRot = Quaternion.Euler(0f, m_LookAngle, 0f);

        // Positive y tilts the view up, since the pitch angle decreases.
        m_TiltAngle -= y * realTurnSpeed;
        // Wraps angles read from Euler values back into a signed range. For example, 350 becomes
        // -10, which the clamp to [-45, 75] keeps; unwrapped, it would clamp to 75.
        if (m_TiltAngle > 180f) m_TiltAngle -= 360f;
        m_TiltAngle = Mathf.Clamp(m_TiltAngle, -m_TiltMin, m_TiltMax);
        m_PivotTargetRot = Quaternion.Euler(m_TiltAngle, m_PivotEulers.y, m_PivotEulers.z);

        if (m_TurnSmoothing > 0)
        {
            m_Pivot.localRotation = Quaternion.Slerp(m_Pivot.localRotation, m_PivotTargetRot, m_TurnSmoothing * Time.deltaTime);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, m_TransformTargetRot, m_TurnSmoothing * Time.deltaTime);
        }
        else
        {
            m_Pivot.localRotation = m_PivotTargetRot;
            transform.localRotation = m_TransformTargetRot;
        }
    }

    public void ChangeAutoBackViewState(bool autoback)
    {
        AutoBackView = autoback;
    }

    /// <summary>
    /// Sets distance, pitch and yaw in one step with no smoothing, from the arguments or, when
    /// toDefault is set, from the default distance, the default tilt and the player's current yaw.
    /// </summary>
    public void ChangeCamPosRot(bool toDefault, float _camdis, float _pivotAngle, float _rotAngle)
    {
        float temCamDis = _camdis;
        float temPivotAngle = _pivotAngle;
        float temrotAngle = _rotAngle;
        if(toDefault)
        {
            temCamDis = DefaultCameraDist;
            temPivotAngle = DefaultCameraTiltAngle;

            float angle = PlayController.Instance.CacheTrans.eulerAngles.y;
            temrotAngle = angle;
        }

        UpdateCameraDisWithValue(temCamDis);
        m_PivotTargetRot = Quaternion.Euler(temPivotAngle, 0f, 0f);
        m_TransformTargetRot = Quaternion.Euler(0f, temrotAngle, 0f);
        m_Pivot.localRotation = m_PivotTargetRot;
        transform.localRotation = m_TransformTargetRot;
        // Resyncs the angle fields from the new transforms; without it, the next input would
        // rebuild the old rotation from stale m_LookAngle and m_TiltAngle.
        InitialParam();
    }

    /// <summary>
    /// Swings the view back behind the player while the player runs or jumps without the joystick
    /// and no input acted this frame. Pitch and yaw each turn at a fixed number of degrees per
    /// second toward the default tilt and the player's yaw.
    /// </summary>
    private void HandleAutoBackViewMoveMent()
    {
        if (!AutoBackView)
        {
            return;
        }
        if(InOperation)
        {
            return;
        }
        if (PlayController.Instance == null)
            return;
        if (PlayController.Instance.CacheTrans == null)
            return;
        if(PlayController.Instance.ObState == Drasalia.ObjectState.Run || PlayController.Instance.ObState == Drasalia.ObjectState.Jump)
        {
            if (PlayController.Instance.isJoyStick == false)
            {
                if(isNeedCameraBackRotate)
                {
                    // While jumping, the speeds ease toward the jump values, e.g. a factor of 10 *
                    // 0.02 s = 0.2 of the gap per frame. Running resets them at once to the
                    // captured originals.
                    if(PlayController.Instance.ObState == Drasalia.ObjectState.Jump)
                    {
                        BackYRotateSpeedFast = Mathf.Lerp(BackYRotateSpeedFast, JumpBackYRotateSpeedFast, JumpBackChangeSpeed * Time.deltaTime);
                        BackYRotateSpeedSlow = Mathf.Lerp(BackYRotateSpeedSlow, JumpBackYRotateSpeedSlow, JumpBackChangeSpeed * Time.deltaTime);
                    }
                    else
                    {
                        BackYRotateSpeedFast = originalBackYRotateSpeedFast;
                        BackYRotateSpeedSlow = originalBackYRotateSpeedSlow;
                    }

                    float temY = PlayController.Instance.CacheTrans.eulerAngles.y;
                    // For example, a player yaw of 90 and a look angle of 30 differ by 60, which
                    // is above the 45-degree threshold, so the fast speed is chosen.
                    float YDif = Mathf.Abs(temY - m_LookAngle);
                    if (YDif > ChangeBackSpeedValue)
                    {
                        curBackYRotateSpeed = BackYRotateSpeedFast;
                    }
                    else
                    {
                        curBackYRotateSpeed = BackYRotateSpeedSlow;
                    }
                    float goalY = temY;
                    // The return targets are the default tilt and the player's yaw, both with zero
                    // on their other axes.
                    m_PivotTargetRot = Quaternion.Euler(DefaultCameraTiltAngle, 0f, 0f);
                    m_TransformTargetRot = Quaternion.Euler(0f, goalY, 0f);
                    // A positive speed turns gradually; a speed of zero or less jumps straight to
                    // the targets once they differ by more than 0.1.
                    if (curBackYRotateSpeed > 0)
                    {
                        float temXangle = m_Pivot.localEulerAngles.x;
                        float temXdif = Mathf.Abs(temXangle - DefaultCameraTiltAngle);
                        if (temXdif > 0.5f)
                        {
                            // Dividing by the remaining angle makes the Slerp move a fixed number
                            // of degrees per frame. For example, 5 * 0.02 / 10 = 0.01 of a
                            // 10-degree gap is 0.1 degrees. The 0.5 threshold keeps the divisor
                            // away from zero near the goal.
                            float temXT = BackXRotateSpeed * Time.deltaTime / Quaternion.Angle(m_Pivot.localRotation, m_PivotTargetRot);
                            m_Pivot.localRotation = Quaternion.Slerp(m_Pivot.localRotation, m_PivotTargetRot, temXT);
                        }

                        float temYangle = transform.localEulerAngles.y;
                        float temYdif = Mathf.Abs(temYangle - goalY);
                        if (temYdif > 0.5f)
                        {
                            float temYT = curBackYRotateSpeed * Time.deltaTime / Quaternion.Angle(transform.localRotation, m_TransformTargetRot);
                            transform.localRotation = Quaternion.Slerp(transform.localRotation, m_TransformTargetRot, temYT);
                        }
                    }
                    else
                    {
                        //镜像自动回到角色的后面
                        float temXangle = m_Pivot.localEulerAngles.y;
                        float temXdif = Mathf.Abs(temXangle - DefaultCameraTiltAngle);
                        if (temXdif > 0.1f)
                        {
                            m_Pivot.localRotation = m_PivotTargetRot;
                        }

                        float temYangle = transform.localEulerAngles.y;
                        float temYdif = Mathf.Abs(temYangle - goalY);
                        if (temYdif > 0.1f)
                        {
                            transform.localRotation = m_TransformTargetRot;
                        }
                        
                    }
                    // Eases the stored distance toward the default, e.g. 3 * 0.02 = 6% of the gap
                    // per frame, and stops once within 0.1.
                    if (Mathf.Abs(CurCameraDist - DefaultCameraDist) > 0.1f)
                    {
                        CurCameraDist = Mathf.Lerp(CurCameraDist, DefaultCameraDist, AutoBackDisSpeed * Time.deltaTime);
                    }

                    // Copies the resulting angles back so that manual rotation resumes from here.
                    // Euler x comes back in 0..360, which the wrap in HandleRotationMovement
                    // handles.
                    m_TiltAngle = m_Pivot.localEulerAngles.x;
                    m_LookAngle = transform.localEulerAngles.y;
                }
            }
        }
    }

    private void HandleCameraCurve()
    {
        if (InOperation)
        {
            return;
        }
        if (PlayController.Instance == null)
            return;
        if (PlayController.Instance.CacheTrans == null)
            return;

    }
    #region tiaojian zhuijia code
    /// <summary>
    /// Stops any running curve first, so only one coroutine drives isCurMove and the offsets at a
    /// time.
    /// </summary>
    public void StartMoveCameraCurve(CameraCurve curveData, bool isEditor = false)
    {
        if (null != moveCamera)
            StopCoroutine(moveCamera);
        moveCamera = MoveCameraByCurve(curveData, isEditor);
        StartCoroutine(moveCamera);
    }

    private IEnumerator MoveCameraByCurve(CameraCurve curveData, bool isEditor = false)
    {
        // Outside editor mode, the move needs the player's transform and is silently skipped
        // without it.
        if(!isEditor)
        {
            if (PlayController.Instance == null || PlayController.Instance.CacheTrans == null)
            {
                yield break;
            }
        }
        
        // Switches Update and FollowTarget into curve mode until the loop ends or
        // StopCameraCurMove is called.
        isCurMove = true;
        float curTm = 0;
        float xyValue = 0;
        // If totalTm is zero or negative, the loop never runs and the flag is cleared straight
        // away.
        while (curTm < curveData.totalTm)
        {
            curTm += Time.deltaTime;
            // Normalized progress: with totalTm 2 and curTm 0.5, the curves are sampled at 0.25.
            // The final frame can overshoot and is clamped to 1.
            xyValue = curTm / curveData.totalTm;
            if (xyValue > 1)
                xyValue = 1;

            // The x and y curves give offsets along the player's forward and right axes, and the z
            // curve gives the camera-distance offset. The vector holds the raw curve values only
            // briefly before being replaced by the world-space offset.
            curXYCurveVector.x = curveData.xAnimCurve.Evaluate(xyValue);
            curXYCurveVector.z = curveData.yAnimCurve.Evaluate(xyValue);
            curCameraDisOffset = curveData.zAnimCurve.Evaluate(xyValue);
            Vector3 tagVec3 = Vector3.zero;
            if(!isEditor)
            {
                tagVec3 = PlayController.Instance.CacheTrans.forward * curXYCurveVector.x + PlayController.Instance.CacheTrans.right * curXYCurveVector.z;
            }
            else
            {
                // Editor mode takes its axes from PlayerControllerSimple instead of
                // PlayController.
                tagVec3 = PlayerControllerSimple.Instance.CacheTrans.forward * curXYCurveVector.x + PlayerControllerSimple.Instance.CacheTrans.right * curXYCurveVector.z;
            }
            curXYCurveVector = tagVec3;
            // Yields once per frame, so the offsets are refreshed each frame while FollowTarget
            // applies them.
            yield return null;
        }
        isCurMove = false;
    }

    /// <summary>
    /// Ends any curve move immediately and zeroes the position offset, so FollowTarget goes back to
    /// snapping onto the target and input resumes.
    /// </summary>
    public void StopCameraCurMove()
    {
        if (null != moveCamera)
            StopCoroutine(moveCamera);
        isCurMove = false;
        curXYCurveVector = Vector3.zero;
    }

    private bool isCurMove = false;
    private Vector3 curXYCurveVector = Vector3.zero;
    private float curCameraDisOffset = 0;
    IEnumerator moveCamera;
    #endregion
}
