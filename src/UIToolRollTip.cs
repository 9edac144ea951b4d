/*
 * Scrolls a single message leftward across labInfo, optionally repeating it. Show stores the
 * message, with line breaks removed, as the only queued entry. UpdateTime must be called
 * repeatedly by a caller. Each call activates the object and moves the label 2.5 units left. Once
 * the label passes its own width plus 200, it is reset, the entry is dropped, and the message is
 * replayed while repeats remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIToolRollTip : MonoBehaviour
{
    public UILabel labInfo;
    private List<string> strList = new List<string>();
    private Vector3 gap = new Vector3(2.5f, 0, 0);
    private int _times = 1;
    private string _msg;
    void Start()
    {
        // Starts slightly off zero because UpdateTime only moves the label while its x is nonzero.
        labInfo.transform.localPosition = new Vector3(-0.1f, -2, 0);
    }
    public void Show(string msg, int times = 1)
    {
        strList.Clear();//重置列表
        _times = times;
        _msg = msg;
        // The unstripped text stays in _msg for replays; Show strips it again on each call.
        msg = msg.Replace(System.Environment.NewLine, string.Empty);
        if (!strList.Contains(msg))
        {
            strList.Add(msg);
        }   
    }

    public void UpdateTime()
    {
        if (strList.Count > 0)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            if (labInfo.text != strList[0])
            {
                labInfo.text = strList[0];
            }
            var temp=labInfo.transform.localPosition;
            if (temp.x!=0)
            {
                labInfo.transform.localPosition -= gap;
            }

            // Example: with width 300, the label scrolls until x < -500, which takes about 200
            // calls starting from -0.1.
            if (labInfo.transform.localPosition.x < -(labInfo.width+200))
            {
				//重置位置
				labInfo.transform.localPosition = Vector3.zero - gap;
				labInfo.text = string.Empty;
				//从列表中移除当前数据
				strList.RemoveAt(0);

                _times--;
                if (_times>0)
                {
                    Show(_msg, _times);
                }
            }
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }     
        }   
    }
}
