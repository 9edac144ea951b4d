// 登录应答里角色身上的一件装备：装备位与外观 id（选角界面按它显示模型）
public class cha_eqp
{
    public uint pos;
    public uint ava;
}
