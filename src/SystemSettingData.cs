using System;

/// <summary>
/// 当前的系统设置（画质、特效、周围显示的玩家数），由设置表的一行应用
/// </summary>
public class SystemSettingData
{
    /// <summary>
    /// 画质档位（设置表的 GraphicLevel，0 最低）
    /// </summary>
    public int GraphicLevel = 2;

    /// <summary>
    /// 渲染质量等级，随画质档位
    /// </summary>
    public int QualityLevel = 2;

    /// <summary>
    /// 特效等级，随画质档位
    /// </summary>
    public int ShowParticleLevel = 2;

    /// <summary>
    /// 同时显示的特效上限
    /// </summary>
    public int MaxParticleShowNum = 30;

    /// <summary>
    /// 周围显示的其他玩家数
    /// </summary>
    public int ShowPlayerNumArround = 20;

    /// <summary>
    /// 显示武器特效
    /// </summary>
    public bool ShowWpnSpcEff = true;

    public void SetGraphicLevel(SystemSettingConfig config)
    {
        if (config == null)
        {
            return;
        }
        GraphicLevel = config.GraphicLevel;
        QualityLevel = config.GraphicLevel;
        ShowParticleLevel = config.GraphicLevel;
        ShowWpnSpcEff = Convert.ToInt32(config.ShowWpnSpcEff) == 1;
        Mogo.Util.LoggerHelper.Info("graphic level " + GraphicLevel + " applied");
    }
}
