/*
 * Reads the state of every shop. The message starts with a shop count; each shop then has a type,
 * a refresh count, a free refresh count and MAX_MJLM_SHOP_ITEM_NUM item records of nine ints each.
 * Each shop is stored in m_allShopInfo under its type, replacing any earlier entry. Afterwards the
 * free refresh count of the shop stored under type 0 is saved to PlayerPrefs as "ShopTopIcon", or
 * 0 is saved when no shops were sent.
 */
using static ClientDefine;
using UnityNetwork;
using UnityEngine;

public class XCMjlmAllShopInfo : MessageStruct
{
    public XCMjlmAllShopInfo() { }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint uiOffSet = offset;
        uint MoveStep = 0;

        // The count is written straight into the shared shop data, and the loop below has no upper
        // cap on it.
        this.ReadInt(bytes, uiOffSet, ref ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_ShopNum, out MoveStep);
        uiOffSet += MoveStep;

        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_ShopNum; i++)
        {
            S_ShopInfo shopInfo = new S_ShopInfo();
            this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopType, out MoveStep);
            uiOffSet += MoveStep;

            this.ReadInt(bytes, uiOffSet, ref shopInfo.m_RefreshNum, out MoveStep);
            uiOffSet += MoveStep;

            //商品免费刷新次数
            this.ReadInt(bytes, uiOffSet, ref shopInfo.m_RefreshFree, out MoveStep);
            uiOffSet += MoveStep;

            // Every item slot is read whether or not the shop uses it, because the item array has
            // a fixed size on the wire.
            for (int j = 0; j < ClientDefine.MAX_MJLM_SHOP_ITEM_NUM; j++)
            {
                // If m_ShopItem already holds the full number of entries, entry j is overwritten
                // in place. Otherwise a new item is read and appended. Either way exactly nine
                // ints are consumed per slot.
                if (shopInfo.m_ShopItem.Count >= ClientDefine.MAX_MJLM_SHOP_ITEM_NUM)
                {
                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nItemTableID, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nBuyType, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nItemID, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nNum, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nShopType, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nMoneyType, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nPriceCut, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nPrice, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopInfo.m_ShopItem[j].m_nVipLimit, out MoveStep);
                    uiOffSet += MoveStep;
                }
                else
                {
                    S_MjlmShopItem shopItem = new S_MjlmShopItem();

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nItemTableID, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nBuyType, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nItemID, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nNum, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nShopType, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nMoneyType, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nPriceCut, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nPrice, out MoveStep);
                    uiOffSet += MoveStep;

                    this.ReadInt(bytes, uiOffSet, ref shopItem.m_nVipLimit, out MoveStep);
                    uiOffSet += MoveStep;

                    shopInfo.m_ShopItem.Add(shopItem);
                }
            }

            // The shop is stored by its type, not by its position in the message.
            ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[shopInfo.m_ShopType] = shopInfo;


        }


        if (ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_ShopNum > 0)
        {
            // The saved value comes from the shop stored under type 0, not from the first shop in
            // the message.
            PlayerPrefs.SetInt("ShopTopIcon", ClientDataManager.CurrNewPlayerData.m_AllShopInfo.m_allShopInfo[0].m_RefreshFree);
        }
        else
        {
            PlayerPrefs.SetInt("ShopTopIcon", 0);
        }
        
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        this.Recv(bytes, offset);
    }
    public static MessageStruct Clone()
    {
        return new XCMjlmAllShopInfo();
    }
}
