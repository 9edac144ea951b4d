// 删除的培养外观
public class del_education
{
}
