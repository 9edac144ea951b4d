/*
 * Decodes the server's award reply, message 50100, from a bit stream into public fields. readbyte
 * lets the base class consume its part first, then reads a 5-bit tp and takes at most one branch
 * for it. Each branch reads its own fixed sequence of bit-width fields, many of them guarded by a
 * one-bit presence flag, so the order and widths must match the sender exactly. Several branches
 * write into the same fields (ltpid, selfidx, pt, lastidx, pt_plys_ary, side_pt), so which fields
 * mean anything depends on tp. Any field a branch does not read keeps the value the object already
 * held.
 */
using System.Collections.Generic;

namespace NetSocket.Request
{
    // 奖励消息返回
    [MessagePortalAttribute(50100)]
    public class s2c_award_res : Protocol_base
    {
        /// <summary>
        /// Same number as the MessagePortalAttribute id and the msg_type_ set in the constructor;
        /// all three have to change together.
        /// </summary>
        public const ushort t_msg_type = (ushort)50100;

        /// <summary>
        /// Read as 5 bits, so 0 to 31. Values with no branch below, such as 0, 2, 12 to 15 or 31,
        /// read nothing further.
        /// </summary>
        public uint tp;
        public msg_clogawd clogawd;
        public msg_day_awd day_awd;
        public uint got_day_awd;
        public uint got_day_awd_vip;
        public uint vip;
        public msg_signin_awd signin_awd;
        /// <summary>
        /// Holds at most 15 entries, since its count is read as 4 bits; each entry is 8 bits wide.
        /// </summary>
        public List<uint> once_awd;
        public uint lw;
        public uint expire_tm;
        public uint begin_idx;
        public uint total_cnt;
        public List<msg_w_hexp_rnks> w_hexp_rnks;
        public uint awded;
        public uint id;
        public uint ltpid;
        public uint btlawdtm;
        /// <summary>
        /// -9999999 marks a value that was not received. self_idx comes from an 8-bit read (0 to
        /// 255) and selfidx from a 10-bit read (0 to 1023), so no value read from the stream can
        /// equal the marker.
        /// </summary>
        public int self_idx = -9999999;
        /// <summary>
        /// Shared by tp 6, 25, 29 and 30. Only tp 29 reads it without a presence flag.
        /// </summary>
        public int selfidx = -9999999;
        public uint kp;
        public uint ac;
        public List<msg_rnkary> rnkary;
        public uint rnktm;
        public List<msg_recallexps> recallexps;
        public uint recallexp_idx;
        public uint misget;
        public uint lvlget;
        public msg_fguess fguess;
        public uint win;
        public uint finger;
        public uint rfinger;
        public uint bpt;
        public uint ppt;
        public uint opt;
        public uint maxid;
        public List<msg_ary> ary;
        public uint signday;
        public uint fetch_scnt;
        public msg_cardgame cardgame;
        public msg_cardgame_cards card;
        public uint batpt;
        /// <summary>
        /// pt is 3 bits wide for tp 20 but 14 bits wide for tp 25 and 29, so its range depends on
        /// which branch filled it.
        /// </summary>
        public uint pt;
        public uint cwin;
        public uint cwin_y;
        public uint max_cwin;
        public List<uint> gotawd;
        public uint awdid;
        public uint misid;
        public bool suc;
        /// <summary>
        /// Keeps -9999999 unless tp 3 sends its presence flag. A 24-bit read gives at most
        /// 16777215, so the marker cannot come from the stream.
        /// </summary>
        public int cw_hexpt = -9999999;
        public uint lastidx;
        /// <summary>
        /// These int fields hold 32-bit reads cast to int. Each keeps -9999999 when its presence
        /// flag is missing or its branch is not taken.
        /// </summary>
        public int pvp_pt_awdtm = -9999999;
        public int pvp_pt_campawdtm = -9999999;
        /// <summary>
        /// Filled by tp 25 and tp 29; only the tp 29 layout gives each entry an optional sideid.
        /// </summary>
        public List<msg_pt_plys_ary> pt_plys_ary;
        public int pvp_pt_rnk_tm = -9999999;
        public List<msg_level_sidept> side_pt;
        public uint side_wincnt;
        public int pvp_sidept_campawdtm = -9999999;
        public uint arena_yest_awd;
        public int pvp_pt_awd_got = -9999999;

        public s2c_award_res()
        {
            msg_type_ = 50100;
        }

        /// <summary>
        /// Writes nothing of its own; it returns whatever base.writebyte left in ms.
        /// </summary>
        public override byte[] writebyte()
        {
            base.writebyte();

            return ms.OutByte();
        }

