/*
 * Holds a character's mana; setting currentmp clamps it to 0..maxMp, e.g. 120 with maxMp 100
 * stores 100.
 */
using UnityEngine;

//角色的法力值
public class Magic
{
    private BaseController inst;
    public int maxMp;
    private int _currentmp;

    public Magic(BaseController es)
    {
        inst = es;
    }

    public int currentmp
    {
        get { return _currentmp; }
        set { _currentmp = Mathf.Clamp(value, 0, maxMp); }
    }
}
