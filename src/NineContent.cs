/*
 * Fills the tower floor panel: floor tiles under FatherPos, counter labels, drop reward icons, a
 * chapter texture with a sprite animation, and a 3D character model. The model is placed on the
 * tile just below the selected floor. SetPlayer3DShow spawns the model after a short delay, and
 * SetTowerTileInfo re-parents it on each refresh. SetCha3DVsb and the two Open methods hide it;
 * OpenCloak records in flag whether it was visible. Each method hands off to its static XLua
 * delegate first when one is assigned.
 */
using System.Collections.Generic;
using Cross;
using UnityEngine;

public class NineContent : MonoBehaviour
{
	public Transform FatherPos;
	public GuiModelBag ModelTrans;
	public Transform modelWorld;
	public UILabel ResetCnt;
	public UILabel RestBuyCnt;
	public Transform ItemList;
	public TextureManager IndexLevel;
	public UILabel CarAnnMax;
	public UILabel FirstPassName;
	public Transform HideTransform;
	public UISpriteAnimation Effect;
	/// <summary>
	/// Set by OpenCloak: true when the model was visible and got hidden for the cloak pad, false
	/// when it was already hidden.
	/// </summary>
	public bool flag;

	/// <summary>
	/// When one of these delegates is assigned, its method forwards to it and returns without
	/// running the C# body.
	/// </summary>
	private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_SetPlayer3DShow;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_CreatModel;
	private static XLua.__Gen_Hotfix_Delegate29 __Hitfix0_SetCha3DVsb;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetTowerTileInfo;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetResetCnt;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetRestBuyCnt;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetDropAwd;
	private static XLua.__Gen_Hotfix_Delegate18 __Hitfix0_SetCurFloor;
	private static XLua.__Gen_Hotfix_Delegate143 __Hitfix0_ReturnChaperIndex;
	private static XLua.__Gen_Hotfix_Delegate26 __Hitfix0_SetChapter;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetFloorTxt;
	private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_SetFirstPass;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_OpenCloak;
	private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_OpenScoreShop;

	public NineContent()
	{
		if (_c__Hitfix0_ctor != null)
		{
			_c__Hitfix0_ctor.Invoke(this);
		}
	}

	public void SetPlayer3DShow()
	{
		if (__Hitfix0_SetPlayer3DShow != null)
		{
			__Hitfix0_SetPlayer3DShow.Invoke(this);
			return;
		}
		// Invoke looks the method up by name, so this string has to match CreatModel exactly. The
		// 0.05 second delay puts the spawn after this call returns.
		Invoke("CreatModel", 0.05f);
	}

	private void CreatModel()
	{
		if (__Hitfix0_CreatModel != null)
		{
			__Hitfix0_CreatModel.Invoke(this);
			return;
		}
		// Builds the model from the current character's class, sex, clothing and right-hand
		// weapon, facing 90 degrees.
		ModelTrans.SpawnGuiCharModel(ModelTrans.transform, PlayerManager.characterInfo.carr, (int)PlayerManager.characterInfo.sex, PlayerManager.characterInfo.clothing, PlayerManager.characterInfo.weapon_right_, 90f, PlayerManager.characterInfo.isEduCloth, PlayerManager.characterInfo.isEduWeapon, null, 0, false, false);
	}

	public void SetCha3DVsb(bool isshow)
	{
		if (__Hitfix0_SetCha3DVsb != null)
		{
			__Hitfix0_SetCha3DVsb.Invoke(this, isshow);
			return;
		}
		// Hiding re-parents the model under HideTransform instead of deactivating it. Showing only
		// activates it and leaves its parent as it is.
		if (!isshow)
		{
			ModelTrans.transform.parent = HideTransform;
			ModelTrans.transform.localPosition = Vector3.one;
		}
		else
		{
			ModelTrans.gameObject.SetActive(true);
		}
	}

