/*
 * Decodes the login reply from a type package rather than fixed bit fields.
 * Package.ins.unpack_type_package turns the body into nested dictionaries and lists, and readbyte
 * copies them into CharInfo objects. Fields are looked up by key, so their order on the wire does
 * not matter, but key names and value types do.
 */
using System;
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 登录应答（类型包，命令 2）：{ chas: [ {cid, name, carr, sex, camp, lvl, clvl, last, crtm, letm, blktm[, eqp: [ {pos, ava}, ... ]][, edue/eduw: {tpid, line, act}]}, ... ], svr_tm }
    // 登录失败时没有 chas；svr_tm 为服务器时间（毫秒）
    [MessagePortalAttribute(30002)]
    public class s2c_ret_login : Protocol_base
    {
        public const ushort t_msg_type = (ushort)30002;

        public List<CharInfo> chas;
        public long svr_tm;

        public s2c_ret_login()
        {
            msg_type_ = 30002;
        }

        public override byte[] writebyte()
        {
            base.writebyte();
            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            base.readbyte(buff);
            Dictionary<string, object> dict = Package.ins.unpack_type_package(buff) as Dictionary<string, object>;
            // A top-level value that is not a dictionary returns early, leaving chas null and
            // svr_tm 0.
            if (dict == null)
                return this;
            object v;
            // Convert.ToInt64 accepts whichever numeric type the unpacker boxed.
            if (dict.TryGetValue("svr_tm", out v))
                svr_tm = Convert.ToInt64(v);
            // If chas is missing or is not a list, chas stays null; a list that is present but
            // empty gives an empty chas.
            if (dict.TryGetValue("chas", out v) && v is List<object>)
            {
                chas = new List<CharInfo>();
                foreach (object o in (List<object>)v)
                {
                    // Every element must be a dictionary containing all the keys below. A failed
                    // cast throws InvalidCastException and a missing key throws
                    // KeyNotFoundException, which aborts the whole decode.
                    Dictionary<string, object> d = (Dictionary<string, object>)o;
                    CharInfo c = new CharInfo();
                    c.cid = Convert.ToInt32(d["cid"]);
                    c.name = (string)d["name"];
                    // Convert.ToUInt16 throws OverflowException for values outside 0..65535, for
                    // example a negative carr.
                    c.carr = Convert.ToUInt16(d["carr"]);
                    c.sex = Convert.ToUInt16(d["sex"]);
                    c.camp = Convert.ToUInt32(d["camp"]);
                    c.lvl = Convert.ToUInt16(d["lvl"]);
                    c.clvl = Convert.ToUInt16(d["clvl"]);
                    c.last = Convert.ToUInt32(d["last"]);
                    c.crtm = Convert.ToUInt32(d["crtm"]);
                    c.letm = Convert.ToUInt32(d["letm"]);
                    c.blktm = Convert.ToUInt32(d["blktm"]);
                    object ev;
                    // eqp is optional; when it is absent or not a list, c.eqp stays null.
                    if (d.TryGetValue("eqp", out ev) && ev is List<object>)
                    {
                        c.eqp = new List<cha_eqp>();
                        foreach (object oe in (List<object>)ev)
                        {
                            Dictionary<string, object> de = (Dictionary<string, object>)oe;
                            cha_eqp e = new cha_eqp();
                            e.pos = Convert.ToUInt32(de["pos"]);
                            e.ava = Convert.ToUInt32(de["ava"]);
                            c.eqp.Add(e);
                        }
                    }
                    // A value that is not a dictionary becomes null through the as cast, and
                    // read_edu then returns null.
                    if (d.TryGetValue("edue", out ev))
                        c.edue = read_edu(ev as Dictionary<string, object>);
                    if (d.TryGetValue("eduw", out ev))
                        c.eduw = read_edu(ev as Dictionary<string, object>);
                    chas.Add(c);
                }
            }
            return this;
        }

        private static cha_edu read_edu(Dictionary<string, object> d)
        {
            if (d == null)
                return null;
            cha_edu edu = new cha_edu();
            edu.tpid = Convert.ToUInt32(d["tpid"]);
            edu.line = Convert.ToUInt32(d["line"]);
            // Convert.ToBoolean treats any nonzero number as true, so act 2 becomes true.
            edu.act = Convert.ToBoolean(d["act"]);
            return edu;
        }
    }
}
