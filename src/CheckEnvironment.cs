/*
 * Static helper that sets a GameObject's layer from a SceneLayer value.
 */
using UnityEngine;

/// <summary>
/// 场景环境的辅助：把对象放到指定的场景层。
/// </summary>
public class CheckEnvironment
{
    public static void SetLayer(GameObject go, SceneLayer layer)
    {
        go.layer = (int)layer;
    }
}
