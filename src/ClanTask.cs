/*
 * Shows the clan bounty tasks configured for type 1 in the general config as one label, one task
 * name per line, each name looked up in the rmisname language table.
 */
using UnityEngine;

/// <summary>
/// 军团任务页: 列出军团领地的悬赏任务
/// </summary>
public class ClanTask : MonoBehaviour
{
    public UILabel misList;

    public void RefreshClanMis()
    {
        if (misList == null)
        {
            // Adds a label to this object when none was assigned, so the text always has a target.
            misList = gameObject.AddComponent<UILabel>();
        }
        // A null result from the config leaves the label set to an empty string.
        string[] rmis = LoadConfigManager.clientGeneralConfig.GetClanLvlRmis(1);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (rmis != null)
        {
            for (int i = 0; i < rmis.Length; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append("\n");
                }
                sb.Append(SystemManager.database.GetLanguagePark("rmisname", rmis[i]));
            }
        }
        misList.text = sb.ToString();
    }
}
