/*
 * Each frame, moves a follower toward its master on the ground plane. Beyond teleportDistance it
 * snaps onto the master, inside stopDistance it idles, and otherwise it runs toward the master at
 * its attribute speed. The gap between stopDistance and followDistance works as hysteresis, so the
 * follower does not flicker between running and idling.
 */
using UnityEngine;

namespace Cross
{
    //跟随主人移动的角色(精灵、宝宝)：离主人太远时靠近，到了身边停下
    public class FollowCharController : BaseController
    {
        //开始跟随与停止跟随的距离(米)
        public float followDistance = 3f;
        public float stopDistance = 1.5f;
        //离得太远直接传送到主人身边
        public float teleportDistance = 20f;

        protected virtual void Update()
        {
            if (!IsCompInitialed_get || components == null || components.master == null || components.master.CacheTrans == null)
            {
                return;
            }
            Vector3 masterPos = components.master.GetReadyBc().CacheTrans.position;
            Vector3 pos = CacheTrans.position;
            // The y difference is zeroed, so distance and direction are measured on the ground
            // plane only.
            Vector3 dir = new Vector3(masterPos.x - pos.x, 0f, masterPos.z - pos.z);
            float dis = dir.magnitude;
            if (dis > teleportDistance)
            {
                CacheTrans.position = masterPos;
                return;
            }
            // With followDistance 3 and stopDistance 1.5, an idle follower 2 m away stays put,
            // while a running one keeps going until it is within 1.5 m.
            if (dis <= stopDistance || (ObState != ObjectState.Run && dis <= followDistance))
            {
                if (ObState == ObjectState.Run)
                {
                    ObState = ObjectState.Idel;
                    if (AnimState != null)
                    {
                        AnimState.PlayIdelAnim();
                    }
                }
                return;
            }
            if (ObState != ObjectState.Run)
            {
                ObState = ObjectState.Run;
                if (AnimState != null)
                {
                    AnimState.PlayMoveAnim();
                }
            }
            float speed = Locomotor.DEFAULT_SPEED;
            if (components.attr != null && components.attr.mBaseAttrib != null && components.attr.mBaseAttrib._speed > 0)
            {
                // A positive _speed attribute is divided by 100, so 350 gives 3.5 units per
                // second; otherwise Locomotor.DEFAULT_SPEED is used.
                speed = components.attr.mBaseAttrib._speed / 100f;
            }
            CacheTrans.LookAt(new Vector3(masterPos.x, pos.y, masterPos.z));
            // The step is capped at the remaining distance, so the follower does not overshoot the
            // master in one frame.
            CacheTrans.position = pos + dir.normalized * Mathf.Min(dis, speed * Time.deltaTime);
        }
    }
}