        public override Iclient_requst readbyte(BitsArray buff)
        {
            // The base part must be consumed first so that the stream position sits on tp.
            base.readbyte(buff);

            // cnt and i are reused by every list loop in every branch.
            uint cnt = 0, i = 0;

            // With fewer than 5 bits left, no tp is read and every field keeps its prior value.
            if (buff.read_bits_available() >= 5)
            {
                tp = buff.read_uint(5);

                if (tp == 1)
                {
                    // Presence-flag pattern: the flag bit is consumed only when more than one bit
                    // remains, because && short-circuits. A false flag, or a stream that is too
                    // short, skips the block and its bits.
                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        clogawd = new msg_clogawd();

                        clogawd.ccnt = buff.read_uint(3);
                        clogawd.tccnt = buff.read_uint(8);
                        clogawd.fetched = buff.read_uint(1);
                    }

                    // Everything down to once_awd is nested in this block, so got_day_awd,
                    // got_day_awd_vip, vip, signin_awd and once_awd are read only when day_awd is
                    // present.
                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        day_awd = new msg_day_awd();

                        day_awd.day = buff.read_uint(6);

                        // The 6-bit count allows up to 63 entries of 6 bits each; a count of 3
                        // takes 6 + 3×6 = 24 bits. With fewer than 6 bits left, the list is not
                        // created.
                        if (buff.read_bits_available() >= 6)
                        {
                            day_awd.fetched = new List<uint>();

                            cnt = buff.read_uint(6);

                            for (i = 0; i < cnt; ++i)
                            {
                                day_awd.fetched.Add(buff.read_uint(6));
                            }
                        }

                        if (buff.read_bits_available() >= 6)
                        {
                            day_awd.fetched_vip = new List<uint>();

                            cnt = buff.read_uint(6);

                            for (i = 0; i < cnt; ++i)
                            {
                                day_awd.fetched_vip.Add(buff.read_uint(6));
                            }
                        }

                        if (buff.read_bits_available() > 1 && buff.read_bool())
                        {
                            got_day_awd = buff.read_uint(6);
                        }

                        if (buff.read_bits_available() > 1 && buff.read_bool())
                        {
                            got_day_awd_vip = buff.read_uint(6);
                        }

                        if (buff.read_bits_available() > 1 && buff.read_bool())
                        {
                            vip = buff.read_uint(3);
                        }

                        // Both signin lists use a 5-bit count and 5-bit entries, so each holds up
                        // to 31 values. Either list is skipped, not created, if 5 bits are not
                        // available.
                        if (buff.read_bits_available() > 1 && buff.read_bool())
                        {
                            signin_awd = new msg_signin_awd();

                            if (buff.read_bits_available() >= 5)
                            {
                                cnt = buff.read_uint(5);
                                signin_awd.signday = new List<uint>();

                                for (i = 0; i < cnt; ++i)
                                {
                                    signin_awd.signday.Add(buff.read_uint(5));
                                }
                            }

                            if (buff.read_bits_available() >= 5)
                            {
                                cnt = buff.read_uint(5);

                                signin_awd.fetched = new List<uint>();

                                for (i = 0; i < cnt; ++i)
                                {
                                    signin_awd.fetched.Add(buff.read_uint(5));
                                }
                            }
                        }

                        // The flag is consumed first; the count is read only if 4 more bits
                        // remain. A set flag followed by too few bits leaves once_awd unassigned.
                        if (buff.read_bits_available() > 1 && buff.read_bool() && buff.read_bits_available() >= 4)
                        {
                            cnt = buff.read_uint(4);

                            once_awd = new List<uint>();

                            for (i = 0; i < cnt; ++i)
                            {
                                once_awd.Add(buff.read_uint(8));
                            }
                        }
                    }
                }
                else if (tp == 3)
                {
                    // These four fields have no availability check and are read in a fixed run of
                    // 1 + 32 + 8 + 8 = 49 bits.
                    lw = buff.read_uint(1);
                    expire_tm = buff.read_uint(32);
                    begin_idx = buff.read_uint(8);
                    total_cnt = buff.read_uint(8);

                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        // The cast turns the 8-bit index into 0 to 255, replacing the -9999999
                        // marker.
                        self_idx = (int)buff.read_uint(8);
                    }

                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        cw_hexpt = (int)buff.read_uint(24);
                    }

