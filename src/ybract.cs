// 元宝排行活动
public class ybract
{
}
