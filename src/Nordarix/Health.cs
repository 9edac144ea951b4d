/*
 * Tracks hit points for one BaseController and applies server hp-change messages. OnHpChange
 * clamps the new value into minHp..maxHp, forces minHp on death, marks a damaged boss as the shown
 * boss bar, refreshes the UI, and then runs death handling once. The boss-bar state lives in two
 * static fields shared by every Health instance, so only one boss bar is tracked at a time.
 */
using UnityEngine;

namespace Nordarix
{
    //角色血量：受伤、回血、死亡与boss血条
    public class Health
    {
        //当前显示血条的boss
        public static uint CurrentBossBloodGuid = 0;
        public static bool IsBossBloodShow = false;

        private BaseController inst;
        public int minHp;
        public int maxHp;
        public int currenthp;

        public Health(BaseController es)
        {
            inst = es;
        }

        public bool isFullBlood()
        {
            return currenthp >= maxHp;
        }

        public void OnHpChange(msg_hpchange hpchange)
        {
            if (hpchange == null)
            {
                return;
            }
            // The clamp runs before the death check, so a die flag wins over any heal in the same
            // message. For example, with min 0, max 100 and hp 30, an hpadd of -50 gives 0.
            currenthp = Mathf.Clamp(currenthp + hpchange.hpadd, minHp, maxHp);
            if (hpchange.die)
            {
                currenthp = minHp;
            }

            // Only damage (a negative hpadd) switches the shown boss bar to this boss; healing
            // leaves the bar as it is.
            if (inst.ObType == ObjectType.Boss && hpchange.hpadd < 0)
            {
                UpdateBossBlood(inst.GUID, false);
            }
            UpdateUI();

            // The ObState check stops OnDeath from running again on an object already in the Death
            // state. The killer passed to OnDeath is null when PlayerManager.Instance is absent.
            if (hpchange.die && inst.ObState != ObjectState.Death)
            {
                BaseController from = null;
                if (PlayerManager.Instance != null)
                {
                    from = PlayerManager.Instance.get_Character_by_iid(hpchange.frm_iid);
                }
                inst.OnDeath(1, 1f, from);

                MonsterController mon = inst as MonsterController;
                if (mon != null && PlayController.Instance != null && PlayController.Instance.components != null
                    && PlayController.Instance.components.aiMgr != null)
                {
                    // Reports the kill to the AI manager by the monster's mid, and only for
                    // MonsterController instances.
                    PlayController.Instance.components.aiMgr.onKillMon(mon.mid);
                }
            }
        }

        public void UpdateUI()
        {
            // Only the player's own character writes hp into characterInfo and refreshes the main
            // panel.
            if (inst.ObType == ObjectType.MajorCharacter)
            {
                PlayerManager.characterInfo.hp = currenthp;
                if (GUIManager.MainGUIPanel != null)
                {
                    GUIManager.MainGUIPanel.UpdateRoleValue();
                }
            }
            if (HeadTextEffectManager.Instance != null)
            {
                // The head hp bar is shown only while hp is below max and the object is valid.
                HeadTextEffectManager.Instance.SetHpShowState(inst.GUID, !isFullBlood() && inst.IsValid());
            }
        }

        //显示或移除boss血条
        public static void UpdateBossBlood(uint guid, bool isRemove)
        {
            // Removal clears the bar only if guid is the boss currently shown, so removing any
            // other boss does nothing.
            if (isRemove)
            {
                if (CurrentBossBloodGuid == guid)
                {
                    CurrentBossBloodGuid = 0;
                    IsBossBloodShow = false;
                }
                return;
            }
            CurrentBossBloodGuid = guid;
            IsBossBloodShow = true;
        }
    }
}
