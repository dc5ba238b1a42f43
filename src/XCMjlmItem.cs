/*
 * Decodes one item update (GUID, table ID, count, position) and moves the item between the
 * player's equipped list and bag by its position. Execute then refreshes each open panel whose
 * icons, costs or red-point hints depend on items. Each refresh is guarded by a null check on the
 * panel's active instance, so closed panels are skipped.
 */
using UnityEngine;

using UnityNetwork;

using static ClientDefine;
using CombatJson;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class XCMjlmItem : UnityNetwork.MessageStruct
{
	public XCMjlmItem()
	{
	}

    public override void Recv(byte[] bytes, uint offset)
	{
        uint pos = offset;
        uint size = 0;

        S_Item item = new S_Item();

        ReadUlong(bytes, pos, ref item.m_itemGuid, out size);
        pos += size;

        ReadInt(bytes, pos, ref item.m_tableID, out size);
        pos += size;

        ReadInt(bytes, pos, ref item.m_num, out size);
        pos += size;

        // The position read here picks the branch below. Positions 301 to 306 inclusive count as
        // equipped: the item is added to the equipped list and removed from the bag by GUID. Any
        // other position adds it to the bag and removes it from the equipped list.
        ReadShort(bytes, pos, ref item.m_pos, out size);
        pos += size;

        //装备
        if (item.m_pos >= 301 && item.m_pos <= 306)
        {
            ClientDataManager.CurrNewPlayerData.AddItemToEquipedList(item);
            ClientDataManager.CurrNewPlayerData.DeleteEquipFromBag(item.m_itemGuid);
        }
        //考虑道具在背包/装备状态
        else
        {
            ClientDataManager.CurrNewPlayerData.AddItemToBag(item);
            ClientDataManager.CurrNewPlayerData.DeleteItemFromEquipedList(item.m_itemGuid);
        }

	    Debug.Log("XCMjlmItem message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{	
        Recv(bytes,offset);

        TopIconScale.recalculateTopIcon();

        TopIconScaleNew.recalculateTopIcon();
        
        if (null != ClientDataManager.CurrNewPlayerData.myEffectslist)
        {
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.myEffectslist.Count; ++i)
            {
                if (ClientDataManager.CurrNewPlayerData.myEffectslist[i] == null)
                {
                    continue;
                }

                // Only the first non-null effect object whose TopIconScaleNew has the Beer
                // function is recalculated, because the loop breaks there.
                TopIconScaleNew effecttopscale = ClientDataManager.CurrNewPlayerData.myEffectslist[i].GetComponent<TopIconScaleNew>();
                if (effecttopscale != null && effecttopscale.m_FuntionType == TopIconScaleNew.ActorFuntion.Beer)
                {
                    effecttopscale.NewrecalculateTopIcon();
                    break;
                }
            }
        }
        if (ShopPanel.instance != null&&ShopPanel.instance.sc!=null)
        {
            ShopPanel.instance.sc.refreshChestCost();
        } 
        if (null != Combine.Active)
        {
            Combine.Active.TuZhiNum();
            Combine.Active.RefreshMaterialNum();
            Combine.Active.ShowRedPoint();
        }
        if (null != Promote.Active)
        {
            Promote.Active.ShowNeedRuneItem(Promote.Active.m_CurrentIndex);
        }
        if (null != RoleInfo.Active)
        {
            RoleInfo.Active.CanShowRedPoint();
            List<S_Role> list=ClientDataManager.CurrNewPlayerData.m_sRoleList;
            // If the panel's selected role index is past the end of the role list, Execute returns
            // here, which also skips the main-city refresh below.
            if(RoleInfo.Active.m_currRoleIndex>= list.Count)
            {
                return;
            }
            S_Role role=list[RoleInfo.Active.m_currRoleIndex];
            RoleInfo.Active.checkTalentButtonRed(role);
        }
        if (null != UIMainCity.Active)
        {
            // activeSelf is read again before each check, so once the new-equip icon is active the
            // remaining checks are skipped. checkFreeChestIcon runs either way.
            if (UIMainCity.Active.NewEquipIcon.activeSelf == false)
            {
                UIMainCity.Active.CheckPromoteRed();
            }
            if (UIMainCity.Active.NewEquipIcon.activeSelf == false)
            {
                UIMainCity.Active.CheckTalentRed();
            }
            if (UIMainCity.Active.NewEquipIcon.activeSelf == false)
            {
                UIMainCity.Active.CheckSkillRed();
            }
            if (UIMainCity.Active.NewEquipIcon.activeSelf == false)
            {
               UIMainCity.Active.CheckGemRed();
            }
            UIMainCity.Active.checkFreeChestIcon();
        }
	}
	
	public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmItem();
    }
}
