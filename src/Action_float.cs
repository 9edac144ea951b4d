/// <summary>
/// 带一个 float 参数的回调。
/// </summary>
public delegate void Action_float(float value);
