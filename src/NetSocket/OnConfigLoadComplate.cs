namespace NetSocket
{
    // 配置下载完成的回调，参数为下载到的内容
    public delegate void OnConfigLoadComplate(byte[] data);
}
