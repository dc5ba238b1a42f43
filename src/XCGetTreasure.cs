/*
 * Decodes the reply to a treasure claim: a result code, a type, five item IDs and five amounts. On
 * success with the shop panel open, it passes the rewards to that panel and rechecks the main-city
 * free chest icon. Otherwise it may show a message and tells the shop panel the claim failed.
 * Execute calls Recv first, so the parsed fields are ready before any branch runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class XCGetTreasure : UnityNetwork.MessageStruct
{
    const int MAX_MJLM_TREASURE_ITEM_NUM = 5;
    private int result;

    private short type;

    private List<ulong> itemIDs;
    private List<int> itemCounts;

    public enum Result
    {
        success = 0,
        failed,
        max,
    }

    public XCGetTreasure()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        itemIDs = new List<ulong>();
        itemCounts = new List<int>();

        uint byteOffset = offset;
        uint count = 0;

        ReadInt(bytes, byteOffset, ref result, out count);
        byteOffset += count;

        ReadShort(bytes, byteOffset, ref type, out count);
        byteOffset += count;

        // Zero IDs and zero amounts are dropped from their lists separately. Position i in itemIDs
        // pairs with position i in itemCounts only when the zeros sit in the same slots of both
        // arrays.
        for (int i = 0; i < MAX_MJLM_TREASURE_ITEM_NUM; i++)
        {
            ulong itemID = 0;
            ReadUlong(bytes, byteOffset, ref itemID, out count);
            byteOffset += count;

            if (itemID != 0)
                itemIDs.Add(itemID);
        }

        for (int i = 0; i < MAX_MJLM_TREASURE_ITEM_NUM; i++)
        {
            int count_ = 0;
            ReadInt(bytes, byteOffset, ref count_, out count);
            byteOffset += count;

            if (count_ != 0)
                itemCounts.Add(count_);
        }

        Debug.Log(string.Format("rcvd get treasure msg, result: {0}, type: {1}", result, type));
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        // A result of 0 with no shop panel open falls to the else branch. There it matches neither
        // message code, and with no panel it does nothing.
        if (result == (int)Result.success && ShopPanel.instance != null)
        {
            ShopPanel.instance.didGetReward(itemIDs, itemCounts);

            if (UIMainCity.Active != null)
                UIMainCity.Active.checkFreeChestIcon();
        }
        else
        {
            if (result == 2)
                MsgBox.Active.getMsgBox("1000013", MsgBox.MsgBoxType.BuyGold);
            else if (result == 3)
                TextLabel.Active.getTextLabel("treasure_not_enough_currency");

            if (ShopPanel.instance != null)
                ShopPanel.instance.failedGetReward();
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCGetTreasure();
    }
}
