// 登录应答里角色的培养外观（时装 edue / 武器 eduw）：培养 id、线路、是否激活
public class cha_edu
{
    public uint tpid;
    public uint line;
    public bool act;
}
