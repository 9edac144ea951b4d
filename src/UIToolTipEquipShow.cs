/*
 * Shows a 3D preview of an item, looked up by template id, inside a tooltip. ShowModel reads the
 * item config, picks a pose for modelParent from the item's equipment slot, fills in the name
 * label and activates the tooltip. It then spawns either a character model or a plain model, with
 * setDrag as the callback. setDrag finds or adds a UIDragRotation under modelParent, and OnDrag
 * forwards drags on bg to it, so rotation works only after that callback has run.
 */
using UnityEngine;
using Cross;

public class UIToolTipEquipShow : MonoBehaviour
{

    public GuiModelBag modelParent;
    public UILabel itemName;
    private UIDragRotation drag;
    public GameObject bg;
    private void Awake()
    {
        // Drags are caught on the background object and forwarded, not taken from the model
        // itself.
        UIEventListener.Get(bg).onDrag = OnDrag;
    }

    void OnDrag(GameObject go, Vector2 ro)
    {
        // drag stays null until setDrag has run, so drags made before the model finishes spawning
        // are ignored.
        if (drag != null)
        {
            drag.OnDragObject(ro);
        }
    }

    public void ShowModel(uint tpid)
    {
        Variant itemConf = LoadConfigManager.svrItemConfig.get_item_conf(tpid);
        // Without a modelid entry nothing changes: the pose, label and active state all stay as
        // before.
        if (itemConf != null && itemConf.ContainsKey("conf") && itemConf["conf"].ContainsKey("modelid"))
        {
            Vector3 tmoRo = Vector3.zero;
            // Default pose, used for any slot other than 3, 6 or 10.
            Vector3 tmoPo = new Vector3(-48f, -126f, -150f);
            float tmoScale = 1f;
            int modelId = (int)itemConf["conf"]["modelid"];
            string qual = UIUtility.GetItemColorbyQual(itemConf["conf"]["qual"]._int);
            int itemIndex = LoadConfigManager.svrItemConfig.getEqpPosByTpid(tpid);
            if (itemIndex == 3)//武器
            {
                tmoPo = new Vector3(-40f, -139f, -500f);
                tmoRo = Vector3.zero;
                tmoScale = 1;
            }
            else if (itemIndex == 6)//披风
            {
                tmoPo = new Vector3(-48f, 120f, -500f);
                // The cloak's height depends on carr: 1 or 2 gives y 90, 3 gives 80, and any other
                // value or a null characterInfo keeps 120.
                if (PlayerManager.characterInfo != null)
                {
                    if (PlayerManager.characterInfo.carr == 1 || PlayerManager.characterInfo.carr == 2)
                    {
                        tmoPo = new Vector3(-48f, 90f, -500f);
                    }
                    if (PlayerManager.characterInfo.carr == 3)
                    {
                        tmoPo = new Vector3(-48f, 80f, -500f);
                    }
                }
                tmoRo = new Vector3(0,0,-90);
                tmoScale = 0.8f;
            }
            else if (itemIndex == 10)//手镯
            {
                tmoPo = new Vector3(-117f, -68f, -500f);
                tmoRo = new Vector3(0, 52, 0);
                tmoScale = 0.8f;
            }
            modelParent.transform.localEulerAngles = tmoRo;
            modelParent.transform.localPosition = tmoPo;
            modelParent.transform.localScale = Vector3.one * tmoScale;
            // The quality string is put in front of the localized name, and any occurrence of the
            // newpanel/tool43 text is removed from the name.
            itemName.text = qual + SystemManager.database.GetLanguagePark("itemname", tpid.ToString()).Replace(SystemManager.database.GetLanguagePark("newpanel","tool43"),string.Empty);
            NGUITools.SetActive(this.gameObject, true);
            if (itemConf["conf"].ContainsKey("needModel"))
            {
                // The player's own carr and sex are the defaults; the item's job and sex entries
                // override them.
                int carr = PlayerManager.characterInfo.carr;
                uint sex = PlayerManager.characterInfo.sex;
                if (itemConf["conf"].ContainsKey("job"))
                {
                    carr = (int)itemConf["conf"]["job"];
                }
                if (itemConf["conf"].ContainsKey("sex"))
                {
                    sex = (uint)itemConf["conf"]["sex"];
                }

                modelParent.SpawnGuiCharModel(this.modelParent.transform, carr, (int)sex, modelId, 0, 0, false, false, setDrag, 150);
            }
            else
            {
                modelParent.SpawnNuiModel(modelParent.transform, modelId, 0, 0, setDrag);
            }
        }
    }

    void setDrag()
    {
        // Reuses a UIDragRotation already on the spawned model; otherwise one is added to the
        // first child.
        drag = modelParent.GetComponentInChildren<UIDragRotation>();
        if (drag == null)
        {
            Transform trans = modelParent.transform.GetChild(0);
            if (trans != null)
            {
                drag = trans.gameObject.AddComponent<UIDragRotation>();
            }
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
