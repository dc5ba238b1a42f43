/*
 * Handles the reply to strengthening all of a hero's equipment at once. Recv reads the result, the
 * hero's object id and three blocks of six values (equipment ids, levels before and levels after)
 * into the shared m_StrAllEquip record, clearing each list before refilling it. On result 0 it
 * writes each new level onto the matching equipped item of that hero and refreshes the role info
 * and main city panels. Results 1 to 5 show a prompt, or a gold-buying message box for result 2,
 * and refresh the one-click animation state.
 */
using UnityEngine;

using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// XCMjlmStrengthenRoleAllEquip. 对话包
/// </summary>
public class XCMjlmStrengthenRoleAllEquip : UnityNetwork.MessageStruct
{	
	public int Result;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	public XCMjlmStrengthenRoleAllEquip()
	{
	}	
	
	/// <summary>
	/// 接收并解析消息
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
		uint currentOffset = offset;
		uint size = 0;
		
		ReadInt(bytes, currentOffset, ref Result, out size);
		currentOffset += size;
		
		//要强化的武将的objID
		ReadUint(bytes, currentOffset, ref ClientDataManager.CurrNewPlayerData.m_StrAllEquip.ObjID, out size);
		currentOffset += size;
		
		//装备的ID
		ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Clear();
		// Each block has exactly six entries and the three blocks stay aligned, so index i in
		// every list refers to the same piece of equipment.
		for(int i = 0; i < 6; i ++)
		{
			ulong equipID = 0;
			ReadUlong(bytes, currentOffset, ref equipID, out size);
			currentOffset += size;
			ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Add(equipID);
		}
		
		//强化前的等级
		ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef.Clear();
		for(int i = 0; i < 6; i ++)
		{
			int nLv = 0;
			ReadInt(bytes, currentOffset, ref nLv, out size);
			currentOffset += size;
			ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelBef.Add(nLv);
		}
		
		//强化成功后的等级
		ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent.Clear();
		for(int i = 0; i < 6; i ++)
		{
			int nLv = 0;
			ReadInt(bytes, currentOffset, ref nLv, out size);
			currentOffset += size;
			ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent.Add(nLv);
		}
		
		if(Result == 0)
		{
			//强化成功，修改武将数据
			ClientDefine.S_Item sItem = null;			
			// The unsigned object id is narrowed to int for the role lookup.
			int nObjID = (int)ClientDataManager.CurrNewPlayerData.m_StrAllEquip.ObjID;
			ClientDefine.S_Role sRole = ClientDataManager.CurrNewPlayerData.GetRoleByObjID(nObjID);
			
			for(int i = 0; i < ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID.Count; i ++)
			{
				// An id of 0 marks an empty entry and is skipped.
				if (ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i] <= 0)
				{
					continue;
				}
				ulong equipID = ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipID[i];
				
				// Searches the hero's slots from hand to treasure for the item with this guid and
				// stops at the first match.
				for (int j = (int)ClientDefine.SLOT_INDEX.TYPE_HAND; j <= (int)ClientDefine.SLOT_INDEX.TYPE_TREASURE; j ++)
				{
					if (sRole.m_ItemMap.ContainsKey(j))
					{
						if (sRole.m_ItemMap[j].m_itemGuid == equipID)
						{
							sItem = sRole.m_ItemMap[j];
							// Takes the level at the same index i from the after-strengthening
							// list.
							sItem.m_equip.m_level = ClientDataManager.CurrNewPlayerData.m_StrAllEquip.m_EquipLevelCurrent[i];
							break;
						}
					}
				}
			}

			if (RoleInfo.Active != null)
			{
				RoleInfo.Active.UpdateData();
				
				//判断是否显示动画
				RoleInfo.Active.CanShowStrengthAllEquipAnimate();
				//刷新装备强化的红点提示
				RoleInfo.Active.CanShowRedPoint();
			}
			
			// Total equipment power is recomputed after the panel has updated its data.
			if (RoleInfo.Active != null) RoleInfo.Active.CalculateTotalEquipFight();
			
			//刷新主城队伍按钮
			if(UIMainCity.Active)
			{
				UIMainCity.Active.CheckEquipStrengthenRed();
			}
		}
		else if(Result == 1)
		{
			TextLabel.Active.getTextLabel("27291");
			//禁用一键强化图标
			RoleInfo.Active.CanShowStrengthAllEquipAnimate();
		}
		else if(Result == 2)
		{
			MsgBox.Active.getMsgBox("1000013", MsgBox.MsgBoxType.BuyGold);
			//禁用一键强化图标
			RoleInfo.Active.CanShowStrengthAllEquipAnimate();
		}
		else if(Result == 3)
		{
			TextLabel.Active.getTextLabel("27293");
			//禁用一键强化图标
			RoleInfo.Active.CanShowStrengthAllEquipAnimate();
		}
		else if(Result == 4)
		{
			TextLabel.Active.getTextLabel("27294");
			//禁用一键强化图标
			RoleInfo.Active.CanShowStrengthAllEquipAnimate();
		}
		else if(Result == 5)
		{
			TextLabel.Active.getTextLabel("27295");
			//禁用一键强化图标
			RoleInfo.Active.CanShowStrengthAllEquipAnimate();
		}
		
		Debug.Log("XCMjlmStrengthenRoleAllEquip message");
	}
	
	/// <summary>
	/// 执行
	/// </summary>	
	public override void Execute (byte[] bytes, uint offset)
	{
		this.Recv (bytes, offset);
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCMjlmStrengthenRoleAllEquip();
	}
}
