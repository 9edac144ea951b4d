// 拍卖中的道具
public class auc_itm
{
}
