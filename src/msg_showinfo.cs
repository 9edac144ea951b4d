/*
 * Decodes the look a monster shows when posing as a player: name, 8-bit job, sex and camp, an
 * 8-bit-counted list of 16-bit equipment ids, then two optional education records.
 */
using System.Collections.Generic;

// 怪物扮演玩家时的外观
public class msg_showinfo
{
    public string name;
    public uint carr;
    public uint sex;
    public uint camp;
    public List<uint> eqp;
    public education edu_equip;
    public education edu_weapon;

    public void read(NetSocket.Request.BitsArray buff)
    {
        uint cnt, i;
        name = buff.read_str();
        carr = buff.read_uint(8);
        sex = buff.read_uint(8);
        camp = buff.read_uint(8);
        eqp = new List<uint>();
        cnt = buff.read_uint(8);
        for (i = 0; i < cnt; ++i)
            eqp.Add(buff.read_uint(16));
        // Each education record is preceded by its own presence flag and stays null when the flag
        // is false. Both records share one layout: a 16-bit id, an 8-bit line and an active flag.
        if (buff.read_bool())
        {
            edu_equip = new education();
            edu_equip.id = buff.read_uint(16);
            edu_equip.line = buff.read_uint(8);
            edu_equip.is_active = buff.read_bool();
        }
        if (buff.read_bool())
        {
            edu_weapon = new education();
            edu_weapon.id = buff.read_uint(16);
            edu_weapon.line = buff.read_uint(8);
            edu_weapon.is_active = buff.read_bool();
        }
    }
}
