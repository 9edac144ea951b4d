using Cross;

/// <summary>
/// 平面坐标（格子或像素），可作为 Variant 节点存放。
/// </summary>
public class Point : Variant
{
    public int x;
    public int y;

    public Point(float x, float y)
    {
        this.x = (int)x;
        this.y = (int)y;
    }
}
