/*
 * Holds inspector-assigned references for the character creation scene and has no behavior of its
 * own. It covers effect objects, camera target transforms and their starting transforms, the
 * standing-character camera transform, and idle-effect objects. Each set comes in eight slots
 * named _1_1 through _4_2.
 */
using UnityEngine;

/// <summary>
///角色创建场景引用
/// </summary>
public class CharBuildSceneBinds : MonoBehaviour
{
    /// <summary>
    /// 特效转换位置
    /// </summary>
    public GameObject char_1_1;
    public GameObject char_1_2;
    public GameObject char_2_1;
    public GameObject char_2_2;
    public GameObject char_3_1;
    public GameObject char_3_2;
    public GameObject char_4_1;
    public GameObject char_4_2;
    public GameObject standchar;
    public GameObject MainCamera;
    /// <summary>
    /// 镜头移动位置,设置成角色最终位
    /// </summary>
    public Transform camerabox_1_1;
    public Transform camerabox_1_2;
    public Transform camerabox_2_1;
    public Transform camerabox_2_2;
    public Transform camerabox_3_1;
    public Transform camerabox_3_2;
    public Transform camerabox_4_1;
    public Transform camerabox_4_2;
    /// <summary>
    /// Starting camera transforms, laid out in the same eight-slot suffix scheme as the camerabox_
    /// targets above.
    /// </summary>
    public Transform cameraboxinitial_1_1;
    public Transform cameraboxinitial_1_2;
    public Transform cameraboxinitial_2_1;
    public Transform cameraboxinitial_2_2;
    public Transform cameraboxinitial_3_1;
    public Transform cameraboxinitial_3_2;
    public Transform cameraboxinitial_4_1;
    public Transform cameraboxinitial_4_2;

    /// <summary>
    /// 站立界面镜头移动位
    /// </summary>
    public Transform standCharCameraInitialBox;


    /// <summary>
    /// 切换物体后的显示待机特效位置
    /// </summary>
    public GameObject showeffect_1_1;
    public GameObject showeffect_1_2;
    public GameObject showeffect_2_1;
    public GameObject showeffect_2_2;
    public GameObject showeffect_3_1;
    public GameObject showeffect_3_2;
    public GameObject showeffect_4_1;
    public GameObject showeffect_4_2;




}
