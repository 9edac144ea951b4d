/// <summary>
/// 寻路节点：格子坐标、A* 的 F/G/H 值与父节点。
/// </summary>
public class MapNode
{
    /// <summary>
    /// Grid coordinates of the node.
    /// </summary>
    public int x;
    public int y;
    public uint F;
    public uint G;
    public uint H;
    public bool isCorner;
    public uint tile_idx;
    /// <summary>
    /// Link back along the path, followed from the goal node to rebuild the route.
    /// </summary>
    public MapNode parent;

    /// <summary>清空后重新使用（节点池）。</summary>
    public MapNode Dispos()
    {
        // Sets every field back to its default, including parent, and returns the same instance so
        // a pooled node can be reset and used in one expression.
        x = 0;
        y = 0;
        F = 0;
        G = 0;
        H = 0;
        isCorner = false;
        tile_idx = 0;
        parent = null;
        return this;
    }
}
