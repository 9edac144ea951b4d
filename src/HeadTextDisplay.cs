/*
 * Data-only MonoBehaviour; HeadTextEffectManager creates it and sets showHp.
 */
using UnityEngine;

//角色头顶文字(伤害、血条)的显示，跟随目标挂点
public class HeadTextDisplay : MonoBehaviour
{
    public Transform target;
    public BaseController basecontroller;
    public bool showHp;
}
