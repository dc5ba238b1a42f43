/*
 * Handles the reply to an equipment refine request. Recv reads the result, equipment GUID, owner
 * object id and gold amount, then two arrays of MAX_MJLM_REFIN_NUM item ids and counts. On success
 * it shows the refined item and each returned item as rewards. Execute calls Recv, then
 * reinitialises and shows the refine panel on success, or shows a text notice for codes 1 to 9.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmEquipRefine : MessageStruct
{
	/// <summary>
	/// Sets how many id and count ints are read. Because it is a writable static, changing it
	/// alters the parse for every later message.
	/// </summary>
	public static  int MAX_MJLM_REFIN_NUM = 15;
	public int Result;
	public UInt64 m_EquipID;
    public uint m_ObjID;
	public int m_GoldNum;
	public List<int> m_ItemID = new List<int>();
	public List<int> m_ItemNum = new List<int>();

	public XCMjlmEquipRefine()
	{
	}
			
	public override void Recv(byte[] bytes, UInt32 offset)
	{
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		ReadInt(bytes, curPos, ref Result, out dataSize);
		curPos += dataSize;
		ReadUlong(bytes, curPos, ref m_EquipID, out dataSize);
		curPos += dataSize;
        ReadUint(bytes, curPos, ref m_ObjID, out dataSize);
        curPos += dataSize;
		ReadInt(bytes, curPos, ref m_GoldNum, out dataSize);
		curPos += dataSize;
		for (int i = 0; i < MAX_MJLM_REFIN_NUM; i++)
		{
			int num = 0;
			ReadInt(bytes, curPos, ref num, out dataSize);
			curPos += dataSize;
			m_ItemID.Add(num);
		}
		
		for (int i = 0; i < MAX_MJLM_REFIN_NUM; i++)
		{
			int num = 0;
			ReadInt(bytes, curPos, ref num, out dataSize);
			curPos += dataSize;
			m_ItemNum.Add(num);
		}
        if (Result == 0)
        {
            List<ClientDefine.S_Role> roles = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            ClientDefine.S_Item equip = null;
			
            // This is the same lookup as for enchanting. A non-zero m_ObjID searches that role's
            // slots 301 to 306 for the GUID, and the last match wins. Zero looks the GUID up in
            // the bag.
            if (m_ObjID > 0)
            {
                for (int i = 0; i < roles.Count; i++)
                {
                    if ((uint)roles[i].m_objID != m_ObjID)
                        continue;
                    for (int j = 301; j <= 306; j++)
                    {
                        if (roles[i].m_ItemMap.ContainsKey(j) && roles[i].m_ItemMap[j].m_itemGuid == m_EquipID)
                        {
                            equip = roles[i].m_ItemMap[j];
                        }
                    }
                }
            } else {
                equip = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(m_EquipID);
            }
			
            // The found item is shown as one unit of its equipment table id. Nothing is shown if
            // no item was found.
            if (equip != null)
			{
                GetItem.instance.get(equip.m_equip.m_tableID,1);
			}

            // Ids pair with counts by index, and ids of zero or less are skipped.
            for (int i = 0; i < MAX_MJLM_REFIN_NUM; i++)
			{
				if (m_ItemID[i] > 0)
				{
					GetItem.instance.get(m_ItemID[i], m_ItemNum[i]);
				}
			}
			
        }
	}
	/// <summary>
	/// The rewards are shown inside Recv, so they appear before the refine panel refresh below.
	/// </summary>
	public override void Execute(byte[] bytes, UInt32 offset)
	{
		Recv(bytes, offset);
		if (Result == 0)
		{
			Refine.Instance.InitData();
			Refine.Instance.ShowRefine();
			TextLabel.Active.getTextLabel ("27940");
		}
		else if (Result == 1)
		{
			TextLabel.Active.getTextLabel ("27941");
		}
		else if (Result == 2)
		{
			TextLabel.Active.getTextLabel ("27942");
		}
		else if (Result == 3)
		{
			TextLabel.Active.getTextLabel ("27943");
		}
        else if (Result == 4)
        {
			TextLabel.Active.getTextLabel ("27944");
        }
        else if (Result == 5)
        {
			TextLabel.Active.getTextLabel ("27945");
        }
        else if (Result == 6)
        {
			TextLabel.Active.getTextLabel ("27946");
        }
        else if (Result == 7)
        {
			TextLabel.Active.getTextLabel ("27947");
        }
        else if (Result == 8)
        {
            TextLabel.Active.getTextLabel ("27948");
        }
        else if (Result == 9)
        {
            TextLabel.Active.getTextLabel ("27949");
        }
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmEquipRefine();
	}
}
