/*
 * Handles the reply to buying a guild donation item. Recv reads a result code, a table ID and a
 * buy count and reacts at once, and Execute only calls Recv. On success it shows a text, passes
 * the table ID and count to GuildDonateManager, and grants the donation row's second reward item.
 * Codes 1 to 6 each show one text key.
 */
using UnityEngine;

public class XCMjlmBuyGuildDonateItem : UnityNetwork.MessageStruct
{
    public int Result;
    public int TabID;
    public int BuyTimes;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref Result, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref TabID, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref BuyTimes, out addLen);
        iRecv += addLen;

        if (Result == 0)// 成功
        {
            TextLabel.Active.getTextLabel("27315");
            // Success relies on the donation panel being active and on DataTables holding a row
            // for TabID, since both are used directly.
            GuildDonateManager.Active.RefreshData(TabID, BuyTimes);

            ClientDefine.S_GuildDonateData guildDonate = DataTables.GetGuildDonateData(TabID);
            // Only the row's second reward item and its count are granted here.
            GetItem.instance.get(guildDonate.m_nRewardItem2ID, guildDonate.m_nRewardItem2Num);
        }
        else if (Result == 1)//玩家不存在
        {
            TextLabel.Active.getTextLabel("27316");
        }
        else if (Result == 2)//没有任何帮会
        {
            TextLabel.Active.getTextLabel("27317");
        }
        else if (Result == 3)//物品ID不存在
        {
            TextLabel.Active.getTextLabel("27318");
        }
        else if (Result == 4)//购买次数已达上限
        {
            TextLabel.Active.getTextLabel("27319");
        }
        else if (Result == 5)//金钱不足，购买失败
        {
            TextLabel.Active.getTextLabel("27320");
        }
        else if (Result == 6)//金钱不足，购买失败
        {
            TextLabel.Active.getTextLabel("27321");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmBuyGuildDonateItem();
    }
}
