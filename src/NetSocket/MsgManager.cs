/*
 * Routes decoded network messages to handlers. Decode maps a frame id to a message class found by
 * reflection and reads the body. Post queues the message under a lock. Dispatch, run each Update
 * on the single persistent MsgManager object, drains that queue and calls every handler registered
 * for the message's exact type. Listeners sit in a static type-to-delegate map shared by
 * AddListener, RemoveListener and Dispatch. Because the queue is static, messages posted before
 * Init wait until the first Update after it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NetSocket.Request;
using UnityEngine;

namespace NetSocket
{
    // 消息分发：读线程解出的消息排队，在游戏帧（Update）里交给登记了该消息类型的处理函数。
    // 其他代码用 MsgManager.AddListener<T>(handler) 登记；首个提交里各类的接收方法在 MsgReceivers 中统一登记。
    public class MsgManager : MonoBehaviour
    {
        /// <summary>
        /// Set by Init and cleared in OnDestroy only while it still refers to the object being
        /// destroyed.
        /// </summary>
        public static MsgManager instance;

        /// <summary>
        /// Null until the first Decode call builds it.
        /// </summary>
        private static Dictionary<uint, Type> msg_types;
        private static Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();
        private static Queue<Protocol_base> received = new Queue<Protocol_base>();

        // 首次连接时建立，跨场景保留
        public static void Init()
        {
            // While an instance exists, further calls do nothing, so the built-in receivers are
            // not registered again.
            if (instance != null)
                return;
            GameObject go = new GameObject("MsgManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MsgManager>();
            add_game_receivers();
        }

        private void Update()
        {
            Dispatch();
        }

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public static void AddListener<T>(Action<T> handler) where T : Protocol_base
        {
            lock (listeners)
            {
                Delegate d;
                listeners.TryGetValue(typeof(T), out d);
                // With no existing entry Combine returns the handler alone. Adding the same
                // handler twice makes it run twice per message.
                listeners[typeof(T)] = Delegate.Combine(d, handler);
            }
        }

        public static void RemoveListener<T>(Action<T> handler) where T : Protocol_base
        {
            lock (listeners)
            {
                Delegate d;
                if (listeners.TryGetValue(typeof(T), out d))
                {
                    d = Delegate.Remove(d, handler);
                    // Removing the last handler deletes the key, so Dispatch finds no entry and
                    // drops such messages.
                    if (d == null)
                        listeners.Remove(typeof(T));
                    else
                        listeners[typeof(T)] = d;
                }
            }
        }

        // 按编号找到消息类并读出帧体；未知编号或读不出的帧记日志后跳过（返回 null）
        public static Protocol_base Decode(PkgReader.Frame frame)
        {
            Type tp;
            // The null check and the build share the queue's lock, so simultaneous first decodes
            // build the map only once.
            lock (received)
            {
                if (msg_types == null)
                    msg_types = find_msg_types();
            }
            if (!msg_types.TryGetValue(frame.id, out tp))
            {
                Debug.LogWarning("MsgManager: unknown message id " + frame.id + " (" + frame.body.Length + " bytes) skipped");
                return null;
            }
            // Activator.CreateInstance needs a public parameterless constructor on every message
            // class.
            Protocol_base msg = (Protocol_base)Activator.CreateInstance(tp);
            // A body that throws while being read, for example by running past its end, is logged
            // and gives null instead of a half-filled message.
            try
            {
                msg.readbyte(new BitsArray(frame.body));
            }
            catch (Exception e)
            {
                Debug.LogError("MsgManager: " + tp.Name + " unreadable, skipped: " + e.Message);
                return null;
            }
            return msg;
        }

        public static void Post(Protocol_base msg)
        {
            lock (received)
            {
                received.Enqueue(msg);
            }
        }

        public static void Clear()
        {
            lock (received)
            {
                received.Clear();
            }
        }

        // 在游戏帧里把排队的消息交给处理函数
        public static void Dispatch()
        {
            while (true)
            {
                Protocol_base msg;
                lock (received)
                {
                    // Each message is taken out under the lock but handled outside it. This lets
                    // handlers Post further messages, and the loop handles those in the same call.
                    if (received.Count == 0)
                        return;
                    msg = received.Dequeue();
                }
                Delegate d;
                lock (listeners)
                {
                    // The lookup uses the exact runtime type, so a handler registered for a base
                    // class does not receive subclass messages.
                    listeners.TryGetValue(msg.GetType(), out d);
                }
                if (d == null)
                    continue;
                foreach (Delegate h in d.GetInvocationList())
                {
                    try
                    {
                        // DynamicInvoke wraps a handler's exception in TargetInvocationException.
                        // Only InnerException is logged, and the remaining handlers still run.
                        h.DynamicInvoke(msg);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError("MsgManager: handler of " + msg.GetType().Name + " failed: " + e.InnerException);
                    }
                }
            }
        }

        public void Requie_WorldCount()
        {
            NetworkManager.ClientHandle.Send(new c2s_ask_worldcount());
        }

        // 服务器版本即其 rpc 描述，由 c2s_ask_rpc_desc 询问
        public void Requie_ServerVer()
        {
            NetworkManager.ClientHandle.Send(new c2s_ask_rpc_desc());
        }

        // 首个提交里各类的接收方法：按游戏取得这些实例的方式找到它们（不存在时跳过）。
        // 数据对象（GameDataManager.xxxData）的接收方法由它们自己登记。
        private static void add_game_receivers()
        {
            // The connection sees the login reply before the login panel, which is skipped when
            // absent.
            AddListener<s2c_ret_login>(msg =>
            {
                NetworkManager.ClientHandle.OnLoginRes(msg);
                if (LoginPanel.Instance != null)
                    LoginPanel.Instance.OnLoginResOk(msg);
            });
            AddListener<s2c_ret_map_change>(msg =>
            {
                if (SystemManager.instance != null)
                    SystemManager.instance.DoEnterGame(msg);
            });
            AddListener<s2c_begin_change_map_res>(msg =>
            {
                if (GameManager.Instance != null)
                    GameManager.Instance.onBeginChangeMap();
            });
            AddListener<s2c_add_npcs>(msg =>
            {
                if (MapManager.Instance != null)
                    MapManager.Instance.AddMapsTempObj(msg);
            });
            AddListener<s2c_line_change>(msg =>
            {
                if (MapManager.Instance != null)
                    MapManager.Instance.currentGpid = msg.gpid;
            });
            AddListener<s2c_trig_eff>(msg =>
            {
                if (PlayerManager.Instance != null)
                    PlayerManager.Instance.SetPlayerCrossCollision((int)msg.tp, (int)msg.iid, msg.cross);
            });

            AddListener<s2c_monster_enter_zone>(msg =>
            {
                if (MonsterManager.Instance != null)
                    MonsterManager.Instance.AddMonster(msg);
            });
            AddListener<s2c_monster_spawn>(msg =>
            {
                if (MonsterManager.Instance != null)
                    MonsterManager.Instance.WhenMonsterRelive(msg);
            });
            AddListener<s2c_move>(msg =>
            {
                if (MonsterManager.Instance != null)
                    MonsterManager.Instance.HandleMonsterMove(msg);
            });
            AddListener<s2c_stop>(msg =>
            {
                if (MonsterManager.Instance != null)
                    MonsterManager.Instance.HandleMonsterStopMove(msg);
            });
            AddListener<s2c_attchange>(msg =>
            {
                if (MonsterManager.Instance != null)
                    MonsterManager.Instance.UpdateHpValues(msg);
            });
            AddListener<s2c_single_skill_res>(msg =>
            {
                if (MonsterManager.Instance != null)
                    MonsterManager.Instance.HandleSkillUnderAttck(msg);
            });

            AddListener<s2c_player_detail_info>(msg =>
            {
                // This assumes PlayerManager.characterInfo is already set when the message
                // arrives, since it is used without a check.
                Cross.RoleInfo info = PlayerManager.characterInfo;
                info.level = msg.level;
                info.hp = msg.hp;
                info.max_hp = msg.max_hp;
                info.exp = msg.exp;
                info.max_exp_ = msg.max_exp;
                info.prepo = msg.prepo;
                if (GUIManager.Instance != null)
                    GUIManager.MainGUIPanel.UpdateRoleValue();
            });
            AddListener<s2c_mod_exp>(msg =>
            {
                PlayerManager.characterInfo.exp = msg.exp;
                if (GUIManager.Instance != null)
                    GUIManager.MainGUIPanel.UpdateRoleValue();
            });
            AddListener<s2c_lvl_up>(msg =>
            {
                Cross.RoleInfo info = PlayerManager.characterInfo;
                info.level = msg.level;
                info.exp = msg.exp;
                info.max_exp_ = msg.max_exp;
                info.hp = msg.hp;
                info.max_hp = msg.max_hp;
                if (GUIManager.Instance != null)
                    GUIManager.MainGUIPanel.UpdateRoleValue();
                // A level-up refreshes the same stats as the detail message and also plays the
                // level-up effect.
                if (PlayerManager.Instance != null)
                    PlayerManager.Instance.PlayMajorLevelUpEff();
            });
            AddListener<s2c_player_enter_zone>(msg =>
            {
                if (RemotePlayerManager.Instance != null)
                    foreach (RemotePlayerInfo p in msg.plys)
                        RemotePlayerManager.Instance.AddRemotePlayer(p);
            });
            AddListener<s2c_sprite_leave_zone>(msg =>
            {
                if (PlayerManager.Instance != null)
                    PlayerManager.Instance.SpriteLeave(msg);
            });
            AddListener<s2c_add_state>(msg =>
            {
                if (PlayerManager.Instance != null)
                    PlayerManager.Instance.AddCharStates(msg);
            });
            AddListener<s2c_rmv_state>(msg =>
            {
                if (PlayerManager.Instance != null)
                    PlayerManager.Instance.RemoveCharStates(msg);
            });
            AddListener<s2c_skillup_res>(msg =>
            {
                if (PlayerManager.Instance != null)
                    PlayerManager.Instance.OnSkilLvlUp(msg);
            });

            AddListener<s2c_marry_res>(msg =>
            {
                // 有人求婚(cid: 求婚的人)
                if (msg.cid == 0)
                    return;
                // A cid of 0 carries no proposer and opens nothing. Passing true to
                // GetComponentInChildren also finds an inactive AskMarry, so the dialog is found
                // even while the panel is hidden.
                AskMarry ask = GUIManager.MarryPanel.GetComponentInChildren<AskMarry>(true);
                if (ask != null)
                    ask.Open(msg);
            });
            AddListener<s2c_lvl_pvpinfo_board_res>(msg =>
            {
                // The rank update applies only while the fight guide is visible.
                if (GUIManager.CopyGuidePanel.Fight.activeInHierarchy)
                    GUIManager.CopyGuidePanel._fightGuide.UpdateWarPtRank(msg);
            });
            AddListener<s2c_ply_msg>(on_ply_msg);
        }

        private static void on_ply_msg(s2c_ply_msg msg)
        {
            // Each type is checked in turn, and a handled type returns at once.
            if (msg.tp == (uint)e_ply_msg_tp.e_ply_info)
            {
                GUIManager.CopyEndPanel.SetInviteAdd(msg);
                return;
            }
            // 爬塔扫荡的结果
            if (msg.tp == (uint)e_ply_msg_tp.e_ply_tower_sweep)
            {
                GUIManager.pad_CopyMap.OnTowerSweepRes(msg);
                return;
            }
            // 战场里的人数
            if (msg.tp == (uint)e_ply_msg_tp.e_ply_lvl_plynum)
            {
                if (GUIManager.CopyGuidePanel.Battle.activeInHierarchy)
                    GUIManager.CopyGuidePanel._battleGuide.UpdateLvlPlyNum((uint)msg.num);
                return;
            }
            // Every type not handled above except richman is ignored.
            if (msg.tp != (uint)e_ply_msg_tp.e_ply_richman)
                return;
            PlayCrapsPanel craps = GUIManager.PadPlayCraps;
            // Full richman data is applied even while the panel is closed, as long as it is
            // present.
            if (msg.subtp == (uint)e_richman_tp.data)
            {
                if (msg.richman != null)
                    craps.S2CRichmanDataBack(msg.richman);
                return;
            }
            // 其余都改动面板已有的数据，面板没打开时不处理
            if (!craps.gameObject.activeSelf)
                return;
            // next_gate and reset reuse the move-finished handler with its extra flags set, and
            // subtypes not listed are ignored.
            switch ((e_richman_tp)msg.subtp)
            {
                case e_richman_tp.row:
                    craps.S2CRowBack(msg);
                    break;
                case e_richman_tp.throw_tm:
                    craps.S2Cthrow_tm(msg);
                    break;
                case e_richman_tp.bndyb_cnt:
                    craps.S2Cbndyb_cnt(msg);
                    break;
                case e_richman_tp.leftcnt:
                    craps.S2Cleftcnt(msg);
                    break;
                case e_richman_tp.log:
                    craps.S2CRichmanlog(msg.richman);
                    break;
                case e_richman_tp.move_fin:
                    craps.S2CMoveFinBack(msg);
                    break;
                case e_richman_tp.next_gate:
                    craps.S2CMoveFinBack(msg, true);
                    break;
                case e_richman_tp.reset:
                    craps.S2CMoveFinBack(msg, false, true);
                    break;
            }
        }

        private static Dictionary<uint, Type> find_msg_types()
        {
            Dictionary<uint, Type> types = new Dictionary<uint, Type>();
            // Only MsgManager's own assembly is scanned, so message classes must be declared there
            // to be decodable.
            foreach (Type t in typeof(MsgManager).Assembly.GetTypes())
            {
                MessagePortalAttribute a = t.GetCustomAttribute<MessagePortalAttribute>();
                // A type needs both the attribute and Protocol_base as a base. When an id repeats,
                // the clash is logged and the type found first keeps the id.
                if (a == null || !typeof(Protocol_base).IsAssignableFrom(t))
                    continue;
                if (types.ContainsKey(a.msg_id))
                    Debug.LogError("MsgManager: id " + a.msg_id + " used by " + types[a.msg_id].Name + " and " + t.Name);
                else
                    types[a.msg_id] = t;
            }
            return types;
        }
    }
}
