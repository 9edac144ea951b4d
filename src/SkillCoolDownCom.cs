using UnityEngine;

//技能按钮上的冷却遮罩
public class SkillCoolDownCom : MonoBehaviour
{
}
