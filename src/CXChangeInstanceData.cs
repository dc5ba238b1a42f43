/*
 * Builds request message 1537: an int instance id, the ObscuredShort star value, then one int for
 * each RoleObjIDList entry with no count prefix. FillRoleObjID rebuilds that list from the
 * player's current formation. It has to be called before Send for the ids to be part of the body.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

using CodeStage.AntiCheat.ObscuredTypes;

public class CXChangeInstanceData : MessageStruct
{

    public int m_InstanceID;
    public ObscuredShort m_Star;
    public List<uint> RoleObjIDList = new List<uint>();

	public CXChangeInstanceData()
	{
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1537;

	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        WriteInt(bytes, bodySize, this.m_InstanceID, out pos);
        bodySize += pos;
        // m_Star is an ObscuredShort and is converted implicitly to short for the write.
        WriteShort(bytes, bodySize, this.m_Star, out pos);
        bodySize += pos;
 
        for (int i = 0; i < RoleObjIDList.Count; i++)
        {
            WriteInt(bytes, bodySize, (int)RoleObjIDList[i], out pos);
            bodySize += pos;
        }

        
        return bodySize;
        
	}

    //当前阵型人物排序用整数补齐
    public void FillRoleObjID()
    {
        // When there is no current formation, this returns early and leaves RoleObjIDList exactly
        // as it was.
        ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
        if (formation == null)
        {
            return;
        }
        int i = 0;
        // Clearing here means repeated calls replace the ids instead of appending to them.
        RoleObjIDList.Clear();
        // Slots past Global.MAX_ROLE_POS_FORMATION are skipped but still counted by i. Empty slots
        // become 0, so each id keeps its slot position.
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
