using NetSocket.Request;

/// <summary>
/// 商会(玩家寄售): 打开时向服务器要寄售列表
/// </summary>
public class PlayerShopPanel : PadBase
{
    public UILabel titleLabel;

    public override void ShowPad(bool isShow)
    {
        base.ShowPad(isShow);
        if (isShow)
        {
            titleLabel.text = SystemManager.database.GetLanguagePark("newpanel", "playershop");
            c2s_get_ply_auc_list keyreq = new c2s_get_ply_auc_list();
            keyreq.auctp = 0;
            keyreq.cid = (int)(PlayerManager.characterInfo.cid);
            NetworkManager.ClientHandle.Send((Iclient_requst)keyreq);
        }
    }

    public void OnClickClose()
    {
        ShowPad(false);
    }
}
