/*
 * Keeps the player's skill target locked on one monster instance until that monster is gone.
 * process reports done when the instance id is 0, when the player is dead, or when the instance is
 * missing or invalid. Otherwise it reassigns the skill target whenever it has moved to something
 * else.
 */
using UnityEngine;

using Cross;

public class AIActKillTarget:BaseAI
{
    protected bool _killed;
    protected uint _iid;
    public AIActKillTarget(Variant par)
	{
		_par = par;
        _iid = (uint)par["iid"];
	}

    public override bool process()
    {
        // monster已经死了
        if (_iid == 0)
            return true;
        // 主角已经死了
        if (PlayController.Instance.ObState == ObjectState.Death)
        {
            _iid = 0;
            return true;
        }
        if (PlayController.Instance.components.skillmgr.target == null || PlayController.Instance.components.skillmgr.target.IID != _iid)
        {
            BaseController bcTarget = PlayerManager.Instance.get_Character_by_iid(_iid);
            if (bcTarget == null || !bcTarget.IsValid())
            {
                _iid = 0;
                return true;
            }
            PlayController.Instance.components.skillmgr.target = bcTarget;
        }
        return false;
    }

    public void ChangeTarget(uint iid=0)
    {
        _iid = iid;
    }
}
