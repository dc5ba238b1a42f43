/*
 * Removes one item, identified by a 64-bit GUID, from the player's bag and refreshes whichever
 * panels are open. All the work happens in Recv; Execute just calls it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmDeleteItem : MessageStruct
{
	public UInt64 ItemID;

	public XCMjlmDeleteItem()
	{

	}

	public override void Recv(byte[] bytes, UInt32 offset)
	{
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		ReadUlong(bytes, curPos, ref ItemID, out dataSize);
		curPos += dataSize;

		// The item map is fetched before the deletion, but the category-3 check below reads it
		// after DeleteItemFromBag has run.
		Dictionary<int, ClientDefine.S_ItemsType> outMap= ClientDataManager.CurrNewPlayerData.m_sItemMap;
		ClientDataManager.CurrNewPlayerData.DeleteItemFromBag(ItemID);
        if (Bag.Active != null)
        {
            Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
        }
        // When category 3 exists with MaxPosNum at or below zero and the combine panel is closed,
        // the method returns early. This skips the main-city red-dot checks and the log.
        if ((outMap.ContainsKey(3) && outMap[3].MaxPosNum <= 0) && Combine.Active == null)
        {
            return;
        }
        if (Combine.Active != null)
        {
            Combine.Active.TuZhiNum();
        }
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.CheckEquipRed();
            UIMainCity.Active.CheckTalentRed();
        }
		Debug.Log("XCMjlmDeleteItem message");
	}

	public override void Execute(byte[] bytes, UInt32 offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmDeleteItem();
	}
}
