// 帮派成员
public class clan_plysC
{
}
