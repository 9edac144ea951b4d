/*
 * Controls which equipment a character model shows. It reads the equipment list for the local
 * player, a remote player or a monster. It turns item ids into model ids and bind points through
 * the config tables and passes the part loads to the character's gene object. A cache records, per
 * bind point, which model is attached. A cloth can bring in a related equipment part, and the
 * "Bip001 Spine1" bind point is tracked on its own as the wing slot, with its Animator. Weapon
 * effects for the strengthening level and the fushu kind load asynchronously onto the weapon, and
 * a load is dropped if a newer request replaced it. SetEntityScript must run first, because most
 * methods read the controller or the gene object it stores.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Nordarix;
using AssetBundles;

namespace Nordarix{
    public class EquipModelMgr

    {
        BaseController inst;
        CharacterGene characterGene;
        public Animator wingAnimator;

        /// <summary>
        /// key : bindpoint  value : modelId
        /// </summary>
        Dictionary<string ,int  > equipsModelCache=new Dictionary<string ,int >();
        /// <summary>
        /// cache clothid
        /// </summary>
        int currentClothId;
        /// <summary>
        /// Model id attached at the spine bind point, or 0 when none. WingModelLoadReady destroys a
        /// loaded wing whose id no longer matches this value.
        /// </summary>
        int currentWingId;
        GameObject strongwpneffect;
        /// <summary>
        /// Name of the most recently requested strengthening effect. addwpneff compares against it,
        /// so a slower, outdated load is destroyed instead of attached.
        /// </summary>
        public string strongeffectname = null;
        /// <summary>
        /// Level the current strengthening effect was built for. It lets AddStrongWpnEffect skip a
        /// rebuild at the same level.
        /// </summary>
        int currentStrongLevel;
        GameObject fushuspneffect;
        /// <summary>
        /// Name of the most recently requested fushu effect, used the same way as strongeffectname.
        /// </summary>
        public string fushueffectname = null;
        int currentFushuKind;

        public EquipModelMgr()
        {
        }

        /// <summary>
        /// Stores the controller the other methods act on, then shows its current equipment.
        /// </summary>
        public void SetEntityScript(BaseController es)
        {
            
            if (es == null)
            {
                Debug.LogError("es is null");
                return;
            }

            inst = es;

            // The gene object is taken only on the first call. A later call with another
            // controller keeps the first controller's gene object.
            if (characterGene == null)
            {
                characterGene = es.characterGene;
            }

            RefreshEquips();
        }

        /// <summary>
        /// refresh equips by EnitityScript
        /// must util after entityscript setted.
        /// </summary>
        public void RefreshEquips()
        {
            // Each branch picks the equipment source for the object type and passes every item to
            // the controller's AddShowEquip with false. Other object types show nothing.
            if(inst.ObType == ObjectType.MajorCharacter)
            {
                var list= PlayerManager.characterInfo.eqp;
                if (list == null)
                    return;
                for (int i = 0; i < list.Count; i++)
                {
                    inst.AddShowEquip(list[i].tpid, false);
                }
            }
            else if(inst.ObType == ObjectType.RemoteCharacter)
            {
                var list = inst.components.attr.RemotePlayerInfo.eqp;
                for (int i = 0; i < list.Count; i++)
                {
                    inst.AddShowEquip(list[i].tpid, false);
                }
            }else if(inst.ObType == ObjectType.Monster || inst.ObType == ObjectType.Boss)
            {
                var showinfo = inst.components.attr.monsterInfo.showinfo;
                if(showinfo != null && showinfo.eqp != null)
                {
                    var list = showinfo.eqp;
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Monster show info lists ids directly, not item records with a tpid.
                        inst.AddShowEquip(list[i], false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only for a non-fashion change when the given id is in the config's avatar
        /// list for position 6 or 3; fashion changes always pass. Callers pass the id being
        /// replaced, not the new one, so an attached item on that list blocks ordinary replacement.
        /// </summary>
        public bool CanReplaceEquip(uint currentid, int pos, bool isFashion)
        {
            List<uint> avatarList = null;
            if (pos == 6)
            {
                avatarList = LoadConfigManager.clientGeneralConfig.getCloakEquAvatarList();
            }
            else if (pos == 3)
            {
                avatarList = LoadConfigManager.clientGeneralConfig.getCloakCoatAvatarList();
            }
            if (isFashion)
            {
                return true;
            }
            if (avatarList.Contains(currentid))
            {
                return false;
            }
            return true;
        }

        public void AddWeapon(uint tpid,bool isFashion = false, int fashioPos = -1)
        {
            int eqppos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(tpid);
            if (eqppos == -1 && fashioPos == -1)
                return;
            // A fashion position overrides the item table's position, and below the tpid itself
            // then becomes the model id. For example, AddWeapon(t, true, 6) ignores the -1 results
            // from both lookups and loads model t.
            if (fashioPos != -1)
                eqppos = fashioPos;
            if (eqppos == 6)
            {
                int avatar = LoadConfigManager.svrItemConfig.getEqpAvatarByTpid(tpid);
                if (avatar == -1 && fashioPos == -1)
                    return;
                if (fashioPos != -1)
                    avatar = (int)tpid;
                if (inst != null && inst.CoreModel != null)
                {
                    // The model template supplies the bind point, so the target slot comes from
                    // the model, not from the equipment position.
                    BaseModelTemplate model = SystemManager.database.GetModle(avatar);
                    if (model == null)
                    {
                        return;
                    }
                    ChangeEquipPart(model.bindPoint, avatar, isFashion);
                }
            }
        }

        /// <summary>
        /// Resolves the item the same way as AddWeapon, but for position 3. The model goes to the
        /// body cloth instead of a bind point.
        /// </summary>
        public void AddCloth(uint tpid, bool isFashion = false, int fashioPos = -1)
        {
            int eqppos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(tpid);
            if (eqppos == -1 && fashioPos == -1)
                return;
            if (fashioPos != -1)
                eqppos = fashioPos;
            if (eqppos == 3)
            {
                int avatar = LoadConfigManager.svrItemConfig.getEqpAvatarByTpid(tpid);
                if (avatar == -1 && fashioPos == -1)
                    return;
                if (fashioPos != -1)
                    avatar = (int)tpid;
                if (inst != null && inst.CoreModel != null)
                {
                    ChangeBodyCloth(avatar, isFashion);
                }
            }
        }

        /// <summary>
        /// Reverses AddWeapon or AddCloth for the same tpid and fashion position. Nothing is
        /// detached unless the resolved model is the one currently attached, which RemoveEquipPart
        /// and RemoveBodyCloth check.
        /// </summary>
        public void RemoveWeaponAndCloth(uint tpid, int fashioPos = -1)
        {
            int eqppos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(tpid);
            if (eqppos == -1 && fashioPos == -1)
                return;
            if (fashioPos != -1)
                eqppos = fashioPos;
            if (eqppos == 6)
            {
                int avatar = LoadConfigManager.svrItemConfig.getEqpAvatarByTpid(tpid);
                if (fashioPos != -1)
                    avatar = (int)tpid;
                if (inst != null && inst.CoreModel != null)
                {
                    BaseModelTemplate model = SystemManager.database.GetModle(avatar);
                    if (model == null)
                    {
                        return;
                    }
                    RemoveEquipPart(model.bindPoint,avatar);
                }
            }
            if (eqppos == 3)
            {
                int avatar = LoadConfigManager.svrItemConfig.getEqpAvatarByTpid(tpid);
                if (fashioPos != -1)
                    avatar = (int)tpid;
                if (inst != null && inst.CoreModel != null)
                {
                    RemoveBodyCloth(avatar);
                }
            }
        }

        /// <summary>
        /// Clears the bind point cache and drops the controller, gene and wing Animator references.
        /// </summary>
        public void Destroy()
        {
            equipsModelCache.Clear();
            inst = null;
            characterGene = null;
            wingAnimator = null;
        }

        public void ChangeBodyCloth(int clothid,bool isfashion)
        {
            if (currentClothId == clothid)
            {
                return;
            }
            // The check uses the cloth currently worn, so a non-fashion change away from a listed
            // position-3 cloth is refused.
            if (!CanReplaceEquip((uint)currentClothId,3,isfashion))
            {
                return;
            }

            // The id is recorded and the body is changed before the model lookup. A missing model
            // record therefore still leaves the new cloth applied, but skips the related-equip
            // handling.
            currentClothId = clothid;
            characterGene.ChangeBodyCloth(clothid, false);
            PlayerAndEquipModel cloth = SystemManager.database.GetPlayerModel(clothid);
            if (cloth == null)
            {
                return;
            }
            // A cloth with a related equip attaches it with isWpn false, which skips the
            // position-6 replace check. A cloth without one removes any wing at the spine bind
            // point.
            if (cloth.relatedEquip != 0)
            {
                PlayerAndEquipModel equip = SystemManager.database.GetPlayerModel(cloth.relatedEquip);
                if (equip == null)
                {
                    return;
                }
                ChangeEquipPart(equip.bindPoint, cloth.relatedEquip, false, false);
            }
            else if (currentWingId != 0)
            {
                RemoveEquipPart("Bip001 Spine1", currentWingId);
            }
        }

        public void RemoveBodyCloth(int clothid)
        {
            // Ignores any id other than the current cloth, so removing an older cloth after a
            // newer one was applied does nothing.
            if (currentClothId != clothid)
            {
                return;
            }
            currentClothId = 0;
            characterGene.RemoveBodyCloth(clothid);
            PlayerAndEquipModel cloth = SystemManager.database.GetPlayerModel(clothid);
            if (cloth == null)
            {
                return;
            }
            // The cloth's related equip is detached along with it, mirroring ChangeBodyCloth.
            if (cloth.relatedEquip != 0)
            {
                PlayerAndEquipModel equip = SystemManager.database.GetPlayerModel(cloth.relatedEquip);
                if (equip == null)
                {
                    return;
                }
                RemoveEquipPart(equip.bindPoint, cloth.relatedEquip);
            }
        }

        public void ChangeHeadColor(int job,int headColorKind)
        {
            // Config colour components run from 0 to 255 and are divided by 255f. For example, r
            // 255, g 128, b 0 and alpha 255 give Color(1, 0.502, 0, 1).
            HeadColorConifg headColor = SystemManager.database.GetHeadColor(job, headColorKind);
            if (headColor == null)
            {
                return;
            }
            if (inst != null && inst.cacheModelInfo != null)
            {
                for (int i = 0; i < inst.cacheModelInfo.skinnedMeshRenders.Length; i++)
                {
                    try
                    {
                        // The shared material is edited, so every renderer using that material
                        // takes the colour. The try/catch keeps one failing renderer from stopping
                        // the rest of the loop.
                        Material m = inst.cacheModelInfo.skinnedMeshRenders[i].sharedMaterial;
                        if (m != null)
                        {
                            m.SetColor("_PartColor", new Color(headColor.Color_r / 255f, headColor.Color_g / 255f, headColor.Color_b / 255f, headColor.Color_alpha / 255f));
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("change headclor error" + e);
                    }
                }
            }
        }

        public void RemoveEquipPart(string bindpoint,int modelid)
        {
            int currentid ;
            // Detaches only when the cache holds exactly this model id at the bind point. The
            // entry is then set to 0, not removed.
            if (!equipsModelCache.TryGetValue(bindpoint, out currentid))
            {
                return;
            }
            if (currentid != modelid)
            {
                return;
            }
            equipsModelCache[bindpoint] = 0;
            if (characterGene == null || characterGene.partBindTransform == null)
            {
                return;
            }
            // The spine bind point also clears currentWingId and passes the wing's bundle name to
            // DestroyPartObject. Other bind points pass null.
            if (bindpoint != "Bip001 Spine1")
            {
                characterGene.DestroyPartObject(bindpoint, null);
            }
            else
            {
                currentWingId = 0;
                PlayerAndEquipModel wingModel = SystemManager.database.GetPlayerModel(modelid);
                if (wingModel != null)
                {
                    characterGene.DestroyPartObject(bindpoint, wingModel.bundlelName);
                }
            }
        }

        /// <summary>
        /// A missing key leaves current at 0, so the first attach at a bind point is checked
        /// against id 0. Model id 0 acts as a clear: the cache entry becomes 0, any wing is
        /// destroyed and nothing loads.
        /// </summary>
        public void ChangeEquipPart(string bindpoint,int modelid,bool isfashion = false,bool isWpn = true)
        {
            int current;
            if(equipsModelCache.TryGetValue(bindpoint, out current) && current == modelid && modelid!=0)
            {
                return;
            }
            // isWpn false skips the position-6 replace check, as ChangeBodyCloth does for related
            // equips.
            if(isWpn)
            {
                if (!CanReplaceEquip((uint)current, 6, isfashion))
                {
                    return;
                }
            }
            equipsModelCache[bindpoint] = modelid;
            if (bindpoint == "Bip001 Spine1")
            {
                // The old wing is destroyed before the new one is requested, and its Animator
                // reference is dropped so SetMoveSpeed stops driving it.
                if (currentWingId != 0)
                {
                    PlayerAndEquipModel currentmodel = SystemManager.database.GetPlayerModel(currentWingId);
                    if (currentmodel != null)
                    {
                        characterGene.DestroyPartObject(bindpoint, currentmodel.bundlelName);
                        wingAnimator = null;
                    }
                }
            }
            if (modelid == 0)
            {
                return;
            }
            // Loads are asynchronous. The spine bind point records currentWingId, which
            // WingModelLoadReady compares to reject a superseded load.
            if (bindpoint == "Bip001 Spine1")
            {
                characterGene.ChangePart(modelid, false, WingModelLoadReady, false);
                currentWingId = modelid;
            }
            else if (bindpoint == "addon_lefthand")
            {
                // Left-hand models go to WeaponModelLoadReady, which rebuilds the weapon effects
                // on the new model.
                characterGene.ChangePart(modelid, false, (id, obj,name) => { WeaponModelLoadReady(obj); }, true);
            }
            else
            {
                characterGene.ChangePart(modelid, false, OtherEquipModelLoadReady,true);
            }
        }
        
        /// <summary>
        /// wp model add to entity script finish
        /// </summary>
        /// <param name="weaponModel">wp model</param>
        void WeaponModelLoadReady(GameObject weaponModel)
        {
            if(weaponModel == null)
            {
                return;
            }
            // Passing true forces both effects to rebuild even when the level and kind are
            // unchanged, because the old effects were parented to the previous weapon.
            RefreshWpnEff(true,weaponModel.transform);
        }

        void OtherEquipModelLoadReady(int modelid, GameObject obj,string bindPoint)
        {
            if(obj == null || obj.transform == null)
            {
                return;
            }
            if(inst == null)
            {
                return;
            }
        }

        void WingModelLoadReady(int modelid, GameObject obj,string bindPoint)
        {
            if(obj == null || obj.transform == null)
            {
                return;
            }
            if(inst == null)
            {
                return;
            }
            // If another wing was attached, or the slot was cleared, while this one loaded,
            // currentWingId differs and the stale object is destroyed.
            if (currentWingId != modelid)
            {
                GameObject.Destroy(obj);
                return;
            }
            Transform wings = obj.transform;
            if (wings != null)
            {
                wings.gameObject.SetActive(true);
                // The Animator found here is the one SetMoveSpeed drives.
                wingAnimator = wings.GetComponentInChildren<Animator>();
                if (inst == null || inst.components == null || inst.cacheModelInfo == null || inst.cacheModelInfo.equipBindTransform == null)
                {
                    GameObject.Destroy(obj);
                    return;
                }
            }
            else
            {
                Debug.LogWarning("normal model child is not find. " + modelid + obj.name);
            }
        }

        public void SetMoveSpeed(float speed)
        {
            // Drives the wing Animator only while it exists and is active and enabled.
            if ((wingAnimator != null) && (wingAnimator.isActiveAndEnabled))
            {
                wingAnimator.SetFloat("Speed", speed);
            }
        }

        /// <summary>
        /// Hides through the gene object. Without one, it falls back to disabling the first skinned
        /// renderer; Show mirrors this.
        /// </summary>
        public void Hide()
        {
            if (characterGene != null)
            {
                characterGene.Show(false);
            }
            else
            {
                inst.cacheModelInfo.skinnedMeshRenders[0].enabled = false;
            }
        }

        public void Show()
        {
            if (characterGene != null)
            {
                characterGene.Show(true);
            }
            else
            {
                inst.cacheModelInfo.skinnedMeshRenders[0].enabled = true;
            }
        }
        public void HideEquips()
        {
            // Acts only on the three addon bind points and leaves other bind points as they are
            // here.
            characterGene.ShowPart("addon_arm", false);
            characterGene.ShowPart("addon_lefthand", false);
            characterGene.ShowPart("addon_righthand", false);         
        }

        public void HideOrShowEquip(string bindpoint,bool isShow)
        {
            // Unlike HideEquips, this goes through ShowPartChild for a single bind point.
            characterGene.ShowPartChild(bindpoint, isShow);
        }

        public void ShowEquips()
        {
            characterGene.ShowPart("addon_arm", true);
            characterGene.ShowPart("addon_lefthand", true);
            characterGene.ShowPart("addon_righthand", true);
        }

        /// <summary>
        /// 刷新武器的附加特效
        /// </summary>
        public void RefreshWpnEff(bool isChangeWeapon,Transform weapon)
        { 
            // carr, strongLevel and FushuKind stay 0 when the controller or its attribute chain is
            // missing. Both effect methods still run with those zeros.
            int carr = 0;
            int strongLevel = 0;
            int FushuKind = 0;

            if (inst != null && inst.components != null && inst.components.attr != null && inst.components.attr.mBaseAttrib != null)
            {
                if (inst.ObType == ObjectType.MajorCharacter)
                {
                    carr = PlayerManager.characterInfo.carr;
                    if (PlayerManager.bagPacks != null && PlayerManager.bagPacks.EquipmentPackIndexs != null)
                    {
                        // For the local player, the weapon is the pack item whose tpid equals
                        // weapon_right_. The first match supplies flvl and the addition attribute
                        // id.
                        Dictionary<uint, EquipmentItem>.Enumerator ee = PlayerManager.bagPacks.EquipmentPackIndexs.GetEnumerator();
                        while (ee.MoveNext())
                        {
                            if ((int)ee.Current.Value.info.tpid == PlayerManager.characterInfo.weapon_right_)
                            {
                                strongLevel = (int)ee.Current.Value.info.flvl;
                                if(ee.Current.Value.info.addition_att != null)
                                {
                                    FushuKind = (int)ee.Current.Value.info.addition_att.att_id;
                                }
               
                                break;
                            }
                        }
                        // Disposed explicitly because the loop drives MoveNext by hand.
                        ee.Dispose();
                    }
                }
                else if (inst.ObType == ObjectType.RemoteCharacter)
                {
                    if (inst.components.attr.RemotePlayerInfo == null)
                    {
                        return;
                    }
                    carr = (int)inst.components.attr.RemotePlayerInfo.carr;
                    List<EquipInfo> eqpList = inst.components.attr.RemotePlayerInfo.eqp;
                    for (int i = 0; i < eqpList.Count; i++)
                    {
                        // For remote players, the first equipment entry at position 6 supplies the
                        // values.
                        int eqppos = LoadConfigManager.svrItemConfig.getEqpPosByTpid(eqpList[i].tpid);
                        if (eqppos == 6)
                        {
                            strongLevel = (int)eqpList[i].flvl;
                            if(eqpList[i].addition_att != null)
                            {
                                FushuKind = (int)eqpList[i].addition_att.att_id;
                            }
                            break;
                        }
                    }
                }
                 else if(inst.ObType == ObjectType.Monster || inst.ObType == ObjectType.Boss)
                {
                    if(inst.components.attr.monsterTemplate == null)
                    {
                        return;
                    }
                    // Monsters take all three values straight from their template.
                    Monster monsterinfo = inst.components.attr.monsterTemplate;
                    carr = monsterinfo.monCarr;
                    FushuKind = monsterinfo.fushukind;
                    strongLevel = monsterinfo.wpnstronglevel;
                }
            }

            AddStrongWpnEffect(carr,strongLevel,isChangeWeapon,weapon);
            AddFushuWpnEff(carr, FushuKind, isChangeWeapon, weapon);
        }

        public void AddStrongWpnEffect(int carr,int level,bool ischangeweapon,Transform weapon = null)
        {
            // Skips only when the weapon is not changing, an effect exists and the level matches.
            // Otherwise the old effect is destroyed first, so a level with no configured effect
            // name leaves no effect.
            if(!ischangeweapon && strongwpneffect != null && currentStrongLevel == level)
            {
                return;
            }
            if(strongwpneffect != null)
            {
                GameObject.Destroy(strongwpneffect);
            }
            currentStrongLevel = level;
            string effectname = LoadConfigManager.clientGeneralConfig.GetStrongWpnEff(carr,level);
            if(string.IsNullOrEmpty(effectname))
            {
                return;
            }
            // Without a weapon argument, the first child of the left-hand bind parent is used.
            if (weapon == null &&inst != null && inst.components !=null && inst.components.equipModelMgr !=null && inst.cacheModelInfo.equipBindTransform !=null)
            {
                Transform lhand = inst.cacheModelInfo.equipBindTransform.GetBindParent("addon_lefthand");
                if (lhand.childCount > 0)
                {
                    weapon = lhand.GetChild(0);
                }
            }
            if (weapon == null)
            {
                Debug.LogError("weapon  ==  null");
                return;
            }
            // The name is stored before the coroutine starts, so addwpneff can tell whether it is
            // still the latest request. For example, after requests for A and then B, B is stored,
            // and A's object is destroyed when it arrives.
            strongeffectname = effectname;
            GameManager.assetBundleNew.StartCoroutine(addwpneff(weapon, effectname,1));
        }

        public void AddFushuWpnEff(int carr,int Kind,bool ischangeweapon,Transform weapon = null)
        {
            // Unlike the strengthening path, this test ignores whether an effect exists. With the
            // default currentFushuKind of 0, a call for kind 0 without a weapon change returns at
            // once.
            if (!ischangeweapon && currentFushuKind == Kind)
            {
                return;
            }
            if (fushuspneffect != null)
            {
                GameObject.Destroy(fushuspneffect);
            }
            currentFushuKind = Kind;
            string effectname = LoadConfigManager.clientGeneralConfig.GetfushuWpnEff(carr, Kind);
            if (string.IsNullOrEmpty(effectname))
            {
                return;
            }
            if (weapon == null && inst != null && inst.components != null && inst.components.equipModelMgr != null && inst.cacheModelInfo.equipBindTransform != null)
            {
                Transform lhand = inst.cacheModelInfo.equipBindTransform.GetBindParent("addon_lefthand");
                if (lhand.childCount > 0)
                {
                    weapon = lhand.GetChild(0);
                }
            }
            if (weapon == null)
            {
                Debug.LogError("weapon  ==  null");
                return;
            }
            fushueffectname = effectname;
            // Type 2 tells addwpneff to store the result in fushuspneffect.
            GameManager.assetBundleNew.StartCoroutine(addwpneff(weapon, effectname,2));
        }

        IEnumerator addwpneff(Transform parent,string effname,int type)
        {
            if (parent == null || string.IsNullOrEmpty(effname))
            {
                yield break;
            }

            GameObject particleobj;
            // Takes the effect from the object cache when possible. Otherwise it starts a particle
            // asset bundle load and yields once per frame until the load is done.
            particleobj = GameManager.objectCacheMgr.SpawnByName(CacheType.ResName_Particle, effname, true);

            if (particleobj == null)
            {
                ABLoadInfo ab = GameManager.assetBundleNew.CreatParticleAB(effname, false, true, true);
                while (!ab.IsDone)
                {
                    yield return null;
                }

                if (ab.objInst == null)
                {
                    yield break;
                }
                particleobj = ab.objInst as GameObject;
            }

            if (particleobj == null)
            {
                yield break;
            }

            // The parent is checked again because the weapon can be destroyed during the wait.
            // Unity's null comparison is true for destroyed objects.
            if(parent == null)
            {
                GameObject.Destroy(particleobj);
                yield break;
            }

            // An effect whose name is no longer the stored latest name for its type is destroyed,
            // so only the newest request of each type survives.
            if(type == 1)
            {
                if (effname.Equals(strongeffectname))
                {
                    strongwpneffect = particleobj;
                }
                else
                {
                    GameObject.Destroy(particleobj);
                    yield break;
                }
            }else if(type == 2)
            {
                if (effname.Equals(fushueffectname))
                {
                    fushuspneffect = particleobj;
                }
                else
                {
                    GameObject.Destroy(particleobj);
                    yield break;
                }
            }

            // SetParent keeps the world rotation. The world Euler angles read afterwards are
            // reapplied as local angles, and the position and scale are reset to the parent's
            // origin and unit scale.
            particleobj.transform.SetParent(parent);
            Vector3 angle = particleobj.transform.eulerAngles;
            particleobj.transform.localEulerAngles = angle;
            particleobj.transform.localPosition = Vector3.zero;
            particleobj.transform.localScale = Vector3.one;
            // The system setting decides the final state: the effect is active when weapon effects
            // are allowed and inactive otherwise.
            bool canshowWpnEff = Singleton<SystemSettingData>.Instance.ShowWpnSpcEff;
            if (!particleobj.activeSelf)
            {
                if (canshowWpnEff)
                {
                    particleobj.SetActive(true);
                }
            }

            if (!canshowWpnEff)
            {
                particleobj.SetActive(false);
            }
        }

        /// <summary>
        /// Sets both stored effects to the given visibility, skipping any that is null.
        /// </summary>
        public void ShowWpnSpcEff(bool isShow)
        {
            if (strongwpneffect != null)
            {
                strongwpneffect.SetActive(isShow);
            }
            if (fushuspneffect != null)
            {
                fushuspneffect.SetActive(isShow);
            }

        }
        }

}
