/*
 * Handles the reply to removing a gem from equipment. Recv reads the result, slot position,
 * equipment guid, owner object id and table id, in that order. On success Execute finds the
 * affected item, then refreshes the equipment panel's gem view and the red-dot markers on the main
 * city and role screens. A nonzero object id sends the search into that role's equip slots, and
 * zero sends it to the player's general item store by guid. Each listed failure code shows an
 * error string.
 */
using UnityEngine;
using System.Collections.Generic;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGemDismantle : MessageStruct
{
    /// <summary>
    /// Result is decoded as an int here, while the chat and bounty replies use a short, so the
    /// width differs per message.
    /// </summary>
    public int Result;
    public int Pos;
    public ulong EquipID;
    public uint ObjID;
    public int TableID;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;

        ReadInt(bytes, pos, ref Result, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref Pos, out bytesRead);
        pos += bytesRead;

        ReadUlong(bytes, pos, ref EquipID, out bytesRead);
        pos += bytesRead;

        ReadUint(bytes, pos, ref ObjID, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref TableID, out bytesRead);
        pos += bytesRead;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == (int)E_GEM_DISMANTLE_RESULT.E_GEM_DISMANTLE_RESULT_SUCCESS)
        {
            S_Item _Equip = null;

            // For example, ObjID 5 selects the role whose m_objID is 5, then checks its slots from
            // weapon through foot for EquipID. ObjID 0 skips the roles entirely.
            if (ObjID > 0)
            {
                List<S_Role> roleDatas = ClientDataManager.CurrNewPlayerData.m_sRoleList;
                S_Role curRoleData = null;
                for (int i = 0; i < roleDatas.Count; ++i)
                {
                    if (roleDatas[i].m_objID == ObjID)
                    {
                        curRoleData = roleDatas[i];
                        break;
                    }
                }
                if (curRoleData != null)
                {
                    // Slot keys are walked as a contiguous int range between the two enum values,
                    // and a missing key is simply skipped.
                    for (int i = (int)equipBelongRole.eEquip_Weapon; i <= (int)equipBelongRole.eEquip_Foot; ++i)
                    {
                        if (curRoleData.m_ItemMap.ContainsKey(i))
                        {
                            if (curRoleData.m_ItemMap[i].m_equip.m_itemGuid == EquipID)
                            {
                                _Equip = curRoleData.m_ItemMap[i];
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                _Equip = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(EquipID);
            }
            // If no matching item was found, nothing is refreshed, not even the red-dot checks,
            // since they sit inside this block.
            if (EquipP.Active != null && _Equip != null)
            {
                EquipP.Active.BaoShiRefreshEquipInfo(_Equip, true);
                EquipP.Active.RefreshBaoshiChangList();
                if (UIMainCity.Active != null)
                {
                    UIMainCity.Active.CheckGemRed();  //检查宝石红点
                }
                if (RoleInfo.Active != null)
                {
                    RoleInfo.Active.CanShowRedPoint();
                    RoleInfo.Active.EquipRedPoint();
                }
            }
        }
        else if (Result == (int)E_GEM_DISMANTLE_RESULT.E_GEM_DISMANTLE_RESULT_POSERROR)
        {//失败的信息提示
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28228"));
        }
        else if (Result == (int)E_GEM_DISMANTLE_RESULT.E_GEM_DISMANTLE_RESULT_NOCONTAINTER)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28229"));
        }
        else if (Result == (int)E_GEM_DISMANTLE_RESULT.E_GEM_DISMANTLE_RESULT_NOSILVER)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28230"));
        }
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmGemDismantle();
    }
}
