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

    public void write(NetSocket.Request.BitsArray bita)
    {
        bita.write_str(name);
        bita.write_uint(carr, 8);
        bita.write_uint(sex, 8);
        bita.write_uint(camp, 8);
        bita.write_uint(eqp == null ? 0u : (uint)eqp.Count, 8);
        if (eqp != null)
            foreach (uint e in eqp)
                bita.write_uint(e, 16);
        bita.write_bool(edu_equip != null);
        if (edu_equip != null)
        {
            bita.write_uint(edu_equip.id, 16);
            bita.write_uint(edu_equip.line, 8);
            bita.write_bool(edu_equip.is_active);
        }
        bita.write_bool(edu_weapon != null);
        if (edu_weapon != null)
        {
            bita.write_uint(edu_weapon.id, 16);
            bita.write_uint(edu_weapon.line, 8);
            bita.write_bool(edu_weapon.is_active);
        }
    }
}
