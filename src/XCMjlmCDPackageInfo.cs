/*
 * Stores the server's countdown-package state directly in the current player's shared data. The
 * package ID is read straight into it, while the remaining time passes through a local first.
 * Execute only decodes, and nothing is redrawn here.
 */
using UnityEngine;

public class XCMjlmCDPackageInfo : UnityNetwork.MessageStruct
{
    public int Packageid;
    public int Surplustime;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Packageid, out addLen);
        iRecv += addLen;

        int nSurplustime = 0;//剩余时间（秒）
        ReadInt(bytes, iRecv, ref nSurplustime, out addLen);
        iRecv += addLen;
        ClientDataManager.CurrNewPlayerData.S_MjlmCDPackageInfo.m_Surplustime = nSurplustime;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCDPackageInfo();
    }
}
