/// <summary>
/// 模型的着色器效果。
/// </summary>
public enum eShaderEffectType
{
    None = 0,
    MonsterFadeIn = 1,      //怪物渐现
    MonsterFadeOff = 2,     //怪物渐隐
}
