/*
 * Defines the client's request messages for many game features, plus handlers for the
 * payment-related replies. Each request class holds its fields, sets its id in SetHeaderData, and
 * writes the fields in Send at the caller's offset, returning the end offset. Each reply class
 * reads its body in Recv and acts on it in Execute, which calls Recv first. The goods-list reply
 * fills the shared ChargeInfo catalogue, which the order-id reply later searches by product ID.
 * CXMjlmUseItem.use shows the send order: fill the fields, call SetHeaderData, then hand the
 * message to ClientDataManager.SendGamePacket.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityNetwork;
using UnityEngine;
using static ClientDefine;

public class CXMjlmGuildSkillInfo : MessageStruct
{
    public CXMjlmGuildSkillInfo()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1642;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        // The body is empty: returning offset unchanged means only the message id identifies the
        // request.
        uint pos = offset;
        return pos;
    }

}

public class CXMjlmGuildSkillLevelUp : MessageStruct
{
    public int ProfessionID;
    public int SkillID;
    public CXMjlmGuildSkillLevelUp()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1643;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The profession id goes first and the skill id second; fields are told apart only by
        // their position.
        WriteInt(bytes, pos, ProfessionID, out _size);   //int         技能职业ID
        pos += _size;
        WriteInt(bytes, pos, SkillID, out _size);   //int         技能ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmGuildTaskBegin : MessageStruct
{
    public int TaskID;
    public CXMjlmGuildTaskBegin()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1672;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, TaskID, out _size);   //int      任务ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmItemDecompose : MessageStruct
{
    public int m_ItemType;
    public int m_IsAllDecompose;
    /// <summary>
    /// Send writes this count exactly as the caller set it and does not derive it from either list.
    /// </summary>
    public int m_ItemIDNum;
    /// <summary>
    /// Send writes every id in this list right after the count, then every entry of m_ItemNumList.
    /// The body therefore holds all ids before all amounts rather than id and amount pairs.
    /// </summary>
    public List<ulong> m_ItemIDlist = new List<ulong>();
    public List<int> m_ItemNumList = new List<int>();
    public CXMjlmItemDecompose()
    {
            
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1698;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_ItemType, out _size);   //int      道具类型
        pos += _size;
        // The type and the all-flag are two ints that come before both lists.
        WriteInt(bytes, pos, m_IsAllDecompose, out _size); //int      是否全部分解
        pos += _size;
        WriteInt(bytes, pos, m_ItemIDNum, out _size); //int      道具ID数量
        pos += _size;
        // Example: with two ids and two amounts, the body after the three ints is id1, id2, n1,
        // n2.
        for (int i = 0; i < m_ItemIDlist.Count; i++) {
            WriteUlong(bytes, pos, m_ItemIDlist[i], out _size);   //unsigned long      道道具ID
            pos += _size;
        }
        for (int i = 0; i < m_ItemNumList.Count; i++) {
            WriteInt(bytes, pos, m_ItemNumList[i], out _size);   //int      分解数量
            pos += _size;
        }

        return pos;
    }

}

public class CXMjlmOpenActivity : MessageStruct
{
    public int ActivityID;
    public CXMjlmOpenActivity()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1696;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, ActivityID, out _size);   //int      活动ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmPrivateChatRecord : MessageStruct
{
    public ulong m_PlayerID;//unsigned long
    public CXMjlmPrivateChatRecord()
    {
            
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1708;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, m_PlayerID, out _size);   //unsigned long      玩家ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmRankPlayerInfo : MessageStruct
{
    public ulong PlayerGUID;//uint64_t
    public int Shuju;//int32_t
    public byte  RankType;//uint8_t
    public CXMjlmRankPlayerInfo()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1636;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        // The fields go as a 64-bit unsigned id, a 32-bit int, then one byte for the kind.
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, PlayerGUID, out _size);   //uint64_t         玩家ID 
        pos += _size;
        WriteInt(bytes, pos, Shuju, out _size);   //int32_t         数据 
        pos += _size;
        WriteByte(bytes, pos, RankType, out _size);   //uint8_t         排行榜类型 
        pos += _size;

        return pos;
    }

}

public class CXMjlmRedPacket : MessageStruct
{
    public CXMjlmRedPacket()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1734;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        return pos;
    }

}

public class CXMjlmRedPacketReceive : MessageStruct
{
    public ulong PacketID;
    public CXMjlmRedPacketReceive()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1735;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, PacketID, out _size);   //uint64_t         红包ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmRefreshShopInfo : MessageStruct
{
    public int m_ShopType;
    public CXMjlmRefreshShopInfo()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1562;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_ShopType, out _size);   //int      商店类型
        pos += _size;

        return pos;
    }

}

public class CXMjlmRemoveAddressBook : MessageStruct
{
    public ulong m_PlayerID;//uint64_t
    public byte m_IsPullBlack; //uint8_t
    public CXMjlmRemoveAddressBook()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1706;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, m_PlayerID, out _size);   //uint64_t         玩家ID
        pos += _size;
        WriteByte(bytes, pos, (byte)m_IsPullBlack, out _size);   //uint8_t         是否拉黑
        pos += _size;

        return pos;
    }

}

public class CXMjlmResolveItem : MessageStruct
{
    public ulong ItemID;
    public CXMjlmResolveItem()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1570;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, ItemID, out _size);   //uint64_t         道具guid
        pos += _size;

        return pos;
    }

}

public class CXMjlmRoleDecompose : MessageStruct
{
    public int m_RoleTabID;
    public CXMjlmRoleDecompose()
    {
            
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1699;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_RoleTabID, out _size);   //int      角色表ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmSaleItem : MessageStruct
{
    public ulong ItemID;//uint64_t
    public int Num;//int32_t
    public CXMjlmSaleItem()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1569;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The guid is written as a 64-bit unsigned value and the count as a signed int.
        WriteUlong(bytes, pos, ItemID, out _size);   //uint64_t         道具guid
        pos += _size;
        WriteInt(bytes, pos, Num, out _size);   //int32_t         数量
        pos += _size;

        return pos;
    }

}

public class CXMjlmShopBuy : MessageStruct
{
    public int m_ShopType;
    public int m_ItemTableID;//int32_t
    public int Num;//int32_t
    public CXMjlmShopBuy()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1563;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // Three ints go in the order shop type, table id, count.
        WriteInt(bytes, pos, m_ShopType, out _size);   //int      商店类型 
        pos += _size;
        WriteInt(bytes, pos, m_ItemTableID, out _size);   //int32_t         物品表ID
        pos += _size;
        WriteInt(bytes, pos, Num, out _size);   //int32_t         数量
        pos += _size;

        return pos;
    }

}

public class CXMjlmShopInfo : MessageStruct
{
    public int m_ShopType;
    public CXMjlmShopInfo()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1561;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_ShopType, out _size);   //商店类型
        pos += _size;

        return pos;
    }

}

public class CXMjlmStrengthenRoleAllEquip : MessageStruct
{
    /// <summary>
    /// This object id is unsigned 32-bit and is written with WriteUint, unlike the signed int ids
    /// used in most other requests here.
    /// </summary>
    public uint ObjID;//uint32_t
    public CXMjlmStrengthenRoleAllEquip()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1591;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteUint(bytes, pos, ObjID, out _size);   //uint32_t         对象ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmTalentAttrLevelUp : MessageStruct
{
    public int m_AttrIndex;
    public int m_HeroTabID;
    public CXMjlmTalentAttrLevelUp()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1686;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The attribute index is written before the hero table id.
        WriteInt(bytes, pos, m_AttrIndex, out _size);   //int      属性下标
        pos += _size;
        WriteInt(bytes, pos, m_HeroTabID, out _size);   //int      英雄表ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmTaskNeedDiamond : MessageStruct
{
    public int TaskID;
    public CXMjlmTaskNeedDiamond()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1679;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, TaskID, out _size);   //int      任务ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmTurnTable : MessageStruct
{
    public CXMjlmTurnTable()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1731;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        return pos;
    }

}

public class CXMjlmTurnTableLuck : MessageStruct
{
    public CXMjlmTurnTableLuck()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1733;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        return pos;
    }

}

public class CXMjlmTurnTableRecord : MessageStruct
{
    public int m_IsAll;
    public CXMjlmTurnTableRecord()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1732;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_IsAll, out _size);   //int      返回类型
        pos += _size;

        return pos;
    }

}

public class CXMjlmUseExpeditionBuff : MessageStruct
{
    public int OldBuff;
    public int NewBuff;
    public CXMjlmUseExpeditionBuff()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1688;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // Both buffs are sent as ints, the current one first and the replacement second.
        WriteInt(bytes, pos, OldBuff, out _size);   //int32_t         当前的Buff
        pos += _size;
        WriteInt(bytes, pos, NewBuff, out _size);   //int32_t         新的buff
        pos += _size;

        return pos;
    }

}

public class CXMjlmUseItem : MessageStruct
{

    /// <summary>
    /// Builds and sends an item-use request in one call. The item's table row is reached through
    /// the player's item with this guid, and its class decides HeroID. The message id is set only
    /// after all fields, just before sending.
    /// </summary>
    public static void use(UInt64 guid, int count)
    {
        CXMjlmUseItem useItem = new CXMjlmUseItem();
        useItem.ItemID = guid;
        useItem.Num = count;


        NewPlayerData newData = ClientDataManager.CurrNewPlayerData;

        // This assumes the player holds an item with this guid, because the lookup result is used
        // directly for m_tableID.
        ItemData itemData = DataTables.GetItemData(newData.itemDataFromGuid(guid).m_tableID);
        // role items are used on the currently selected hero, all others on none
        if (itemData.m_ClassID == (int)EnumCommon.ItemClassID.Role)
        {
            List<S_Role> roleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            // The hero is the entry in the player's role list at the index selected in
            // RoleLevelUp.Active, and its m_objID is narrowed to uint. For example, index 2 sends
            // the third role's object id.
            useItem.HeroID = (uint)roleList[RoleLevelUp.Active.m_CurrentIndex].m_objID;
        }
        else
        {
            useItem.HeroID = 0;
        }

        // SetHeaderData must run before SendGamePacket so the message carries id 1571.
        useItem.SetHeaderData();
        ClientDataManager.SendGamePacket(useItem);
    }
    public ulong ItemID;//uint64_t
    public int Num;//int32_t
    public uint HeroID;//uint32_t
    public CXMjlmUseItem()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1571;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        // The body is guid, count, hero, in that order. When use builds the message, HeroID is 0
        // for any item that is not a role item.
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, ItemID, out _size);   //道具的GUID
        pos += _size;
        WriteInt(bytes, pos, Num, out _size); //道具数量
        pos += _size;
        WriteUint(bytes, pos, HeroID, out _size);   //使用的角色ID
        pos += _size;

        return pos;
    }

}

public class CXMjlmUseItemChoose : MessageStruct
{
    public ulong ItemID;
    public int IsChoose;
    public int TargetID;
    public CXMjlmUseItemChoose()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1720;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteUlong(bytes, pos, ItemID, out _size);   //道具的GUID
        pos += _size;
        WriteInt(bytes, pos, IsChoose, out _size);   //是否选择 0 直接使用 1使用第一个/如果是角色那么就是第一个角色
        pos += _size;

        //玩家的角色选择 是选择表ID
        //英雄挑战选择 选择难度ID
        WriteUint(bytes, pos, (uint)TargetID, out _size);   //指定物
        pos += _size;

        return pos;
    }

}

public class CXMjlmWebInteraction : MessageStruct
{
    public Int32 m_Type;//int32_t
    public Int32 m_Count;//int32_t
    public CXMjlmWebInteraction()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1702;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // Type and count are both 32-bit and are written in that order.
        WriteInt(bytes, pos, m_Type, out _size);   //int32_t         类型
        pos += _size;
        WriteInt(bytes, pos, m_Count, out _size);   //int32_t         数量
        pos += _size;

        return pos;
    }

}

public class CXMjlmWebInteractionReward : MessageStruct
{
    public int m_Type;
    public Int32 m_TabID;//int32_t
    public CXMjlmWebInteractionReward()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1703;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The type is written first and the table id second.
        WriteInt(bytes, pos, m_Type, out _size);   //int      类型
        pos += _size;
        WriteInt(bytes, pos, m_TabID, out _size);   //int32_t         ID
        pos += _size;

        return pos;
    }

}

public class CXReadMail : MessageStruct
{
    public ulong m_mailID;
    public CXReadMail()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1547;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The body is a single unsigned 64-bit mail id.
        WriteUlong(bytes, pos, m_mailID, out _size);   //uint64_t    邮件Id 
        pos += _size;

        return pos;
    }

}

public class CXRecruitRole : MessageStruct
{
    public int m_tabID;
    public CXRecruitRole()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1539;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_tabID, out _size);   //int       需要招募的英雄ID
        pos += _size;

        return pos;
    }

}

public class CXSendChatMsg : MessageStruct
{
    public string m_ChatMsg;
    public short m_ChatMsgType;
    public byte m_ChatMsgSize;
    public CXSendChatMsg()
    {
            
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1497;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The length byte is m_ChatMsgSize as the caller set it; it is not computed from m_ChatMsg
        // here. When it is 0, the text is left out and the type follows the length byte directly.
        WriteByte(bytes, pos, m_ChatMsgSize, out _size);   //uint8_t   消息长度
        pos += _size;
        if (m_ChatMsgSize > 0)
        {
            WriteString(bytes, pos, m_ChatMsg, out _size);//const char*   消息内容
            pos += _size;
        }

        // The message type is written after the text, so where it lands depends on how much the
        // text wrote.
        WriteShort(bytes, pos, m_ChatMsgType, out _size);   //uint16_t   消息类型
        pos += _size;

        return pos;
    }

}

public class CXSkillLevelUp : MessageStruct
{
    public uint ObjID;//uint32_t

    public int skillGroupID;
    public int skillID;

    public CXSkillLevelUp()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1544;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The object id goes first, then the skill group, then the skill.
        WriteUint(bytes, pos, ObjID, out _size);   //uint32_t         对象ID
        pos += _size;

        WriteInt(bytes, pos, skillGroupID, out _size); //int      技能分组id
        pos += _size;
        WriteInt(bytes, pos, skillID, out _size); //int      技能id
        pos += _size;

        return pos;
    }

}

public class CXStrengthenEquip : MessageStruct
{
    public int m_Pos;
    public ulong m_EquipID;
    public uint m_ObjID;
    public CXStrengthenEquip()
    {
            
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1550;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        // The order here is position, equipment id, object id. CXWearEquip differs: it sends the
        // object id before the equipment id.
        WriteInt(bytes, pos, m_Pos, out _size);   //int      位置
        pos += _size;
        WriteUlong(bytes, pos, m_EquipID, out _size);   //uint64_t         装备ID
        pos += _size;
        WriteUint(bytes, pos, m_ObjID, out _size);   //uint32_t         对象ID
        pos += _size;

        return pos;
    }

}

public class CXTrainRole : MessageStruct
{
    public int m_tabID;
    public CXTrainRole()
    {
            
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1588;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, m_tabID, out _size);   //int      训练的英雄ID
        pos += _size;

        return pos;
    }

}

public class CXTutorialSetStep : MessageStruct
{
    public int stepID;
    public CXTutorialSetStep()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1587;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint _size = 0;

        WriteInt(bytes, pos, stepID, out _size);   //int		需要设置的引导id
        pos += _size;

        return pos;
    }

}

public class CXWearEquip : MessageStruct
{
    public short m_Opt;
    public int m_Pos;//int32_t
    public uint ObjID;//uint32_t
    public ulong EquipID;//uint64_t

    public CXWearEquip()
    { 

    }

    public override void SetHeaderData()
    {
        m_Msgid = 1551;
    }

    public override uint Send(byte[] bytes, uint offset)
    {
        // The fields go as a 16-bit operation, a 32-bit position, a 32-bit object id and a 64-bit
        // equipment id.
        uint pos = offset;
        uint _size = 0;

        WriteShort(bytes, pos, m_Opt, out _size);   //uint16_t         操作：0替换装备，1脱下装备
        pos += _size;
        WriteInt(bytes, pos, m_Pos, out _size);   //int32_t         位置
        pos += _size;
        WriteUint(bytes, pos, ObjID, out _size);   //uint32_t         对象ID
        pos += _size;
        WriteUlong(bytes, pos, EquipID, out _size); //uint64_t         装备ID
        pos += _size;

        return pos;
    }

}




public class CXFirstCharge : MessageStruct
{
	public CXFirstCharge()
	{

	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1627; 
	}
	
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pos = offset;
		return pos;
	}
	
}




public class CXGetGoodsList : MessageStruct
{
	public CXGetGoodsList()
	{
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1625; 
	}
	
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;
		
		// The current SDK type is cast to int and then to ushort, which keeps only its low 16
		// bits. For example, a value of 70000 would go out as 4464.
		ushort channelID = (ushort)(int)FenriVio.SDK.current.type;
		
		WriteUshort(bytes, pos, channelID, out _size);//SDK类型
		pos += _size;

		return pos;
	}
	
}




public class CXGetOrderID : MessageStruct
{
	public string productID;//byte[255]
	
	public int platform;//int32
	public string productName;//byte[255]
	
	public byte payType;//uint8
	
	public CXGetOrderID()
	{ 
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1626; 
	}
	
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;
		
		//正式
		{
			// The length byte is the id's char count cast to byte, so a 300-char id would send 44.
			// For an empty id, only the zero length byte is written.
			WriteByte(bytes, pos, (byte)productID.Length, out _size);//uint8	产品ID长度
			pos += _size;
			if (productID.Length > 0)
			{
				WriteString(bytes, pos, productID, out _size);//产品ID
				pos += _size;
			}
			
			WriteInt(bytes, pos, platform, out _size);//int32 平台
			pos += _size;
			
			// The name is measured in UTF-8 bytes, not chars, and sent one byte at a time after
			// its length. For example, a 4-char name made of 3-byte characters sends a length of
			// 12.
			byte[] nameUTF8Encoding = UTF8Encoding.UTF8.GetBytes(productName);
			
			WriteByte(bytes, pos, (byte)nameUTF8Encoding.Length, out _size);//uint8	产品名长度
			pos += _size;
			
			for (int iU8 = 0; iU8 < nameUTF8Encoding.Length; iU8++)
			{
				WriteByte(bytes, pos, nameUTF8Encoding[iU8], out _size);//uint8	产品名
				pos += _size;
			}
			
			// The pay type is the last byte of the body.
			WriteByte(bytes, pos, payType, out _size);//uint8
			pos += _size;
		}
		return pos;
	}
	
}




public class CXGetVipReward : MessageStruct
{
	public int targetLevel;

	public CXGetVipReward()
	{
		
	}
	
	public override void SetHeaderData()
	{
		m_Msgid = 1624;
	}
	
	public override uint Send(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;

		// The body is a single int; the reply is read by XCGetVipReward as a result followed by a
		// level.
		WriteInt(bytes, pos, targetLevel, out _size);
		pos += _size;

		return pos;
	}
	
}




public class XCChargeResult : MessageStruct
{
	short result;
	int merchandiseID;
	ulong orderID;
	
	public XCChargeResult()
	{
		
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		// Reads the result, the merchandise id and the order id in that order; only orderID is
		// used in Execute.
		uint pos = offset;
		uint _size = 0;
		ReadShort(bytes, pos, ref result, out _size);
		pos += _size;
		ReadInt(bytes, pos, ref merchandiseID, out _size);
		pos += _size;
		ReadUlong(bytes, pos, ref orderID, out _size);
		pos += _size;
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		UnityEngine.Debug.Log("Pay Server Success ...");
		
		// The order id is passed to the SDK as its decimal string.
		FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.RechargeSuccess, orderID.ToString());
	}
	
	public static MessageStruct Clone()
	{
		// Returns a new empty instance; its fields are filled only when Execute reads a body.
		return new XCChargeResult();
	}
}




public class XCFirstCharge : MessageStruct
{
	int result;
	
	public XCFirstCharge()
	{
		
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;
		
		ReadInt(bytes, pos, ref result, out _size);
		pos += _size;
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		
		// Only a zero result triggers the reward call; any other value does nothing.
		if (result == 0)
		{
			VIPPanel.RewardClaimSuccess();
		}
	}
	
	public static MessageStruct Clone()
	{
		return new XCFirstCharge();
	}
}




public class XCGetGoodsList : MessageStruct
{
	public enum Result
	{
		success = 0,
		failed = 1,
		max,
	}
	
	public XCGetGoodsList()
	{
		;
	}
	
	/// <summary>
	/// Reads one goods entry starting at openPos and reports in outsize how many bytes it took, so
	/// Recv can step to the next entry. It fills reuseMerchandise when one is given, otherwise a
	/// new object. The layout is: table id, description id, a length-prefixed string, type, price
	/// as a double, diamonds, a counted int list, VIP exp, a 16-bit value, then the length-prefixed
	/// product ID.
	/// </summary>
	ChargeInfo.Merchandise readMerchandise(MessageStruct msg, byte[] bytes, uint openPos, out uint outsize, ChargeInfo.Merchandise reuseMerchandise = null)
	{
		ChargeInfo.Merchandise newMerchandise = reuseMerchandise != null ? reuseMerchandise : new ChargeInfo.Merchandise();
		uint lPos = openPos;
		uint lSize = 0;
		
		int lTableID = 0;
		ushort lUshort = 0;
		
		msg.ReadInt(bytes, lPos, ref lTableID, out lSize);
		lPos += lSize;
		newMerchandise.m_TableID = lTableID;
		msg.ReadInt(bytes, lPos, ref newMerchandise.descriptionStringID, out lSize);
		lPos += lSize;
		byte prodIDLen = 0;
		// One length byte comes before the string, and ReadString takes that many as the string's
		// length.
		ReadByte(bytes, lPos, ref prodIDLen, out lSize);
		lPos += lSize;
		ReadString(bytes, lPos, ref newMerchandise.iconName, out lSize, prodIDLen);
		lPos += lSize;
		
		int type = 0;
		msg.ReadInt(bytes, lPos, ref type, out lSize);
		newMerchandise.type = (ChargeInfo.Merchandise.Type)type;
		lPos += lSize;
		
		msg.ReadDouble(bytes, lPos, ref newMerchandise.Price, out lSize);
		lPos += lSize;
		
		msg.ReadInt(bytes, lPos, ref newMerchandise.diamonds, out lSize);
		lPos += lSize;
		
		int valueCount = 0;
		// The list count is read as an int, and the entries are appended to valueList in the order
		// they arrive.
		msg.ReadInt(bytes, lPos, ref valueCount, out lSize);
		lPos += lSize;
		for (int i = 0; i < valueCount; ++i)
		{
			int val = 0;
			msg.ReadInt(bytes, lPos, ref val, out lSize);
			newMerchandise.valueList.Add(val);
			lPos += lSize;
		}
		
		msg.ReadInt(bytes, lPos, ref newMerchandise.vipExp, out lSize);
		lPos += lSize;
		
		// This 16-bit field is read only to move past it; its value is not stored.
		msg.ReadUshort(bytes, lPos, ref lUshort, out lSize);
		lPos += lSize;
		
		byte prodIDLen2 = 0;
		ReadByte(bytes, lPos, ref prodIDLen2, out lSize);
		lPos += lSize;
		ReadString(bytes, lPos, ref newMerchandise.ID, out lSize, prodIDLen2);
		lPos += lSize;
		
		// Gem goods take the first two list values as first and normal bonus percentages. All
		// other types take them as expiration length and daily diamonds. A list with fewer than
		// two values makes the index throw.
		if (newMerchandise.type == ChargeInfo.Merchandise.Type.Gem)
		{
			newMerchandise.firstBonusPercentage = newMerchandise.valueList[0];
			newMerchandise.normalBonusPercentage = newMerchandise.valueList[1];
		}
		else
		{
			newMerchandise.expirationLength = newMerchandise.valueList[0];
			newMerchandise.diamondsPerDay = newMerchandise.valueList[1];
		}
		
		// outsize is the number of bytes consumed; for example, an openPos of 10 and an end of 70
		// give 60.
		outsize = lPos - openPos;
		UnityEngine.Debug.Log("XCGetGoodsList: read good of id: " + newMerchandise.ID);
		return newMerchandise;
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;
		
		int count = 0;
		{
			short goodsCount = 0;
			// The goods count is a signed 16-bit value, so a negative count reads no entries.
			ReadShort(bytes, pos, ref goodsCount, out _size);
			pos += _size;
			count = goodsCount;
			
			UnityEngine.Debug.Log("XCGetGoodsList: " + goodsCount + " goods.");
		}
		
		// The shared catalogue is emptied first so that it ends up holding only this reply's
		// goods.
		ChargeInfo.AvailableMerchandises.Clear();
		
		bool monthcardIDSet = false;
		
		// This holds the price of the first subscription only; later subscriptions are compared
		// against it, not against each other.
		double prevPrice = 0;
		
		for (int i = 0; i < count; i++)
		{
			ChargeInfo.Merchandise merchandise = readMerchandise(this, bytes, pos, out _size);
			pos += _size;
			
			// The first subscription seen becomes monthcardID. A later one priced below the first
			// takes monthcardID and moves the old one to supercardID; otherwise it becomes
			// supercardID. Example: prices 98 then 30 leave the 30 one as monthcard and the 98 one
			// as supercard.
			if (merchandise.type == ChargeInfo.Merchandise.Type.Subscription)
			{
				if (!monthcardIDSet)
				{
					prevPrice = merchandise.Price;
					monthcardIDSet = true;
					ChargeInfo.monthcardID = merchandise.ID;
				}
				else if (prevPrice > merchandise.Price)
				{
					ChargeInfo.supercardID = ChargeInfo.monthcardID;
					ChargeInfo.monthcardID = merchandise.ID;
				}
				else
				{
					ChargeInfo.supercardID = merchandise.ID;
				}
			}
			
			ChargeInfo.AvailableMerchandises.Add(merchandise);
		}
		
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		
		// The list is redrawn only when the panel exists, is active and is showing goods.
		if (VIPPanel.Instance != null && VIPPanel.Instance.gameObject.activeSelf)
		{
			if (VIPPanel.Instance.showingMerchandisePanel)
			{
				VIPPanel.Instance.ShowMerchandises();
			}
		}
	}
	
	public static MessageStruct Clone()
	{
		return new XCGetGoodsList();
	}
}




public class XCGetOrderID : MessageStruct
{
	public string productID;//byte[255]
	public string orderID;//byte[255]
	
	public byte payType;//uint8
	
	
	public XCGetOrderID()
	{ 
		
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;
		
		byte prodIDLen = 0;
		ReadByte(bytes, pos, ref prodIDLen, out _size);
		pos += _size;
		// The product ID has a one-byte length and the order ID a 16-bit length, so order IDs can
		// be longer than 255.
		ReadString(bytes, pos, ref productID, out _size, prodIDLen);
		pos += _size;
		
		short orderIDLen = 0;
		ReadShort(bytes, pos, ref orderIDLen, out _size);
		pos += _size;
		ReadString(bytes, pos, ref orderID, out _size, orderIDLen);
		pos += _size;
		
		// The pay type is read last and passed unchanged to the purchase call.
		ReadByte(bytes, pos, ref payType, out _size);
		pos += _size;
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		
		// Matches the reply's product ID against the catalogue filled by XCGetGoodsList. If
		// nothing matches, no purchase is started.
		ChargeInfo.Merchandise merchandise = ChargeInfo.AvailableMerchandises.Find((ChargeInfo.Merchandise m) => { return m.ID == productID; });
		
		if (merchandise != null)
		{
			// The server id is sent as a decimal string. The account, the product id, and the
			// catalogue entry's name and price complete the SDK purchase call.
			FenriVio.SDK.current.BuyProduct(orderID, ClientDataManager.CurrNewPlayerData.m_serverID.ToString(), payType, ClientDataManager.CurrNewPlayerData.m_LoginAccount, productID, merchandise.name, merchandise.Price);
		}
	}
	
	public static MessageStruct Clone()
	{
		return new XCGetOrderID();
	}
}




public class XCGetVipReward : MessageStruct
{
	public int result;
	public int vipLevel;

	public XCGetVipReward()
	{
		
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint _size = 0;
		
		ReadInt(bytes, pos, ref result, out _size);
		pos += _size;
		ReadInt(bytes, pos, ref vipLevel, out _size);
		pos += _size;
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		
		// Only a result of 0 marks vipLevel's reward as claimed.
		if (result == 0)
		{
			VIPPanel.rewardClaimed(vipLevel);
		}
	}
	
	public static MessageStruct Clone()
	{
		return new XCGetVipReward();
	}
}
