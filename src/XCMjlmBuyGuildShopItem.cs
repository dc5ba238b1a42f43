/*
 * Handles the reply to buying a guild shop item. Recv reads a result code, a table ID and a buy
 * count and shows feedback at once, and Execute only delegates to Recv. Success refreshes the
 * guild store panel if it is open. Result 3 builds a level-requirement message from the shop row
 * for TabID, and the other codes each show one text key.
 */
using UnityEngine;

public class XCMjlmBuyGuildShopItem : UnityNetwork.MessageStruct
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
            if (GuildStoreManager.Active != null)
            {
                // The panel receives the server's buy count for this table ID.
                GuildStoreManager.Active.RefreshData(TabID, BuyTimes);
            }
            TextLabel.Active.getTextLabel("27322");
        }
        else if (Result == 1)//玩家不存在
        {
            TextLabel.Active.getTextLabel("27323");
        }
        else if (Result == 2)//没有任何帮会
        {
            TextLabel.Active.getTextLabel("27317");
        }
        else if (Result == 3)//等级不足，购买失败
        {
            // Looks up the shop row by TabID and formats its level limit into the GuildNeedLevel
            // template; a limit of 30 fills the first placeholder with 30. The label is set only
            // when a TextLabel is active.
            ClientDefine.S_GuildShopData guildShopData = DataTables.GetShopDonateData(TabID);
            string s = string.Format(Global.GetErrorString("GuildNeedLevel"), guildShopData.m_nLevelLimit);
            if (TextLabel.Active)
            {
                TextLabel.Active.SetTextLabel(s);
            }
        }
        else if (Result == 4)//数量已达第日上限
        {
            TextLabel.Active.getTextLabel("27324");

        }
        else if (Result == 5)//第周数量上限
        {          
             TextLabel.Active.getTextLabel("27325");
        }
        else if (Result == 6)//金钱不足，购买失败
        {
            TextLabel.Active.getTextLabel("27326");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    //检查商店是否需要更新信息
    public static void checkGuildShop()
    {
        // Asks GuildStoreManager whether the new-store prompt should show, but only while a store
        // panel is active; otherwise the flag stays false.
        bool shouldShowGuildStoreHint = false;
        if (GuildStoreManager.Active != null )
        {
            shouldShowGuildStoreHint = GuildStoreManager.checkShouldShowNewGuildStorePrompt();
        }
    }


    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmBuyGuildShopItem();
    }
}
