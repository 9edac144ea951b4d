/*
 * Display data for one activity row, shown by ActiveChild.
 */
namespace LuaInterface
{
    // 活跃任务的显示信息
    public class prog_ex
    {
        public uint id;
        public string cnt;      // 进度文字，如 "3/5"
        public bool fin;
        public string name;
        public int pt;
    }
}
