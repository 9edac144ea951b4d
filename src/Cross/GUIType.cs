namespace Cross
{
    /// <summary>
    /// 任务面板要打开的页签（TaskPanel.ShowPad 的 type）。
    /// </summary>
    public enum GUIType
    {
        LATERAL_TASK = 3,   //支线日常
        RJ_TASK = 4,        //日常环任务
    }
}
