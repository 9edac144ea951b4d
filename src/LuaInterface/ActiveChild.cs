/*
 * Fills one activity row with the task name, its progress text followed by "  +" and its points,
 * and the finished mark, keeping the data and index.
 */
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// 活跃度的一项: 名字, 进度, 完成
    /// </summary>
    public class ActiveChild : MonoBehaviour
    {
        public UILabel nameLabel;
        public UILabel progLabel;
        public GameObject finished;

        public prog_ex data;
        public int index;

        public void InitActiveChild(prog_ex prog, int idx)
        {
            data = prog;
            index = idx;
            gameObject.SetActive(true);
            nameLabel.text = prog.name;
            progLabel.text = prog.cnt + "  +" + prog.pt;
            finished.SetActive(prog.fin);
        }
    }
}
