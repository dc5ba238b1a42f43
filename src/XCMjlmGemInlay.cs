/*
 * Handles the reply to setting a gem into equipment and shows the stats it adds. Recv reads the
 * result, slot, equipment guid, owner object id, gem guid and table id. On success Execute locates
 * the item the same way gem removal does, refreshes and closes the gem view, then reads the gem's
 * table row and shows one floating label per stat it grants. The main-city red-dot check runs on
 * every success, whether or not the item was found. Each listed failure code shows its own error
 * string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGemInlay : MessageStruct
{
    public int Result;
    public int Pos;
    public ulong EquipID;
    public uint ObjID;
    public ulong GemID;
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

        ReadUlong(bytes, pos, ref GemID, out bytesRead);
        pos += bytesRead;

        ReadInt(bytes, pos, ref TableID, out bytesRead);
        pos += bytesRead;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_SUCCESS)
        {
            //成功的信息提示
            //刷新装备
            S_Item _Equip = null;

            // A nonzero ObjID narrows the search to that role's equip slots from weapon through
            // foot. Zero falls back to a guid lookup across the player's items.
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

            //处理
            if (EquipP.Active != null && _Equip != null)
            {
                EquipP.Active.BaoShiRefreshEquipInfo(_Equip, true);
                EquipP.Active.BaoShiCloseClick(null);
            }

            // TableID from the reply selects the gem definition. A missing row skips every stat
            // label but not the red-dot check below.
            GemData gemData = DataTables.GetGemData(TableID);
            if (gemData != null)
            {
                // Adds up each stat amount times its attribute's fight-value factor. For example,
                // AttNum1 10 with factor 3 plus AttNum2 5 with factor 2 gives 30 + 10 = 40.
                int addFightPower = 0;

                AttrEnumData attrSubData1 = DataTables.GetAttrEnumData(gemData.AttIndex1);
                if (attrSubData1 != null)
                {
                    addFightPower += gemData.AttNum1 * attrSubData1.m_FightValueParam;
                    // The label text is the localised attribute name followed by " +" and the
                    // amount, so an amount of 10 ends in " +10".
                    TextLabel.Active.NewFastTextLabel(Global.GetString(attrSubData1.m_EnumExplain) + " +" + gemData.AttNum1.ToString());
                }
                // The second attribute is checked on its own, so a gem with only one valid
                // attribute still shows one label.
                AttrEnumData attrSubData2 = DataTables.GetAttrEnumData(gemData.AttIndex2);
                if (attrSubData2 != null)
                {
                    addFightPower += gemData.AttNum2 * attrSubData2.m_FightValueParam;
                    TextLabel.Active.NewFastTextLabel(Global.GetString(attrSubData2.m_EnumExplain) + " +" + gemData.AttNum2.ToString());
                }
            }
            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.CheckGemRed();  //检查宝石红点
            }
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_POSERROR)
        {  //失败的信息提示
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28231"));
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_ALREADYHAVE)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28232"));
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_KNAPISFULL)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28233"));
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_EQUIPERROR)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28234"));
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_GEMPOSERROR)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28235"));
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_NOSILVER)
        {
            // Uses the same error key as the silver failure in gem removal.
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28230"));
        }
        else if (Result == (int)E_GEM_INLAY_RESULT.E_GEM_INLAY_RESULT_VIPLEVEL)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28236"));
        }
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmGemInlay();
    }
}
