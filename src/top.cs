// 排行榜
public class top
{
}
