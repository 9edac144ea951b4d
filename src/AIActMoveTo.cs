/*
 * Walks the player to a target point through the AI manager and reports done once onReachPos
 * confirms arrival at exactly that point. A stop option can end the walk early when a given
 * monster type is close by. Arrival can optionally set the facing angle or start auto play.
 */
using UnityEngine;
using Cross;

// AI行为：移动至指定坐标
public class AIActMoveTo:BaseAI
{
    /// <summary>
    /// Set only by onReachPos; the process call after it returns done.
    /// </summary>
    protected bool _reachPos;
    public AIActMoveTo(Variant par)
	{
		_par = par;
	}
    
    /// <summary>
    /// Halts any current movement before the new path is issued.
    /// </summary>
    public override void active()
    {
        PlayController.Instance.components.locomotor.Stop();
    }
    
    public override bool process()
    {
        if (_reachPos)
            return true;

        if (_par.ContainsKey("stop"))
        {
            Variant stopOption = _par["stop"];
            if (stopOption.ContainsKey("monid"))
            {
                Vector3 pos = PlayController.Instance.GetReadyBc().CacheTrans.position;
                Point gridpos = new Point(pos.x, PlayController.Instance.GetReadyBc().CacheTrans.position.z);
                // Looks for that monster type within range 2 of the player's current position.
                uint iid = PlayController.Instance.components.aiMgr.getTargetMonster(stopOption["monid"], gridpos, 2);
                if (iid > 0)
                {
                    PlayController.Instance.components.locomotor.Stop();
                    return true;
                }
            }
        }

        // A new path order is issued only while the player is standing, so the order repeats after
        // any stop short of the target.
        if (PlayController.Instance.ObState == ObjectState.Standing)
        {
            Vector3 pos = PlayController.Instance.GetReadyBc().CacheTrans.position;
            Point gridpos = new Point(pos.x,  PlayController.Instance.GetReadyBc().CacheTrans.position.z);
            if (gridpos.x == (int)_par["x"] && gridpos.y == (int)_par["y"])
                return true;
            
            PlayerManager.Instance.HideClickSign();
            GUIManager.MainGUIPanel.ShowFindEff(true);
            PlayController.Instance.components.aiMgr.MoveToPt((uint)_par["x"], (uint)_par["y"],0);
            // Only the presence of showmount is checked, not its value; the mount is shown only
            // when it is hidden and the player is neither jumping nor in a move action.
            if (_par.ContainsKey("showmount") && PlayController.Instance.readyState == eReadyState.HideMount
                && PlayController.Instance.ObState != ObjectState.Jump &&  !PlayController.Instance.IsMvaction())
            {
                PlayController.Instance.ShowMount();
            }
        }
        return false;
    }

    public override void onReachPos()
    {
        Vector3 pos = PlayController.Instance.GetReadyBc().CacheTrans.position;
        Point gridpos = new Point(pos.x, PlayController.Instance.GetReadyBc().CacheTrans.position.z);
        // Arrival anywhere else is ignored, which leaves process to issue another path order.
        if (gridpos.x == (int)_par["x"] && gridpos.y == (int)_par["y"])
        {
            if (_par.ContainsKey("setangleY"))
            {
            	BaseController bc = PlayController.Instance.GetReadyBc();
                // The rotation keeps the current x and z angles and replaces only Y.
                if (bc != null 	&& bc.IsCompInitialed_get)
            	{
                      Vector3 angle = bc.CacheTrans.localEulerAngles;
                      bc.CacheTrans.localEulerAngles = new Vector3(angle.x, _par["setangleY"],angle.z);
                  }
            }
             if (_par.ContainsKey("StartAuto"))
             {
                 PlayController.Instance.components.aiMgr.AutoGame();
             }
           _reachPos = true;
        }
    }

}
