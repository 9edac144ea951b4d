namespace Nordarix
{
    /// <summary>
    /// 属性效果的种类（由效果 id 直接转换）。
    /// </summary>
    public enum eAttributeType
    {
        None = 0,
    }
}
