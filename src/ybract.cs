// 元宝排行活动: 自己的名次和花费的元宝
public class ybract
{
    /// <summary>
    /// A plain holder with no reader; callers fill all three fields.
    /// </summary>
    public uint ractid;
    public uint self_idx;
    public uint rnkv;
}
