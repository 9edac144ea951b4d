/*
 * Controls a dropped item on the ground. UpdateData builds a coloured name label from dpitem and
 * registers it as a head label. LateUpdate compares dpitem's timers with server time in seconds
 * and either removes the drop or clears its pick flag once. RemoveDropItemFromScene drops the
 * label and returns the object to the cache.
 */
using UnityEngine;

public class DropItemController : BaseController
{
    /// <summary>
    /// While this is null, UpdateData and LateUpdate do nothing.
    /// </summary>
    public dropItem dpitem;

    public int modelId;

    public DropItemController()
    {
    }

    void Awake()
    {
        ObType = ObjectType.DropItem;
    }

    public void UpdateData()
    {
        if (GUIManager.headsDisplay && dpitem != null)
        {
            // This label stays when dpitem has no item, equipment or gold part.
            string info = "unknow_item";

            string color = "[00ff00]";
            
            if (dpitem.itm != null)
            {
                var itmconf = LoadConfigManager.svrItemConfig.get_item_conf(dpitem.itm.id);


                if (itmconf != null)
                {
                    if (itmconf.ContainsKey("conf"))
                    {
                        color = UIUtility.GetItemColorbyQual(itmconf["conf"]["qual"],false);

                        // One quality colour tag is replaced by a different tag before use.
                        if(color == "[560182]")
                        {
                            color = "[CC00FF]";
                        }
                    }
                }

                // The count is appended only above one, so cnt 3 gives "name(3)".
                if(dpitem.itm.cnt > 1)
                {
                    info = color + SystemManager.database.GetLanguagePark("itemname", dpitem.itm.id.ToString()) + "(" + dpitem.itm.cnt + ")";
                }
                else
                {
                    info = color + SystemManager.database.GetLanguagePark("itemname", dpitem.itm.id.ToString()) ;
                }
            }
            // The item, equipment and gold parts are checked in that order and each one overwrites
            // info, so gold wins if several are set. The equipment label keeps the item's colour
            // when its own config has no "conf".
            if (dpitem.eqp != null)
            {
                var eqpconf = LoadConfigManager.svrItemConfig.get_item_conf (dpitem.eqp.id);

                if(eqpconf != null)
                {
                    if(eqpconf.ContainsKey("conf"))
                    {
                        color= UIUtility.GetItemColorbyQual(eqpconf["conf"]["qual"],false);
                    }
                }

                info = color + SystemManager.database.GetLanguagePark("itemname", dpitem.eqp.id.ToString());
            }
            if (dpitem.gold != null)
            {
                info = "[f2da00]" + dpitem.gold.gold + SystemManager.database.GetLanguagePark("itemname", "453");
            }

            // Each call adds a new label entry and overwrites the stored index.
            mHeadInfoIndex = GUIManager.headsDisplay.AddHeadInfo_item(gameObject, info, "00ff00");
        }
    }

    long currTm_s
    {
        // Integer division turns milliseconds into whole seconds.
        get { return NetSocket.Connection.cur_server_tm / 1000; }
    }

    void LateUpdate()
    {
        if (dpitem != null)
        {
            if (!dpitem.mapObj)
            {
                dpitem.mapObj = true;
            }

            if (!dpitem.dropSound)
            {
                dpitem.dropSound = true;
            }

            // For example, with startTime 100 and left_tm 60, the drop is removed once currTm_s
            // reaches 160.
            if (dpitem.startTime + dpitem.left_tm <= currTm_s)
            {
                GameDataManager.itemData.remove_drop_item(dpitem.dpid);
                DropItemManager.Instance.RemoveDropobj(dpitem.dpid);
            }
            else if (dpitem.lose_tm < currTm_s && dpitem.lose_tm_flag)
            {
                // Clearing the flag first makes change_pick_flag run only once per drop.
                dpitem.lose_tm_flag = false;
                GameDataManager.itemData.change_pick_flag(dpitem,0);
            }
        }
    }

    public void RemoveDropItemFromScene()
    {
        // components must be non-null here, or this line throws.
        components.skillmgr = null;
        components.health = null;
        components.magic = null;
        components = null;

        GUIManager.headsDisplay.RemoveHeadInfo_item(mHeadInfoIndex);

        // Destroy is deferred to the end of the frame, so gameObject is still valid in the cache
        // calls below.
        Destroy(this);

        if (!GameManager.objectCacheMgr.DeSpawnGameobject(CacheType.ResName_Model, this.gameObject))
        {
            GameManager.objectCacheMgr.CacheExsistGOToCachePool(ResType.Resource_Drop, modelId, string.Empty, this.gameObject);
        }
    }

}
