/*
 * Achievement record that adds a FromTips string to Achivedata.
 */
using XLua;
public class AchiveTips : Achivedata
{
    public string FromTips;
}
