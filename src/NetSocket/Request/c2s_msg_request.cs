/*
 * Builds the byte packets the client sends to the server, one class per request type, each tagged
 * with its message number. Callers set the public fields and call writebyte, which first calls
 * base.writebyte and then appends a header and body to the inherited stream ms, returning
 * ms.OutByte(). The 2000x/20050 requests use a type package: Package.ins.pack_type_package gets
 * the message number minus 20000 plus a dictionary or a value, and make_type_pkg_header gets the
 * body length plus 4. The 6000x requests pack fixed-width bit fields into a BitsArray, put a
 * one-byte command id (message number minus 60000) in front, and use make_rpc_pkg_header with the
 * length plus 2. The readbyte overrides return the same instance without reading any fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using LitJson;
using Mogo.Util;

namespace NetSocket.Request
{
    /// <summary>
    /// 描 述：<c2s_ask_rpc_desc>
    /// </summary>
    [MessagePortalAttribute(20001)]
    public class c2s_ask_rpc_desc : Protocol_base
    {
        public const UInt16 t_msg_type = 20001;
        public c2s_ask_rpc_desc()
            : base()
        {
            msg_type_ = 20001;
        }
        /// <summary>
        /// Sends no fields. The body is just the uint zero packed under command id 1, matching
        /// message 20001.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();
            byte[] _tmp = Package.ins.pack_type_package(1, 0u);
            // The length given to the header is the packed body plus 4, so a 10-byte body is
            // announced as 14.
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_ask_login>
    /// </summary>
    [MessagePortalAttribute(20002)]
    public class c2s_ask_login : Protocol_base
    {
        public const UInt16 t_msg_type = 20002;
        public UInt32 uid;
        public string token;
        public int clnt;
        public string device;
        public string OS;
        public string MAC;
        public int recon;

        /// <summary>
        /// Reused between calls. writebyte fills it and clears it at the end, so the same instance
        /// can be written again without Add hitting keys that are already there.
        /// </summary>
        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_ask_login()
            : base()
        {
            msg_type_ = 20002;
            device = string.Empty;
            OS = string.Empty;
            MAC = string.Empty;
        }
        /// <summary>
        /// Packs the login fields under short keys (tkn, clnt, uid, dev, os, mac). device, OS and
        /// MAC start as empty strings, so they are sent as empty text unless the caller sets them.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();
            dict.Add("tkn", token);
            dict.Add("clnt", clnt);
            dict.Add("uid", uid);
            dict.Add("dev", device);
            dict.Add("os", OS);
            dict.Add("mac", MAC);
            // The recn key is present only when recon is exactly 1. Any other value, 0 included,
            // leaves it out of the packet.
            if(recon == 1)
            {
                dict.Add("recn", recon);
            }
            byte[] _tmp = Package.ins.pack_type_package(2, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            dict.Clear();
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_ask_worldcount>
    /// </summary>
    [MessagePortalAttribute(20006)]
    public class c2s_ask_worldcount : Protocol_base
    {
        public const UInt16 t_msg_type = 20006;
        public c2s_ask_worldcount()
            : base()
        {
            msg_type_ = 20006;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Like c2s_ask_rpc_desc this sends a bare zero, but as an int rather than a uint,
            // packed under command id 6.
            byte[] _tmp = Package.ins.pack_type_package(6, (0));
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_select_char>
    /// </summary>
    [MessagePortalAttribute(20003)]
    public class c2s_select_char : Protocol_base
    {
        public const UInt16 t_msg_type = 20003;
        public UInt32 cid;

        /// <summary>
        /// Filled by writebyte and never cleared. Since Dictionary.Add throws on a key that is
        /// already present, writebyte runs once per instance.
        /// </summary>
        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_select_char()
            : base()
        {
            msg_type_ = 20003;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The body carries only the character id under the key cid, packed as command 3.
            dict.Add("cid", cid);
            byte[] _tmp = Package.ins.pack_type_package(3, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_delete_char>
    /// </summary>
    [MessagePortalAttribute(20004)]
    public class c2s_delete_char : Protocol_base
    {
        public const UInt16 t_msg_type = 20004;
        public UInt32 cid;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_delete_char()
            : base()
        {
            msg_type_ = 20004;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // Same shape as c2s_select_char: one cid key, packed as command 4. dict is not cleared
            // afterwards.
            dict.Add("cid", cid);
            byte[] _tmp = Package.ins.pack_type_package(4, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_creat_char>
    /// </summary>
    [MessagePortalAttribute(20005)]
    public class c2s_creat_char : Protocol_base
    {
        public const UInt16 t_msg_type = 20005;
        public String name;
        public UInt32 carr;
        public UInt32 sex;
        public UInt32 camp;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_creat_char()
            : base()
        {
            msg_type_ = 20005;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // name, carr, sex and camp go into the dictionary under their own names, packed as
            // command 5.
            dict.Add("name", name);
            dict.Add("carr", carr);
            dict.Add("sex", sex);
            dict.Add("camp", camp);
            byte[] _tmp = Package.ins.pack_type_package(5, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_change_line>
    /// </summary>
    [MessagePortalAttribute(20007)]
    public class c2s_change_line : Protocol_base
    {
        public const UInt16 t_msg_type = 20007;
        public UInt32 idx;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_change_line()
            : base()
        {
            msg_type_ = 20007;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // The single idx field is sent under key idx as command 7.
            dict.Add("idx", idx);
            byte[] _tmp = Package.ins.pack_type_package(7, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_gm_command>
    /// </summary>
    [MessagePortalAttribute(20050)]
    public class c2s_gm_command : Protocol_base
    {
        /// <summary>
        /// The fields form a pool of parameters. Only those read by the branch matching cmd are
        /// sent, and the rest are ignored for that command.
        /// </summary>
        public const UInt16 t_msg_type = 20050;
        public String cmd;

        public UInt32 tpid;
        public UInt32 cnt;

        public UInt32 mpid;
        public UInt32 x;
        public UInt32 y;

        public UInt32 tcid;
        public String data;

        public UInt32 acp_mis_id;
        public UInt32 fin_mis_id;

        public UInt32 spd;

        public UInt32 sid;
        public UInt32 mid;
        public UInt32 aid;

        public String name;
        public UInt32 tm;

        public UInt32 nid;
        public UInt32 r;

        public UInt32 sdid;
        public UInt32 r_x;
        public UInt32 r_y;

        public UInt32 exp;

        public UInt32 ldol;
        public UInt32 lwol;
        public UInt32 ofla;

        public UInt32 vip;

        public UInt32 id;

        public UInt32 achiveid;

        public UInt32 cid;

        public UInt32 diff;

        public UInt32 lvl;

        public UInt32 slv;
        public UInt32 bid;
        public UInt32 blv;

        public UInt32 offtm;
        public UInt32 isrob;
        /// <summary>
        /// Public and assigned through the indexer, so the caller can pre-fill extra entries. A
        /// branch overwrites its own keys, but entries from earlier calls or other commands stay in
        /// the dictionary.
        /// </summary>
        public Dictionary<string, object> par = new Dictionary<string, object>();

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_gm_command()
            : base()
        {
            msg_type_ = 20050;
        }
        /// <summary>
        /// Picks the parameters for cmd by exact string match and places them under par. cmd must
        /// not be null, because Equals is called on it directly.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();
            // cmd is added before the command is checked, so an unknown command still leaves the
            // cmd key in dict when null is returned.
            dict.Add("cmd", cmd);
            if (cmd.Equals("get_item"))
            {
                par["tpid"] = tpid;
                par["cnt"] = cnt;
            }
            else if (cmd.Equals("go_to"))
            {
                par["mpid"] = mpid;
                par["x"] = x;
                par["y"] = y;
            }
            else if (cmd.Equals("send_sys_mail"))
            {
                par["tcid"] = tcid;

                // data must be JSON text. It is parsed with SimpleJSON and the object node, not
                // the string, is stored under data.
                SimpleJSON.JSONNode dj = SimpleJSON.JSONNode.Parse(data);
                par["data"] = dj.AsObject;
                
            }
            else if (cmd.Equals("acp_mis"))
            {
                // acp_mis and fin_mis both send the key id but read different fields, acp_mis_id
                // and fin_mis_id.
                par["id"] = acp_mis_id;
            }
            else if (cmd.Equals("fin_mis"))
            {
                par["id"] = fin_mis_id;
            }
            else if (cmd.Equals("speed"))
            {
                par["spd"] = spd;
            }
            else if (cmd.Equals("learn_skil"))
            {
                par["sid"] = sid;
                par["slv"] = slv;
                par["bid"] = bid;
                par["blv"] = blv;
            }
            else if (cmd.Equals("active_meri"))
            {
                par["mid"] = mid;
            }
            else if (cmd.Equals("active_acup"))
            {
                par["mid"] = mid;
                par["aid"] = aid;
            }
            else if (cmd.Equals("acup_up"))
            {
                par["mid"] = mid;
                par["aid"] = aid;
            }
            else if (cmd.Equals("kick"))
            {
                par["name"] = name;
            }
            else if (cmd.Equals("moveto"))
            {
                par["name"] = name;
            }
            else if (cmd.Equals("dragpl"))
            {
                par["name"] = name;
            }
            else if (cmd.Equals("forb_talk") || cmd.Equals("seal_cha"))
            {
                // forb_talk and seal_cha share this branch and send the same name and tm pair.
                par["name"] = name;
                par["tm"] = tm;
            }
            else if (cmd.Equals("add_npc"))
            {
                par["nid"] = nid;
                par["r"] = r;
                par["tm"] = tm;
            }
            else if (cmd.Equals("add_mon"))
            {
                par["nid"] = mid;
                par["sdid"] = sdid;
                par["r_x"] = r_x;
                par["r_y"] = r_y;
                // The tm field goes out under the key stm for this command.
                par["stm"] = tm;
            }
            else if (cmd.Equals("kill_mon"))
            {
                par["mid"] = mid;
                par["tm"] = tm;
                par["cnt"] = cnt;
            }
            else if (cmd.Equals("mod_pet_exp"))
            {
                par["exp"] = exp;
            }
            else if (cmd.Equals("set_ol_tms"))
            {
                // The three values are hours converted to seconds, so ldol = 2 sends 7200. The
                // product is UInt32, so above 1193046 hours it wraps in the default unchecked
                // context.
                par["ldol"] = ldol * 3600;
                par["lwol"] = lwol * 3600;
                par["ofla"] = ofla * 3600;
            }
            else if (cmd.Equals("set_vip"))
            {
                par["vip"] = vip;
            }
            else if (cmd.Equals("get_wh"))
            {
                par["tpid"] = tpid;
            }
            else if (cmd.Equals("get_pet"))
            {
                par["tpid"] = tpid;
            }
            else if (cmd.Equals("get_chpawd"))
            {
                par["id"] = id;
            }
            else if (cmd.Equals("get_achive"))
            {
                par["id"] = achiveid;
                par["tm"] = tm;
            }
            else if (cmd.Equals("del_achive"))
            {
                // When cid is 0, only the achievement id is sent. A positive cid is added beside
                // it.
                if (cid > 0)
                {
                    par["id"] = achiveid;
                    par["cid"] = cid;
                }
                else
                    par["id"] = achiveid;
            }
            else if (cmd.Equals("set_fin_lvl"))
            {
                par["tpid"] = tpid;
                par["diff"] = diff;
                par["tm"] = tm;
            }
            else if (cmd.Equals("set_carrlvl"))
            {
                par["lvl"] = lvl;
            }
            else if (cmd.Equals("clr_cd"))
            {
                par["cid"] = cid;
            }
            else if (cmd.Equals("set_offlinetime"))
            {
                // The keys are shortened from the field names: offtm is sent as oftm and isrob as
                // isro.
                par["oftm"] = offtm;
                par["isro"] = isrob;
                par["tm"] = tm;
            }
            else if (cmd.Equals("hide"))
            {
                
            }
            else
            {
                // An unrecognised cmd is logged at level 2 and null is returned before anything is
                // appended to ms, so callers must check for null.
                DebugTrace.add(2,"this ["+cmd+"] gm command is not exist");
                return null;
            }
            // par is added by reference. The hide branch adds nothing, so it sends whatever par
            // already holds.
            dict.Add("par", par);
            byte[] _tmp = Package.ins.pack_type_package(50, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_get_camp_info>
    /// </summary>
    [MessagePortalAttribute(20008)]
    public class c2s_get_camp_info : Protocol_base
    {
        public const UInt16 t_msg_type = 20008;

        Dictionary<string, object> dict = new Dictionary<string, object>();
        public c2s_get_camp_info()
            : base()
        {
            msg_type_ = 20008;
        }
        public override byte[] writebyte()
        {
            base.writebyte();
            // dict is never filled, so this packs an empty dictionary as command 8.
            byte[] _tmp = Package.ins.pack_type_package(8, dict);
            ms.WriteBytes(make_type_pkg_header(((uint)_tmp.Length + 4), 0));
            ms.WriteBytes(_tmp);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }

    /// <summary>
    /// 描 述：<c2s_set_pk_state>
    /// </summary>
    [MessagePortalAttribute(60002)]
    public class c2s_set_pk_state : Protocol_base
    {
        public const UInt16 t_msg_type = 60002;
        public UInt32 tp;
        public UInt32 pk_state;

        public c2s_set_pk_state()
            : base()
        {
            msg_type_ = 60002;
        }
        /// <summary>
        /// There is no readbyte override here, so the base class version applies.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();

            BitsArray bita = new BitsArray();
            if (tp > 0)
            {
                // tp takes 3 bits (0 to 7). pk_state follows, also in 3 bits, only when tp is 1,
                // so other tp values send just the type.
                bita.write_uint(tp, 3u);
                if (tp == 1) bita.write_uint(pk_state, 3u);
            }
            else
                DebugTrace.add(2,"c2s tp err cmd[" + 2 + "]");

            // BitConverter gives four bytes for the int, and only the first is written. On a
            // little-endian machine that byte is the command id 2. pkglen is then reused to hold
            // the whole body.
            MemoryStream outmiss = new MemoryStream(); byte[] pkglen = BitConverter.GetBytes(2);
            outmiss.Write(pkglen, 0, 1);
            // Only the used part of the bit buffer is copied, as many bytes as get_byte_size
            // reports, not the full byte_ary.
            outmiss.Write(bita.byte_ary, 0, (int)bita.get_byte_size()); pkglen = outmiss.ToArray();
            // Unlike the type packages, the announced length is the body plus 2, and the header
            // value is cast to ushort before it is written.
            ms.WriteBytes((ushort)make_rpc_pkg_header((uint)(pkglen.Length + 2), 0));
            ms.WriteBytes(pkglen);
            return ms.OutByte();
        }
    }

    /// <summary>
    /// 描 述：<c2s_attack>
    /// </summary>
    [MessagePortalAttribute(60003)]
    public class c2s_attack : Protocol_base
    {
        public const UInt16 t_msg_type = 60003;
        public UInt32 start_tm;
        public UInt32 to_iid;

        public c2s_attack()
            : base()
        {
            msg_type_ = 60003;
        }
        public override byte[] writebyte()
        {
            base.writebyte();

            BitsArray bita = new BitsArray();
            // start_tm uses the full 32 bits, while to_iid keeps only 12 bits, so ids from 0 to
            // 4095 fit.
            bita.write_uint(start_tm, 32u);
            bita.write_uint(to_iid, 12u);
            // The command byte is 3 for message 60003. The 44 bits of fields span six bytes after
            // it.
            MemoryStream outmiss = new MemoryStream(); byte[] pkglen = BitConverter.GetBytes(3);
            outmiss.Write(pkglen, 0, 1);
            outmiss.Write(bita.byte_ary, 0, (int)bita.get_byte_size()); pkglen = outmiss.ToArray();
            ms.WriteBytes((ushort)make_rpc_pkg_header((uint)(pkglen.Length + 2), 0));
            ms.WriteBytes(pkglen);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }


    /// <summary>
    /// 描 述：<c2s_cast_target_skill>
    /// </summary>
    [MessagePortalAttribute(60004)]
    public class c2s_cast_target_skill : Protocol_base
    {
        public const UInt16 t_msg_type = 60004;
        public UInt32 start_tm;
        public UInt32 to_iid;
        public UInt32 sid;
        public UInt32 x;
        public UInt32 y;
        public c2s_cast_target_skill()
            : base()
        {
            msg_type_ = 60004;
        }
        public override byte[] writebyte()
        {
            base.writebyte();

            BitsArray bita = new BitsArray();
            // The bit layout is 32 bits of time, 12 of target id, 12 of skill id and 14 each for x
            // and y. That is 84 bits, spanning 11 bytes, and coordinates run from 0 to 16383.
            bita.write_uint(start_tm, 32u);
            bita.write_uint(to_iid, 12u);
            bita.write_uint(sid, 12u);
            bita.write_uint(x, 14u);
            bita.write_uint(y, 14u);

            // The command byte is 4 for message 60004. The header and length framing match
            // c2s_attack.
            MemoryStream outmiss = new MemoryStream(); byte[] pkglen = BitConverter.GetBytes(4);
            outmiss.Write(pkglen, 0, 1);
            outmiss.Write(bita.byte_ary, 0, (int)bita.get_byte_size()); pkglen = outmiss.ToArray();
            ms.WriteBytes((ushort)make_rpc_pkg_header((uint)(pkglen.Length + 2), 0));
            ms.WriteBytes(pkglen);
            return ms.OutByte();
        }
        public override Iclient_requst readbyte(BitsArray buff)
        {
            return this;
        }
    }
}
