/*
 * A waypoint position and whether it has been passed.
 */
using UnityEngine;
using XLua;
public class NavPos
{
    public Vector3 position;
    public bool passed;
}
