/// <summary>
/// 切换地图时加载进度的步骤（进度条的刻度，LoadEnd 为满格）。
/// </summary>
public enum LoadStepEnum
{
    LoadTerrainStart = 10,              //开始载入地形
    LoadTerrainProcessFakeEnd = 80,     //载入地形时进度条最多走到这里
    LoadTerrainOver = 90,               //地形载入完成
    LoadAllOver = 100,                  //全部完成
    LoadEnd = 100,                      //进度条满格
}