	public void SetTowerTileInfo(List<Variant> dataArr)
	{
		if (__Hitfix0_SetTowerTileInfo != null)
		{
			__Hitfix0_SetTowerTileInfo.Invoke(this, dataArr);
			return;
		}
		// Tiles are matched to entries by child index, so FatherPos needs at least as many
		// children as dataArr has entries. Child 3 of each tile holds the level name label.
		if (FatherPos != null && dataArr.Count > 0)
		{
			for (int i = 0; i < dataArr.Count; i++)
			{
				FatherPos.GetChild(i).gameObject.SetActive(true);
				FatherPos.GetChild(i).name = dataArr[i]["index"]._str;
				FatherPos.GetChild(i).GetChild(3).GetComponent<UILabel>().text = dataArr[i]["lvlname"]._str;
				// For the selected entry, the drop page is refreshed and the model moves onto
				// child 2 of the previous tile.
				if (dataArr[i]["select"]._bool)
				{
					GUIManager.pad_CopyMap.RefreshTowerDropItemPage(dataArr[i]);
					if (i - 1 >= 0)
					{
						ModelTrans.transform.parent = FatherPos.GetChild(i - 1).GetChild(2);
						// The model stays hidden while the sweep panel is open.
						if (GUIManager.pad_CopyMap.nineSweepPanel.gameObject.activeSelf)
						{
							ModelTrans.gameObject.SetActive(false);
						}
						else
						{
							ModelTrans.gameObject.SetActive(true);
						}
					}
					else
					{
						// When the first tile is selected there is no tile below it, so the model
						// goes under HideTransform.
						ModelTrans.transform.parent = HideTransform;
					}
					ModelTrans.transform.localPosition = Vector3.one;
				}
			}
		}
		// Tiles beyond the data are switched off; for example, 5 entries with 9 children turns off
		// children 5 to 8.
		for (int i = dataArr.Count; i < FatherPos.childCount; i++)
		{
			FatherPos.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void SetResetCnt(string txt)
	{
		if (__Hitfix0_SetResetCnt != null)
		{
			__Hitfix0_SetResetCnt.Invoke(this, txt);
			return;
		}
		if (ResetCnt != null)
		{
			ResetCnt.text = txt;
		}
	}

	public void SetRestBuyCnt(string txt)
	{
		if (__Hitfix0_SetRestBuyCnt != null)
		{
			__Hitfix0_SetRestBuyCnt.Invoke(this, txt);
			return;
		}
		if (RestBuyCnt != null)
		{
			RestBuyCnt.text = txt;
		}
	}

	public void SetDropAwd(List<Variant> data)
	{
		if (__Hitfix0_SetDropAwd != null)
		{
			__Hitfix0_SetDropAwd.Invoke(this, data);
			return;
		}
		if (ItemList != null)
		{
			// One reward per ItemList child, in order, so ItemList needs at least data.Count
			// children.
			for (int i = 0; i < data.Count; i++)
			{
				ItemList.GetChild(i).GetComponent<GuiBagItem>().SetValue(data[i]["tpid"]._int32);
			}
		}
	}

	public void SetCurFloor(string cur, string max)
	{
		if (__Hitfix0_SetCurFloor != null)
		{
			__Hitfix0_SetCurFloor.Invoke(this, cur, max);
			return;
		}
		if (CarAnnMax != null)
		{
			// Shown as cur, a slash, max, then a fixed suffix; for example, "3" and "9" give "3/9"
			// followed by the suffix.
			CarAnnMax.text = cur + "/" + max + "层";
		}
	}

	/// <summary>
	/// Maps chapters 1 to 9 to fixed texture names; any other value falls back to chapter 1's name.
	/// </summary>
	public static string ReturnChaperIndex(int chaper)
	{
		if (__Hitfix0_ReturnChaperIndex != null)
		{
			return __Hitfix0_ReturnChaperIndex.Invoke(chaper);
		}
		switch (chaper)
		{
			case 1:
				return "yi";
			case 2:
				return "er";
			case 3:
				return "san";
			case 4:
				return "si";
			case 5:
				return "wu";
			case 6:
				return "liu";
			case 7:
				return "qi";
			case 8:
				return "ba";
			case 9:
				return "jiu";
			default:
				return "yi";
		}
	}

	public void SetChapter(int chaper)
	{
		if (__Hitfix0_SetChapter != null)
		{
			__Hitfix0_SetChapter.Invoke(this, chaper);
			return;
		}
		// The animation is reset before its prefix changes. RebuildSpriteList is then needed so
		// the frames match the new chapter's sprite names before Play.
		IndexLevel.LoadTextureNow(ReturnChaperIndex(chaper));
		Effect.ResetToBeginning();
		Effect.namePrefix = "第" + chaper + "重天_";
		Effect.RebuildSpriteList();
		Effect.Play();
	}

	/// <summary>
	/// Does nothing unless its delegate is assigned.
	/// </summary>
	public void SetFloorTxt(string txt)
	{
		if (__Hitfix0_SetFloorTxt != null)
		{
			__Hitfix0_SetFloorTxt.Invoke(this, txt);
			return;
		}
	}

	public void SetFirstPass(string txt)
	{
		if (__Hitfix0_SetFirstPass != null)
		{
			__Hitfix0_SetFirstPass.Invoke(this, txt);
			return;
		}
		if (FirstPassName != null)
		{
			FirstPassName.text = txt;
		}
	}

	public void OpenCloak()
	{
		if (__Hitfix0_OpenCloak != null)
		{
			__Hitfix0_OpenCloak.Invoke(this);
			return;
		}
		// Remembers whether the model was visible so that it can be shown again after the cloak
		// pad.
		if (ModelTrans.gameObject.activeSelf)
		{
			flag = true;
			ModelTrans.gameObject.SetActive(false);
		}
		else
		{
			flag = false;
		}
		// The shared PadBase callback state is cleared, and needCallBack is set, before the pad
		// opens.
		PadBase.cachePb = null;
		PadBase.callback = null;
		PadBase.needCallBack = true;
		GUIManager.PadCloak.ShowPad(true);
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}

	public void OpenScoreShop()
	{
		if (__Hitfix0_OpenScoreShop != null)
		{
			__Hitfix0_OpenScoreShop.Invoke(this);
			return;
		}
		// Hides the model unconditionally; unlike OpenCloak, it leaves flag unchanged.
		ModelTrans.gameObject.SetActive(false);
		PadBase.cachePb = null;
		PadBase.callback = null;
		PadBase.needCallBack = true;
		GUIManager.CloakConvertPanel.ShowPad(true, 0);
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
	}
}
