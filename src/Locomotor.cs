/*
 * Moves a character along a queue of waypoints each frame, at a speed taken from its attributes,
 * and switches it between running and standing with matching animations. MoveTo fills the queue,
 * Update steps toward the head waypoint and pops it when reached, and an emptied queue calls
 * Arrive, which stops and fires the arrival callback. For the main character, each newly entered
 * map grid is checked for a link or cross point, where it stops and reports its position to the
 * server.
 */
using System;
using System.Collections.Generic;
using NetSocket.Request;
using UnityEngine;

//角色移动组件：沿路径点移动、服务器移动消息、停止
public class Locomotor : MonoBehaviour
{
    //不能移动、不能行走的状态id
    public const int STATUS_CANNOT_MOVE = 1;
    public const int STATUS_CANNOT_WOLKE = 2;

    //默认移动速度(米/秒)
    public const float DEFAULT_SPEED = 5f;

    public bool isRocker = false;

    private BaseController _bc;
    private List<Vector3> _path = new List<Vector3>();
    private Action _onArrive;
    //主角所在的地图格子
    private int _gridX = -1;
    private int _gridY = -1;

    public void SetEntityScript(BaseController bc)
    {
        _bc = bc;
    }

    public bool IsMoving
    {
        get { return _path.Count > 0; }
    }

    //移动速度：属性里的速度是厘米/秒
    public float Speed
    {
        get
        {
            if (_bc != null && _bc.components != null && _bc.components.attr != null
                && _bc.components.attr.mBaseAttrib != null && _bc.components.attr.mBaseAttrib._speed > 0)
            {
                // Attribute speed is in centimetres per second; e.g. 500 becomes 5 m/s. Missing or
                // non-positive values fall back to DEFAULT_SPEED.
                return _bc.components.attr.mBaseAttrib._speed / 100f;
            }
            return DEFAULT_SPEED;
        }
    }

    //沿路径点移动，到达终点时回调
    public void MoveTo(List<Vector3> path, Action onArrive)
    {
        _path.Clear();
        _path.AddRange(path);
        _onArrive = onArrive;
        // An empty path arrives at once, so the callback still fires.
        if (_path.Count == 0)
        {
            Arrive();
            return;
        }
        if (_bc != null && _bc.ObState != ObjectState.Run)
        {
            _bc.ObState = ObjectState.Run;
            if (_bc.AnimState != null)
            {
                _bc.AnimState.PlayMoveAnim();
            }
        }
    }

    //服务器通知的移动(坐标为厘米)
    public void onMsgMoveTo(s2c_move msg)
    {
        List<Vector3> path = new List<Vector3>();
        // Only the destination is queued, and the server's to_y goes into the z axis of the map
        // plane.
        path.Add(APP.GetGamePos(new Vector3(msg.to_x, 0f, msg.to_y)));
        MoveTo(path, null);
    }

    public void Stop()
    {
        _path.Clear();
        _onArrive = null;
        if (_bc != null && _bc.ObState == ObjectState.Run)
        {
            //主角停下时告诉服务器停在哪里(米, 地图平面上的x/z)
            BaseController bc = _bc.GetReadyBc();
            if (_bc.ObType == ObjectType.MajorCharacter && bc != null && bc.CacheTrans != null)
            {
                // World z is packed into the y slot because the server works on the map's x/z
                // plane.
                _bc.SendStopMsg(new Vector3(bc.CacheTrans.position.x, bc.CacheTrans.position.z, 0f));
            }
            _bc.ObState = ObjectState.Standing;
            if (_bc.AnimState != null)
            {
                _bc.AnimState.PlayIdelAnim();
            }
        }
    }

    private void Arrive()
    {
        // The callback is saved first because Stop clears _onArrive.
        Action cb = _onArrive;
        Stop();
        // Death and Jump states are left alone; any other state is set to Standing even if Stop
        // did not change it.
        if (_bc != null && _bc.ObState != ObjectState.Death && _bc.ObState != ObjectState.Jump)
        {
            _bc.ObState = ObjectState.Standing;
        }
        if (cb != null)
        {
            cb();
        }
    }

    void Update()
    {
        if (_path.Count == 0 || _bc == null)
        {
            return;
        }
        if (!_bc.IsValid() || _bc.ObState == ObjectState.Jump)
        {
            return;
        }
        BaseController bc = _bc.GetReadyBc();
        if (bc == null || bc.CacheTrans == null)
        {
            return;
        }
        Transform trans = bc.CacheTrans;
        Vector3 pos = trans.position;
        // The waypoint height is replaced by the current y, so movement stays horizontal.
        Vector3 target = new Vector3(_path[0].x, pos.y, _path[0].z);
        Vector3 dir = target - pos;
        float step = Speed * Time.deltaTime;
        // Snaps when this frame's step would reach or pass the waypoint; e.g. at 5 m/s and 0.02 s
        // the step is 0.1 m.
        if (dir.magnitude <= step)
        {
            trans.position = target;
            _path.RemoveAt(0);
            if (_path.Count == 0)
            {
                Arrive();
            }
            return;
        }
        trans.LookAt(target);
        trans.position = pos + dir.normalized * step;
        CheckGrid(trans.position);
    }

    //主角走进新的格子: 在传送点或跨越点上停下, 服务器据停下的位置换地图或让主角跳过去
    private void CheckGrid(Vector3 pos)
    {
        MapManager map = MapManager.Instance;
        if (_bc.ObType != ObjectType.MajorCharacter || map == null || map._mapInfo == null)
        {
            return;
        }
        // Position is turned into centimetres for the grid lookup; e.g. x 12.345 m becomes 1234.
        Point grid = map.getGPosByPPos((int)(pos.x * 100), (int)(pos.z * 100));
        if (grid.x == _gridX && grid.y == _gridY)
        {
            return;
        }
        // Recorded before the lookups, so each grid is checked once while the character walks
        // through it.
        _gridX = grid.x;
        _gridY = grid.y;
        LinkInfo link = map.get_map_link(_gridX, _gridY);
        if (link != null)
        {
            map._change_map_id = (int)link.goto_pos;
            Stop();
        }
        else if (map.GetMapCrossPoint(_gridX, _gridY) != null)
        {
            Stop();
        }
    }
}
