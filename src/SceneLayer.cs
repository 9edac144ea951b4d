/// <summary>
/// 场景层（引擎的 layer 序号）。
/// </summary>
public enum SceneLayer
{
    UI = 5,         //界面
    Item = 21,      //物件
}
