/*
 * Builds request message 1538: an InstanceID, then one int for each entry of RoleObjIDList, with
 * no count in front. The receiver therefore has to know how many ids follow. Send writes whatever
 * the list holds at that moment, so FillRoleObjID has to run first if the current formation is to
 * be included.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class CXCanInstance : MessageStruct
{
	public ObscuredInt InstanceID;
    public List<uint> RoleObjIDList = new List<uint>();

	public CXCanInstance()
	{	
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1538;       //扫荡副本
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        var bodySize = offset;
        {
            uint pos = 0;
            // InstanceID is an ObscuredInt. It reaches WriteInt through that type's implicit
            // conversion to int.
            WriteInt(bytes, bodySize, InstanceID, out pos);
            bodySize += pos;
        }

        for (int i = 0; i < RoleObjIDList.Count; i++)
        {
            uint pos = 0;
            // Each uint id is cast to int, which keeps its bit pattern on the wire.
            WriteInt(bytes, bodySize, (int)RoleObjIDList[i], out pos);
            bodySize += pos;
        }
        return bodySize;
	}

    //当前阵型人物排序用整数补齐
    public void FillRoleObjID()
    {
        // Adds one id for each formation slot, up to Global.MAX_ROLE_POS_FORMATION slots, and adds
        // 0 for an empty slot. The list is not cleared first, so a second call appends another
        // full set after the first one.
        ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
        int i = 0;
        foreach (var item  in formation.unitMap.Values)
        {
            if (i < Global.MAX_ROLE_POS_FORMATION)
            {
                if (item != null)
                {
                    RoleObjIDList.Add((uint)item.m_objID);
                }
                else
                {
                    RoleObjIDList.Add(0);
                }
            }
            ++i;
        }
    }
}
