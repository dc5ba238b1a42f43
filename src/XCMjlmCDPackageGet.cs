/*
 * Handles the reply to claiming a countdown package. Recv only decodes a result code and a package
 * ID, and Execute reacts to them. On success, with the online-rewards panel open, it refreshes
 * that panel and grants the item and number from the package's table row. Codes 1 and 2 show text
 * keys.
 */
using UnityEngine;

public class XCMjlmCDPackageGet : UnityNetwork.MessageStruct
{
    public int Result;
    public int Packageid;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref Result, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref Packageid, out addLen);
        iRecv += addLen;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (Result == 0)//成功
        {
            // The reward is granted only when the online-rewards panel exists; with it closed, a
            // success changes nothing on the client.
            if (OnlinerewardsManager.Active != null)
            {
                OnlinerewardsManager.Active.ShowOnlineRewardInfo();
                CountdownpackageData countdownpackageData = DataTables.GetCountdownpackageData(Packageid);
                GetItem.instance.get(countdownpackageData.m_ItemId, countdownpackageData.m_Number);
            }
        }
        else if (Result == 1)//玩家不存在
        {
            TextLabel.Active.getTextLabel("27771");
        }
        else if (Result == 2)//手速太快啦
        {
            TextLabel.Active.getTextLabel("28250");
        }
    }

    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCDPackageGet();
    }
}
