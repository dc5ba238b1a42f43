/*
 * Decodes the reply to using an item and drives the bag, tips, use-item and role-level-up UI from
 * it, with Recv doing all the work. The item GUID, hero ID, new level and experience, the
 * fixed-length drop arrays and the item's table ID are written into the shared m_RoleLevelUp data
 * before the result code picks a UI path. On success the item table class chooses the message and
 * panel refresh, and each drop with a table row is shown. On failure a per-code label is shown,
 * and a class-701 item still syncs the role's level and experience.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmUseItem : MessageStruct
{
public int Result;
	
	
	public XCMjlmUseItem()
	{
	}

	public override  void  Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		// Result is read first but acted on only after the whole fixed-layout body is consumed, so
		// every field is read whatever the code.
		ReadInt(bytes, currPos, ref Result, out len);
		currPos += len; //据描述偏移量
		
		ReadUlong(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.ItemID, out len);
		currPos += len; //据描述偏移量
		
		ReadUint(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.HeroId, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleLevel, out len);
		currPos += len; //据描述偏移量
		
		ReadInt(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleExp, out len);
		currPos += len; //据描述偏移量

		// MAX_MJLM_DROP_NUM item IDs are followed by the same number of counts; both loops always
		// run the full length, so the offset stays aligned regardless of the values read.
		List<int> l_DropItemList = new List<int>();
		for(int i = 0;i < ClientDefine.MAX_MJLM_DROP_NUM;i++)
		{
			int id = 0;
			ReadInt(bytes, currPos, ref id, out len);
			currPos += len; //据描述偏移量
			// The shared lists are appended to without being cleared here, while the local lists
			// hold only this message's entries for the drop display below.
			ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.m_ItemTabID.Add(id);
			l_DropItemList.Add(id);
		}
		
		List<int> l_DropNumList = new List<int>();
		for(int i = 0;i < ClientDefine.MAX_MJLM_DROP_NUM;i++)
		{
			int num = 0;
			ReadInt(bytes, currPos, ref num, out len);
			currPos += len; //据描述偏移量
			ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.m_ItemNum.Add(num);
			l_DropNumList.Add(num);
		}

		ReadInt(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.m_itemTable, out len);
		currPos += len; //据描述偏移量
		
		if(Result == 0)
		{
			// A null lookup means the player no longer holds an item with this GUID. That decides
			// whether the use panel closes as empty or the bag filter is refreshed.
			ClientDefine.S_Item l_checkItem = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.ItemID);

			if (l_checkItem == null)
			{
				Tips.Active.Close();
				UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
				UseItem.Active.ItemIsNullClose();
				// In both branches the background ends up visible when the level-up panel is open
				// and the hero ID is nonzero.
				if (RoleLevelUp.Active != null && ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.HeroId > 0)
				{
					UIBagFuntionClick.Active.BackGround.gameObject.SetActive(true);
				}
			}
			else
			{
				UseItem.Active.Close();
				if (Bag.Active != null)
				{
					Bag.Active.UpdateFilter(Bag.Active.m_currFilter);
				}
				if (RoleLevelUp.Active != null && ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.HeroId > 0)
				{
					UIBagFuntionClick.Active.BackGround.gameObject.SetActive (true);
				}
			}
			
			if (RoleLevelUp.Active != null)
			{
				if (l_checkItem != null)
				{
					// The panel's item is replaced only when the lookup found one.
					RoleLevelUp.Active.m_itemData = l_checkItem;
				}
				RoleLevelUp.Active.RefreshProgressBar ();
				if (RoleLevelUp.Active.m_RoleLevelUpObj.Count > 0)
				{
					RoleExp mRoleExp = RoleLevelUp.Active.m_RoleLevelUpObj[RoleLevelUp.Active.m_CurrentIndex].GetComponent<RoleExp>();
					if (mRoleExp != null && ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.HeroId > 0)
					{
						mRoleExp.Item.SetActive (true);
						RoleLevelUp.Active.m_needUpdateRole = true;
						// When the item is gone, IsClickOne is forced true before the check that
						// follows.
						if (l_checkItem == null)
						{
							RoleLevelUp.Active.IsClickOne = true;
						}
						if (!RoleLevelUp.Active.IsClickOne)
						{
							mRoleExp.ClickOneHide();
						}
						else
						{
							mRoleExp.ClickOneHide();
						}				
					}
				}
			}

			// The class comes from the table ID in the message, not from the bag entry, so this
			// path still runs when the used item is no longer held.
			ItemData l_itemDataTable = DataTables.GetItemData( ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.m_itemTable);

			ClientDefine.S_Item l_checkItemTable = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)l_itemDataTable.m_ID);
			// Class 102 also closes the tips and hides the background, then shows the same level
			// message as class 101, formatted with the new role level.
			if(l_itemDataTable.m_ClassID == 102)
			{
				Tips.Active.Close();
				UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
			}

			if (l_itemDataTable.m_ClassID == 101 || l_itemDataTable.m_ClassID == 102)
			{
				TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000011"),ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleLevel.ToString()));
			}
			else if (l_itemDataTable.m_ClassID == 401)
			{
				TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000012"),ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleLevel.ToString()));
			}
			else if (l_itemDataTable.m_ClassID == 601)
			{
				// For classes 601 and 901 the message names the item that the table row's
				// m_ClassValue2 refers to, found by a second table lookup.
				ItemData l_itemData = DataTables.GetItemData(l_itemDataTable.m_ClassValue2);
				TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000013"),Global.GetString(l_itemData.m_Name)));

				if(Tips.Active)
				{				
					// ShouldCloseTips decides whether the bag action panel closes or the tips are
					// refreshed with the looked-up item.
					if(Tips.Active.ShouldCloseTips(l_checkItem))
					{
						UIBagFuntionClick.Active.Close();
					}
					else
					{
						Tips.Active.RefreshUI(l_checkItem);
					}
				}
				if(l_checkItemTable != null)
				{
					// Background visibility follows the held item with the same table ID: a count
					// of zero or more shows it, and a negative count hides it.
					if(l_checkItemTable.m_num >= 0)
					{
						UIBagFuntionClick.Active.BackGround.gameObject.SetActive(true);
					}
					else
					{
						UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
					}
				}
			}
			else if (l_itemDataTable.m_ClassID == 901)
			{
				ItemData l_itemData = DataTables.GetItemData(l_itemDataTable.m_ClassValue2);
				TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000013"),Global.GetString(l_itemData.m_Name)));
				
				if(Tips.Active)
				{					
					Tips.Active.RefreshUI(l_checkItem);
				}
				if(l_checkItemTable != null)
				{
					if(l_checkItemTable.m_num >= 0)
					{
						UIBagFuntionClick.Active.BackGround.gameObject.SetActive(true);
					}
					else
					{
						UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
					}
				}
			}
			else if (l_itemDataTable.m_ClassID == 801)
			{
				if(Tips.Active)
				{					
					Tips.Active.RefreshUI(l_checkItem);
				}
				if(l_checkItemTable != null)
				{
					if(l_checkItemTable.m_num >= 0)
					{
						UIBagFuntionClick.Active.BackGround.gameObject.SetActive(true);
					}
					else
					{
						UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
					}
				}
			}
			else if (l_itemDataTable.m_ClassID == 888)
			{
				TextLabel.Active.getTextLabel("28774");
			}
			else
			{
				TextLabel.Active.getTextLabel("27080");
			}
			// Drops whose ID has no item table row are skipped; the count at the same index in the
			// parallel list gives the amount shown.
			for(int i = 0; i < l_DropItemList.Count; i++)
			{
				ItemData l_tableData = DataTables.GetItemData(l_DropItemList[i]);
				if (l_tableData != null)
				{
					GetItem.instance.get(l_DropItemList[i], l_DropNumList[i]);
				}
			}
		}
		else if(Result == 1)
		{
			TextLabel.Active.getTextLabel("27081");	
		}
		else if(Result == 2)
		{
			// Code 2 looks the item up by GUID again to choose between the class-601 label, which
			// also closes the use panel, and the generic label.
			ClientDefine.S_Item l_item = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.ItemID);
			ItemData l_itemData = DataTables.GetItemData(l_item.m_tableID);
			if(l_itemData.m_ClassID == 601)
			{
				TextLabel.Active.getTextLabel("27082601");
				UseItem.Active.Close();
				Tips.Active.Close();
				UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
			}
			else
			{
				TextLabel.Active.getTextLabel("27082");
				Tips.Active.Close();
				UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
			}
		}
		else if(Result == 3)
		{
			TextLabel.Active.getTextLabel("27083");
		}
		else if(Result == 4)
		{
			TextLabel.Active.getTextLabel("27084");
			if (RoleLevelUp.Active != null && RoleLevelUp.Active.m_RoleLevelUpObj.Count > 0)
			{
				RoleExp mRoleExp = RoleLevelUp.Active.m_RoleLevelUpObj[RoleLevelUp.Active.m_CurrentIndex].GetComponent<RoleExp>();
				mRoleExp.Item.SetActive (false);
			}
		}
		else if(Result == 5)
		{
			TextLabel.Active.getTextLabel("27085");
		}
		else if(Result == 6)
		{
			TextLabel.Active.getTextLabel("27086");
		}
		else if(Result == 7)
		{
			TextLabel.Active.getTextLabel("27087");
		}
		else if(Result == 8)
		{
			TextLabel.Active.getTextLabel("27088");
		}
		else if(Result == 9)
		{
			TextLabel.Active.getTextLabel("27089");
		}
		else if( Result == 10)
		{
			TextLabel.Active.getTextLabel("28772");
		}
		else if(Result == 11)
		{
			TextLabel.Active.getTextLabel("28773");
		}
		// For every nonzero code, including codes with no label, a class-701 item still copies the
		// returned level and experience into the matching role, provided the role exists and the
		// level is positive.
		if (Result != 0)
		{
			ItemData l_itemDataTable = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.m_itemTable);
			if(l_itemDataTable !=null && l_itemDataTable.m_ClassID == 701)
			{
				ClientDefine.S_Role l_role = ClientDataManager.CurrNewPlayerData.GetRoleByObjID((int)ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.HeroId);
				if (l_role != null && ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleLevel > 0)
				{
					// The casts match the role record's field types, ulong for experience and
					// short for level.
					l_role.m_exp = (ulong)ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleExp;
					l_role.m_level = (short)ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleLevel;
				}
			}
		}
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmUseItem();
	}
}
