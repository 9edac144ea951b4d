/*
 * Tracks the player's VIP state from server replies. getVipData sends a request and remembers one
 * callback, and OnGetVipRes stores the reply, copies the VIP flag and level onto the character
 * info and then fires that callback. isVip and expireDay judge the stored reply against the
 * current server time.
 */
using System;
using NetSocket;
using NetSocket.Request;

/// <summary>
/// vip数据
/// </summary>
public class VipInfoData
{
    protected vip_info _vipInfo = null;
    protected Action<vip_info> _getVipCallback = null;

    /// <summary>
    /// 请求vip信息 awdtp: 0 查询, lvl: vip等级, callback: 返回后回调
    /// </summary>
    public void getVipData(uint awdtp, uint lvl, Action<vip_info> callback)
    {
        // Only the latest callback is kept; a second request before the reply replaces the first
        // request's callback.
        _getVipCallback = callback;
        c2s_get_vip msg = new c2s_get_vip();
        msg.awdtp = awdtp;
        msg.lvl = lvl;
        NetworkManager.ClientHandle.Send(msg);
    }

    public void OnGetVipRes(s2c_get_vip_res data)
    {
        if (data.info == null)
        {
            return;
        }
        _vipInfo = data.info;
        PlayerManager.characterInfo.isVip = isVip();
        PlayerManager.characterInfo.vip = PlayerManager.characterInfo.isVip ? _vipInfo.vip : 0u;
        //问过的界面每次都收到(用了vip道具也会带来一次)
        if (_getVipCallback != null)
        {
            _getVipCallback(_vipInfo);
        }
    }

    public bool isVip()
    {
        if (_vipInfo != null)
        {
            // expire is multiplied by 1000 to compare with cur_server_tm, and the long cast keeps
            // that product from overflowing uint.
            return _vipInfo.vip > 0 && (long)_vipInfo.expire * 1000 > NetSocket.Connection.cur_server_tm;
        }
        // Before any reply has been stored, the level already on the character info decides.
        return PlayerManager.characterInfo != null && PlayerManager.characterInfo.vip > 0;
    }

    /// <summary>
    /// vip剩余天数
    /// </summary>
    public int expireDay
    {
        get
        {
            if (_vipInfo == null)
            {
                return 0;
            }
            long left = (long)_vipInfo.expire * 1000 - NetSocket.Connection.cur_server_tm;
            if (left <= 0)
            {
                return 0;
            }
            // Rounds up to whole days: 1 ms left gives 1, exactly 86,400,000 ms gives 1, and one
            // ms more gives 2.
            return (int)((left + 24L * 3600 * 1000 - 1) / (24L * 3600 * 1000));
        }
    }
}
