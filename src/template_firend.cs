/*
 * Displays one friend row. UpdateData fills the labels from a msg_buddy and stores it with the
 * list type. OnClickOpt later reads both, either sending a friend request (type 4) or passing the
 * row to the friend panel. IntoSelectModel swaps the action button for a delete toggle, and
 * SelectAct copies the toggle's value so GetSelectState can report it.
 */
using System.Collections.Generic;
using UnityEngine;

public class template_firend : MonoBehaviour
{
    public UISprite head;

    public UILabel name;

    public UILabel level;

    public UILabel carr;

    public UILabel score;

    public UILabel btn_tex_off;

    public UISprite mask;

    public UIButton btn_offLien;

    public UISprite camp;

    public GameObject lable;

    public GameObject lable1;

    public GameObject msgObj;

    public GameObject DeleteSelectTog;

    private bool selected;

    private msg_buddy buddy;

    private uint _type;

    public void OnClickOpt()
    {
        if (this._type == 4u)
        {
            // Type 4 rows come from the add-friend list, so after the add is requested, entries
            // with the same fcid are taken out of the list that getaddFriendList returns.
            GameDataManager.buddyData.add_buddy(this.buddy.fcid, 1u);
            List<msg_buddy> addFriendList = GameDataManager.buddyData.getaddFriendList();
            for (int i = 0; i < addFriendList.Count; i++)
            {
                if (addFriendList[i].fcid == this.buddy.fcid)
                {
                    addFriendList.Remove(addFriendList[i]);
                }
            }
        }
        else
        {
            GUIManager.FriendPanel.SetChoseCid(this.buddy, this._type);
        }
        GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
    }

    public void UpdateData(msg_buddy data, int type)
    {
        // Each refresh leaves selection mode, showing the action button and hiding the delete
        // toggle.
        this.DeleteSelectTog.SetActive(false);
        this.btn_offLien.gameObject.SetActive(true);
        this._type = (uint)type;
        this.name.text = data.name;
        this.level.text = data.lvl.ToString() + SystemManager.database.GetLanguagePark("newpanel", "level");
        string text = string.Empty;
        if (data.carrlvl > 0u)
        {
            // A carrlvl of 0 adds no prefix, while carrlvl 2 looks up the key "transfar_2" and
            // wraps the result in parentheses.
            text = "(" + SystemManager.database.GetLanguagePark("transfer", "transfar_" + data.carrlvl) + ")";
        }
        this.carr.text = text + UIUtility.DecodeCarrNew(APP.createGroup(new object[]
        {
            "carr",
            data.carr,
            "camp",
            data.camp,
            "carrlvl",
            data.carrlvl
        }));
        this.score.text = data.combpt.ToString();
        this.buddy = data;
        // For carr 2, sex 1 and camp 1 this gives "head_2_1_1".
        this.head.spriteName = "head_" + data.carr + "_" + data.sex + "_" + data.camp;
        // Camp 1 gets the 正 sprite and any other camp value gets the 邪 sprite.
        this.camp.spriteName = ((data.camp != 1u) ? "邪" : "正");
        // An online value of 0 marks the friend as offline and shows the mask over the row.
        if (data.online == 0)
        {
            NGUITools.SetActive(this.mask.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(this.mask.gameObject, false);
        }
        // Add-friend rows show one of two labels, chosen by isAddfriend, and place msgObj higher
        // than other list types do.
        if (type == 4)
        {
            this.btn_tex_off.text = SystemManager.database.GetLanguagePark("buddy", "addFriend");
            this.lable.SetActive(data.isAddfriend);
            this.lable1.SetActive(!data.isAddfriend);
            this.msgObj.transform.localPosition = new Vector3(0f, -2f, 0f);
        }
        else
        {
            this.btn_tex_off.text = SystemManager.database.GetLanguagePark("ui_text", "mdlg_welfare_act_3_3");
            this.lable.SetActive(false);
            this.lable1.SetActive(false);
            this.msgObj.transform.localPosition = new Vector3(0f, -11.2f, 0f);
        }
    }

    public void IntoSelectModel(bool flag)
    {
        this.DeleteSelectTog.SetActive(flag);
        this.btn_offLien.gameObject.SetActive(!flag);
        // Entering or leaving selection mode clears the toggle, but selected keeps its old value
        // until SelectAct runs.
        this.DeleteSelectTog.GetComponent<UIToggle>().value = false;
    }

    public void SelectAct()
    {
        this.selected = this.DeleteSelectTog.GetComponent<UIToggle>().value;
    }

    public bool GetSelectState()
    {
        return this.selected;
    }
}
