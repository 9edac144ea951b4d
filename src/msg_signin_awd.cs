/*
 * Holds two uint lists, signed days and fetched rewards, with no reader of its own.
 */
using System.Collections.Generic;

// 签到奖励
public class msg_signin_awd
{
    public List<uint> signday;
    public List<uint> fetched;
}