                    // Up to 255 entries. Each takes 24 + 24 + 4 + 2 = 54 bits plus whatever
                    // read_str consumes for nm.
                    if (buff.read_bits_available() >= 8)
                    {
                        cnt = buff.read_uint(8);
                        w_hexp_rnks = new List<msg_w_hexp_rnks>();

                        for (i = 0; i < cnt; ++i)
                        {
                            msg_w_hexp_rnks data_new = new msg_w_hexp_rnks();

                            data_new.cid = buff.read_uint(24);
                            data_new.hexpt = buff.read_uint(24);
                            data_new.carr = buff.read_uint(4);
                            data_new.camp = buff.read_uint(2);
                            data_new.nm = buff.read_str();

                            w_hexp_rnks.Add(data_new);
                        }
                    }
                }
                else if (tp == 4)
                {
                    awded = buff.read_uint(1);
                }
                else if (tp == 5)
                {
                    id = buff.read_uint(8);
                }
                else if (tp == 6)
                {
                    // The 12-bit ltpid is read without a flag here and in tp 25, 26, 27, 29 and
                    // 30, which all write the same field.
                    ltpid = buff.read_uint(12);

                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        btlawdtm = buff.read_uint(32);
                    }

                    // selfidx, kp and ac arrive together under one flag, 10 + 11 + 16 = 37 bits.
                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        selfidx = (int)buff.read_uint(10);
                        kp = buff.read_uint(11);
                        ac = buff.read_uint(16);
                    }

                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        lastidx = buff.read_uint(10);
                    }

                    // rnktm sits inside the flag block but outside the count check. It is read
                    // even when the list is skipped because fewer than 6 bits remain.
                    if (buff.read_bits_available() > 1 && buff.read_bool())
                    {
                        if (buff.read_bits_available() >= 6)
                        {
                            rnkary = new List<msg_rnkary>();
                            cnt = buff.read_uint(6);

                            for (i = 0; i < cnt; ++i)
                            {
                                msg_rnkary rnkary_new = new msg_rnkary();

                                // Each rank entry is 11 + 16 + 2 bits followed by a string.
                                rnkary_new.kp = buff.read_uint(11);
                                rnkary_new.ac = buff.read_uint(16);
                                rnkary_new.camp = buff.read_uint(2);
                                rnkary_new.nm = buff.read_str();

                                rnkary.Add(rnkary_new);
                            }
                        }

                        rnktm = buff.read_uint(32);
                    }
                }
                else if (tp == 7)
                {
                    // The 2-bit count allows up to 3 entries of 1 + 1 + 8 + 24 + 8 + 24 = 66 bits
                    // each, so a full list is 2 + 3×66 = 200 bits.
                    if (buff.read_bits_available() >= 2)
                    {
                        cnt = buff.read_uint(2);

                        recallexps = new List<msg_recallexps>();

                        for (i = 0; i < cnt; ++i)
                        {
                            msg_recallexps data_new = new msg_recallexps();

                            data_new.misget = buff.read_uint(1);
                            data_new.lvlget = buff.read_uint(1);
                            data_new.miscnt = buff.read_uint(8);
                            data_new.misexp = buff.read_uint(24);
                            data_new.lvlcnt = buff.read_uint(8);
                            data_new.lvlexp = buff.read_uint(24);

                            recallexps.Add(data_new);
                        }
                    }
                }
                else if (tp == 8)
                {
                    // Three fixed fields with no checks: a 2-bit index (0 to 3) and two one-bit
                    // values.
                    recallexp_idx = buff.read_uint(2);
                    misget = buff.read_uint(1);
                    lvlget = buff.read_uint(1);
                }
                else if (tp == 9)
                {
                    // fguess is created before any flag is tested, so tp 9 leaves a non-null
                    // fguess even when every flag is clear.
                    fguess = new msg_fguess();

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fguess.curstrp = buff.read_uint (3);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fguess.lvl = buff.read_uint (3);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fguess.gid = buff.read_uint (3);
                    }

                    // Up to 7 entries of 8 bits each; a set flag with fewer than 3 bits left
                    // leaves fguess.ary unassigned.
                    if (buff.read_bits_available () > 1 && buff.read_bool () && buff.read_bits_available () >= 3)
                    {
                        cnt = buff.read_uint (3);
                        fguess.ary = new List<uint> ();

                        for (i = 0; i < cnt; ++i)
                        {
                            fguess.ary.Add (buff.read_uint (8));
                        }
                    }

                    // These go into fguess. tp 10 fills the top-level bpt, ppt and opt fields
                    // instead.
                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fguess.bpt = buff.read_uint (16);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fguess.ppt = buff.read_uint (16);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fguess.opt = buff.read_uint (16);
                    }
                }
                else if (tp == 10)
                {
                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        win = buff.read_uint (2);
                    }

                    // finger and rfinger share one flag and are read back to back, 2 bits each.
                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        finger = buff.read_uint (2);
                        rfinger = buff.read_uint (2);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        bpt = buff.read_uint (16);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        ppt = buff.read_uint (16);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        opt = buff.read_uint (16);
                    }
                }
                else if (tp == 11)
                {
                    // maxid is read without a check. The 4-bit count then allows up to 15 entries
                    // of 24 + 8 bits plus a string.
                    maxid = buff.read_uint (24);

                    if (buff.read_bits_available () >= 4)
                    {
                        cnt = buff.read_uint (4);
                        ary = new List<msg_ary> ();

                        for (i = 0; i < cnt; ++i)
                        {
                            msg_ary ary_new = new msg_ary ();

                            ary_new.cid = buff.read_uint (24);
                            ary_new.fgid = buff.read_uint (8);
                            ary_new.nm = buff.read_str ();

                            ary.Add (ary_new);
                        }
                    }
                }
                else if (tp == 16)
                {
                    // Two independent 5-bit values, each with its own flag.
                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        signday = buff.read_uint (5);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        fetch_scnt = buff.read_uint (5);
                    }
                }
                else if (tp == 17)
                {
                    // cardgame is created before anything is read, and getawd_cnt (6 bits) is read
                    // without a check.
                    cardgame = new msg_cardgame ();

                    cardgame.getawd_cnt = buff.read_uint (6);

                    // Up to 7 cards of 8 + 3 + 6 + 10 = 27 bits each; the list is not created if
                    // fewer than 3 bits remain.
                    if (buff.read_bits_available () >= 3)
                    {
                        cnt = buff.read_uint (3);
                        cardgame.cards = new List<msg_cardgame_cards> ();

                        for (i = 0; i < cnt; ++i)
                        {
                            msg_cardgame_cards new_card = new msg_cardgame_cards ();

                            new_card.id = buff.read_uint (8);
                            new_card.pt = buff.read_uint (3);
                            new_card.fcnt = buff.read_uint (6);
                            new_card.ybbuy = buff.read_uint (10);

                            cardgame.cards.Add (new_card);
                        }
                    }
                }
                else if (tp == 18)
                {
                    // Same 27-bit layout as one cardgame entry, but stored in card rather than in
                    // cardgame.cards.
                    card = new msg_cardgame_cards ();

                    card.id = buff.read_uint (8);
                    card.pt = buff.read_uint (3);
                    card.fcnt = buff.read_uint (6);
                    card.ybbuy = buff.read_uint (10);
                }
                else if (tp == 19)
                {
                    batpt = buff.read_uint (32);
                }
                else if (tp == 20)
                {
                    // pt is 3 bits here, unlike the 14-bit pt of tp 25 and 29.
                    pt = buff.read_uint (3);
                }
                else if (tp == 21)
                {
                    // Three 10-bit counters read without a check, 30 bits in all.
                    cwin = buff.read_uint (10);
                    cwin_y = buff.read_uint (10);
                    max_cwin = buff.read_uint (10);

                    // Up to 15 entries of 4 bits; the count is read only after the flag and only
                    // if 4 bits remain.
                    if (buff.read_bits_available () > 1 && buff.read_bool () && buff.read_bits_available () >= 4)
                    {
                        cnt = buff.read_uint (4);
                        gotawd = new List<uint> ();

                        for (i = 0; i < cnt; ++i)
                        {
                            gotawd.Add (buff.read_uint (4));
                        }
                    }
                }
                else if (tp == 22)
                {
                    awdid = buff.read_uint (5);
                }
                else if (tp == 23)
                {
                    misid = buff.read_uint(16);
                }
                else if (tp == 24)
                {
                    // A single bit read with no availability check.
                    suc = buff.read_bool ();
                }
                else if (tp == 25)
                {
                    // Layout for tp 25: ltpid, two optional 32-bit times, an optional selfidx and
                    // pt pair (10 + 14 bits), optional lastidx, an optional ranking list with its
                    // time, optional side_pt and optional side_wincnt.
                    ltpid = buff.read_uint (12);

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_awdtm = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_campawdtm = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        selfidx = (int)buff.read_uint (10);
                        pt = buff.read_uint (14);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        lastidx = buff.read_uint (10);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        // As in tp 6, pvp_pt_rnk_tm is read after the count check, even when the
                        // list was skipped.
                        if (buff.read_bits_available () >= 6)
                        {
                            pt_plys_ary = new List<msg_pt_plys_ary> ();
                            cnt = buff.read_uint (6);

                            for (i = 0; i < cnt; ++i)
                            {
                                msg_pt_plys_ary pt_plys_ary_new = new msg_pt_plys_ary ();

                                pt_plys_ary_new.cid = buff.read_uint (24);
                                pt_plys_ary_new.pt = buff.read_uint (16);
                                pt_plys_ary_new.camp = buff.read_uint (2);
                                pt_plys_ary_new.nm = buff.read_str ();

                                pt_plys_ary.Add (pt_plys_ary_new);
                            }
                        }

                        pvp_pt_rnk_tm = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool () && buff.read_bits_available () >= 2)
                    {
                        // Up to 3 entries of 4 + 16 = 20 bits each.
                        cnt = buff.read_uint (2);
                        side_pt = new List<msg_level_sidept> ();

                        for (i = 0; i < cnt; ++i)
                        {
                            msg_level_sidept side_pt_new = new msg_level_sidept ();

                            side_pt_new.sideid = buff.read_uint (4);
                            side_pt_new.pt = buff.read_uint (16);

                            side_pt.Add (side_pt_new);
                        }
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        side_wincnt = buff.read_uint (8);
                    }
                }
                else if (tp == 26)
                {
                    // ltpid followed by two optional 32-bit times; tp 27 below has the same shape
                    // but its second time is pvp_sidept_campawdtm.
                    ltpid = buff.read_uint (12);

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_awdtm = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_campawdtm = (int)buff.read_uint (32);
                    }
                }
                else if (tp == 27)
                {
                    ltpid = buff.read_uint (12);

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_campawdtm = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_sidept_campawdtm = (int)buff.read_uint (32);
                    }
                }
                else if (tp == 28)
                {
                    arena_yest_awd = buff.read_uint (2);
                }
                else if (tp == 29)
                {
                    // Like tp 25 but ordered differently. The award time comes after the ranking
                    // list, and selfidx and pt are read without a flag.
                    ltpid = buff.read_uint (12);

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        if (buff.read_bits_available () >= 6)
                        {
                            cnt = buff.read_uint (6);
                            pt_plys_ary = new List<msg_pt_plys_ary> ();

                            for (i = 0; i < cnt; ++i)
                            {
                                msg_pt_plys_ary pt_plys_ary_new = new msg_pt_plys_ary ();

                                pt_plys_ary_new.cid = buff.read_uint (24);
                                pt_plys_ary_new.pt = buff.read_uint (16);
                                pt_plys_ary_new.camp = buff.read_uint (2);
                                pt_plys_ary_new.nm = buff.read_str ();

                                // Each entry has its own sideid flag; without it, sideid keeps
                                // whatever value msg_pt_plys_ary was constructed with.
                                if (buff.read_bits_available () > 1 && buff.read_bool ())
                                {
                                    pt_plys_ary_new.sideid = (int)buff.read_uint (4);
                                }

                                pt_plys_ary.Add (pt_plys_ary_new);
                            }
                        }

                        pvp_pt_rnk_tm = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_awd_got = (int)buff.read_uint (32);
                    }

                    // Read without a flag here, unlike tp 25; 10 + 14 = 24 bits.
                    selfidx = (int)buff.read_uint (10);
                    pt = buff.read_uint (14);

                    if (buff.read_bits_available () > 1 && buff.read_bool () && buff.read_bits_available () >= 2)
                    {
                        cnt = buff.read_uint (2);
                        side_pt = new List<msg_level_sidept> ();

                        for (i = 0; i < cnt; ++i)
                        {
                            msg_level_sidept side_pt_new = new msg_level_sidept ();

                            side_pt_new.sideid = buff.read_uint (4);
                            side_pt_new.pt = buff.read_uint (16);

                            side_pt.Add (side_pt_new);
                        }
                    }
                }
                else if (tp == 30)
                {
                    // ltpid followed by three independent optional fields; here selfidx comes
                    // alone, without pt.
                    ltpid = buff.read_uint (12);

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_awd_got = (int)buff.read_uint (32);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        selfidx = (int)buff.read_uint (10);
                    }

                    if (buff.read_bits_available () > 1 && buff.read_bool ())
                    {
                        pvp_pt_rnk_tm = (int)buff.read_uint (32);
                    }
                }
            }

            // Returns this same instance, so the caller reads the decoded values from its fields.
            return this;
        }
    }
}
