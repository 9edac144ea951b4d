/*
 * A virtual joystick that exposes a single instance and turns input into a direction vector.
 * axisValue uses the first touch found inside the rectangular area, measures it from the area's
 * centre, scales it by thumbRadius and clamps it to length 1. With no such touch, it falls back to
 * the WASD or arrow keys. The area and thumb helpers only test screen points and return a centre
 * through their ref argument.
 */
using UnityEngine;

//屏幕左下角的虚拟摇杆
public class ETCJoystick : MonoBehaviour
{
    private static ETCJoystick _instance;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only by the same instance, so destroying an older
    /// joystick does not wipe a newer one.
    /// </summary>
    public static ETCJoystick Instance
    {
        get { return _instance; }
    }

    public bool activated;
    public int curTouchIndex = -1;
    //摇杆区域(屏幕坐标)与拇指区域半径
    public Vector2 areaMin = Vector2.zero;
    public Vector2 areaSize = new Vector2(300f, 300f);
    public float thumbRadius = 60f;
    public Vector2 thumbPos = new Vector2(150f, 150f);

    //摇杆方向(x右, y前); 没有触摸时由键盘模拟: WASD / 方向键
    public Vector2 axisValue
    {
        get
        {
            Vector2 axis = Vector2.zero;
            Vector2 center = Vector2.zero;
            Vector2 pos = Vector2.zero;
            if (isTouchOverJoystickArea(ref center, ref pos))
            {
                // For example, an area of 0..300 gives the centre (150,150); a touch at (210,150)
                // with radius 60 gives (1,0), and a touch further out is clamped to length 1.
                return Vector2.ClampMagnitude((pos - center) / thumbRadius, 1f);
            }
            // Opposite keys cancel out, and a diagonal gives (±1,±1) with length about 1.41,
            // because this path is not clamped.
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                axis.x -= 1f;
            }
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                axis.x += 1f;
            }
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                axis.y -= 1f;
            }
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                axis.y += 1f;
            }
            return axis;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public bool isScreenPointOverArea(Vector2 pos, ref Vector2 center)
    {
        // The centre is written even when the point is outside; points on the edges count as
        // inside.
        center = areaMin + areaSize * 0.5f;
        return pos.x >= areaMin.x && pos.y >= areaMin.y && pos.x <= areaMin.x + areaSize.x && pos.y <= areaMin.y + areaSize.y;
    }

    public bool isScreenPointOverThumbArea(Vector2 pos, ref Vector2 center)
    {
        center = thumbPos;
        // The thumb circle is centred on thumbPos, not on the area centre.
        return Vector2.Distance(pos, thumbPos) <= thumbRadius;
    }

    public bool isTouchOverJoystickArea(ref Vector2 center, ref Vector2 pos)
    {
        // pos is left at the last touch checked, even when none matches.
        for (int i = 0; i < Input.touchCount; i++)
        {
            pos = Input.GetTouch(i).position;
            if (isScreenPointOverArea(pos, ref center))
            {
                return true;
            }
        }
        return false;
    }
}
