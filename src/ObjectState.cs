/// <summary>
/// 场景对象当前的行为状态。
/// </summary>
public enum ObjectState
{
    Idel = 0,       //待机
    Run = 1,        //移动
    Attack = 2,     //攻击
    Jump = 3,       //跳跃
    Death = 4,      //死亡
    Born = 5,       //出生
    Knockdown = 6,  //击倒
    Stun = 7,       //眩晕
    Push = 8,       //击退
    Standing = Idel, //站立: 与待机同一状态
}
