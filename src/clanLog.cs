/*
 * Shows one clan log entry: setvalue and settime write into their labels only when assigned, and
 * _Destoryself removes the entry's GameObject.
 */
using UnityEngine;

public class clanLog : MonoBehaviour
{
    public UILabel value;
    public UILabel time;
    public clanLog()
    {

    }

    public void setvalue(string str)
    {
        if (value != null)
        {
            value.text = str;
        }
    }

    public void settime(string str)
    {
        if(time != null)
        {
            time.text = str;
        }
    }

    public void _Destoryself()
    {
        Destroy(gameObject);
    }
}
