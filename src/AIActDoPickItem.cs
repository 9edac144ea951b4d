/*
 * Walks the player onto a dropped item's position and then picks it up through the AI manager.
 * active reads the drop id. On each pass, the player's world x,z, made into a Point, is compared
 * with the stored item x,y: a move is queued if they differ, and the pickup happens once they
 * match. A drop id of zero returns true at once.
 */
using UnityEngine;
using Cross;

public class AIActDoPickItem : BaseMultiActAI
{
    protected bool _hasPickItem;

    protected Variant _itemGPos;
    protected uint _dpid;

    public AIActDoPickItem(Variant par)
    {
        _itemGPos = new Variant();
        _par = par;
        _itemGPos["x"] = _par["x"];
        _itemGPos["y"] = _par["y"];       
    }

    public override void active()
    {
        _dpid = (uint)_par["dpid"];
    }

	public override bool _onProcess()
    {
        if (_dpid > 0)
        {
            Vector3 tempVec3 = PlayController.Instance.GetReadyBc().CacheTrans.position;
            Point selfGP = new Point(
                tempVec3.x,
                PlayController.Instance.GetReadyBc().CacheTrans.position.z);
            if (selfGP.x != _itemGPos["x"]._int || selfGP.y != _itemGPos["y"]._int)
            {
                AIActMoveTo act = new AIActMoveTo(_itemGPos);
                pushSubAct(act);
                return false;
            }

            PlayController.Instance.components.aiMgr.PickDropItm((uint)_par["dpid"]);
            return true;
        }
        return true;
    }
}
