using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// 一次资源包加载的进度与结果：加载完成后 IsDone 为真，objInst 为实例化（或载入）的对象
    /// </summary>
    public class ABLoadInfo
    {
        public string bundleName;

        public string assetName;

        public bool IsDone;

        public Object objInst;
    }
}
