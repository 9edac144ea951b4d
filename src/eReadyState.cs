/// <summary>
/// 角色的姿态：普通、骑乘、飞行、泰坦变身等。
/// </summary>
public enum eReadyState
{
    Normal = 0,     //普通
    Mount = 1,      //骑乘
    HideMount = 2,  //坐骑隐藏
    Fly = 3,        //飞行
    Fast = 4,       //疾跑
    Swimming = 5,   //游泳
    HugNpc = 6,     //抱着 NPC
    Taitan = 7,     //泰坦变身
}
