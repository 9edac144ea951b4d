/*
 * Holds one arena challenge entry; the constructor copies rank, id, ismon and combpt from the
 * message, while name, sex, carr, clothing and weapon keep their defaults.
 */
using UnityEngine;
using NetSocket;

public class ChallengeData {
    public string name = "";

    public int sex = 0;

    public int carr = 0;

    public int clothing = 0;

    public int weapon = 0;

    public uint rank = 0;

    public uint id = 0;

    public bool ismon = false;

    public int combpt = -9999999;

    //创建用结构体
    public ChallengeData(msg_olarena_challenge data) {
        combpt = -9999999;
        rank = data.rank;
        id = data.id;
        ismon = data.ismon;
        combpt = data.combpt;
    }
}
