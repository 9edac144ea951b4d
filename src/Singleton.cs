/// <summary>
/// 单例：第一次访问 Instance 时创建。
/// </summary>
public class Singleton<T> where T : new()
{
    private static T _instance;

    /// <summary>
    /// Built with T's parameterless constructor on first read; later reads return that same object.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
