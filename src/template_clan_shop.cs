/*
 * Shows one clan shop entry and sends its purchase when the entry's button is clicked. Awake
 * creates one item icon under itemParent. InitData stores the entry's Variant and looks up the
 * item's config. It then fills the name, price, remaining count and button state, and sets the
 * icon. OnClickbtn reads the stored entry again, so it needs InitData to have run first with
 * non-null data.
 */
using UnityEngine;



using Cross;



public class template_clan_shop : MonoBehaviour

{

	public UILabel attrName;

	public UILabel cost;

	public UILabel state;

	public BoxCollider btn_up;

    public UISprite btn_back;
    public GameObject itemParent;

	private GuiBagItem awardItem;

    private Variant _shopData;

    private void Awake()

    {
        // Creates a single icon slot at size 85 and keeps the first element. InitData later sets
        // it to the entry's item id.
        awardItem = GuiBagItemTools.instance.CreateGuiBagItems(itemParent.transform, 1, 85f)[0];
    }

    

    public void InitData(Variant data)

    {

        if (data == null) 

        {

            return;

        }

        

        // The entry is stored only after the null check, so a null call leaves the previous entry
        // in place for OnClickbtn.
        _shopData = data;

        //根据道具ID读取Config

        uint id = 0;

        // "tpid" wins over "item_id". If neither key exists, id stays 0 and that value goes to the
        // config lookup.
        if(data.ContainsKey("tpid"))

        {

            id = (uint)data["tpid"];

        }else if(data.ContainsKey("item_id"))

        {

            id = (uint)data["item_id"];

        }



        Variant itemConfig = LoadConfigManager.svrItemConfig.get_item_conf(id);

        // With no config, the method returns before any label or the button is updated, so they
        // keep their earlier values.
        if (itemConfig == null || itemConfig["conf"] == null)

        {

            return ;

        }

        Variant configData = itemConfig["conf"];

        

        string qual = UIUtility.GetItemColorbyQual((int)configData["qual"]);

        attrName.text = qual + SystemManager.database.GetLanguagePark("itemname",(string)configData["id"]);



        btn_up.enabled = true;



        self_clan_infoC info = GameDataManager.clanData.GetSelfInfo();



        if (info == null)

        {

            return ;

        }



        if (info != null)

        {

            // The price is green when affordable and red otherwise; for example, 50 held against a
            // price of 80 shows red.
            if((long)info.clana >= data["clang"]._int)

            {

                cost.text = "[00ff00]"+(string)data["clang"];

            }

            else

            {

                cost.text = "[ff0000]"+(string)data["clang"];

            }

        }



        int left = 0;

        // The stock comes from "left_cnt" when present, else "daycanbuy"; a left_cnt of zero is
        // drawn red.
        if (data.ContainsKey("left_cnt"))

        {

            if ((int)data["left_cnt"] == 0)

            {

                state.text = "[693719]剩余数量：[F02B2B]"+(string)data["left_cnt"];

            }

            else

            {

                state.text = "[693719]剩余数量：[693719]"+(string)data["left_cnt"];

            }

            left = (int)data["left_cnt"];

        }

        else

        {

            state.text = "[693719]剩余数量：[693719]"+(string)data["daycanbuy"];

            left = (int)data["daycanbuy"];

        }





        clan_base_info baseInfo = GameDataManager.clanData.GetClanBaseInfo();

        bool lvlNotEnough = baseInfo.lvl < data["clanlvl"]._int;

        if (lvlNotEnough)

        {

            // A clan level below the required one replaces the stock text with the unlock level.
            state.text = "[823801]"+data["clanlvl"]._int+"[693719]级门派解锁[-]";

        }



        // The button is clickable only if the level is met and stock is positive; a stock of 0
        // disables it.
        btn_up.enabled = !lvlNotEnough && left > 0;



        btn_up.gameObject.SetActive(false);

        btn_up.gameObject.SetActive(true);



        //设置Item

        if(awardItem != null)

            awardItem.SetValue((int)id);

    }



    public void OnClickbtn()

    {

        //拿到道具id

        uint id = 0;

        if(_shopData.ContainsKey("tpid"))

        {

            id = (uint)_shopData["tpid"];

        }else if(_shopData.ContainsKey("item_id"))

        {

            id = (uint)_shopData["item_id"];

        }



        // A one-item purchase is sent only when the member's clang covers the price; otherwise a
        // tip pops up.
        if (GameDataManager.clanData.GetSelfInfo().clang >= (uint)_shopData["clang"]) {

            //发送请求

            PlayerManager.bagPacks.BuyItemNormal (0, id, 1, 4u, -1);

			GameManager.audioManager.PlayPeristSoundWithName ("jm_ty_1", "jm_ty_1");

        } else {

			string tip = SystemManager.database.GetLanguagePark("LGUIClanImpl","notEnoughClang");

			UIToolTipManager.Instance.ShowPopTipMessage(tip, PopTipMsgType.SYSMSG_TYPE_MIDMSG);

        }

    }

}
