/*
 * Builds the request bodies for one group of server messages, with ids from 1722 to 1730. Each
 * class keeps its request fields, sets its message id in SetHeaderData, and in Send writes those
 * fields into the caller's buffer starting at the given offset. Send returns the offset just past
 * the last byte written. The id is assigned only in SetHeaderData, so that call must run before
 * the message is sent. Several of these requests carry no fields and write nothing.
 */
using UnityNetwork;

public class CXMjlmBuyCrossFight : MessageStruct
{
    public int CurFightTimes;
    public CXMjlmBuyCrossFight()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1724;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        // Each Write call reports in _size how many bytes it used. Adding that to pos places the
        // next field right after, so the returned value minus offset is the body length.
        uint pos = offset;
        uint _size = 0;
        WriteInt((byte[])bytes, pos, (int)CurFightTimes, out _size);	//int		当前挑战次数
        pos += _size;
        
        return pos;
    }
    
}




public class CXMjlmCrossCompetBaseWin : MessageStruct
{
    public CXMjlmCrossCompetBaseWin()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1722;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        // With no fields, the offset comes back unchanged and the body is empty, so only the id
        // set in SetHeaderData tells the server what is asked.
        uint pos = offset;
        return pos;
    }
    
}




public class CXMjlmCrossCompetBattleRecord : MessageStruct
{
    public CXMjlmCrossCompetBattleRecord()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1729;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        uint pos = offset;
        return pos;
    }
    
}




public class CXMjlmCrossCompetLeaderboard : MessageStruct
{
    public CXMjlmCrossCompetLeaderboard()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1730;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        uint pos = offset;
        return pos;
    }
    
}




public class CXMjlmCrossCompetMatch : MessageStruct
{
    public CXMjlmCrossCompetMatch()
    { 
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1723;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        uint pos = offset;
		return pos;
    }
    
}




public class CXMjlmCrossCompetShop : MessageStruct
{
    public CXMjlmCrossCompetShop()
    { 
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1727;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        uint pos = offset;
        return pos;
    }
    
}




public class CXMjlmCrossCompetShopBuy : MessageStruct
{
    public int m_TopItemIndex;//int32_t
    public int m_TopItemId;//int32_t
    public int m_TopItemNum;//int32_t
    public CXMjlmCrossCompetShopBuy()
    { 
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1728;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        // The three ints go in a fixed order: index, item id, count. The receiver reads them by
        // position, so swapping these writes changes what the request means.
        uint pos = offset;
        uint _size = 0;
        WriteInt((byte[])bytes, pos, (int)m_TopItemIndex, out _size);	//int32_t		商店系统表里面index
        pos += _size;
        WriteInt((byte[])bytes, pos, (int)m_TopItemId, out _size);	//int32_t		物品ID
        pos += _size;
        WriteInt((byte[])bytes, pos, (int)m_TopItemNum, out _size);	//int32_t		物品数量
        pos += _size;
        
        return pos;
    }
    
}




public class CXMjlmCrossFightEnd : MessageStruct
{
    public short m_FightIndex;
    public long m_PlayerId;
    public short m_FightResult; //0是win 1 fail
    
    public CXMjlmCrossFightEnd()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1726;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        // The round and opponent fields are laid out exactly as in CXMjlmCrossFightStart, and the
        // result is appended after them, so both messages share the same leading fields.
        uint pos = offset;
        uint _size = 0;
        WriteShort((byte[])bytes, pos, (short)m_FightIndex, out _size);	//uint16_t		第几轮
        pos += _size;
        WriteLong((byte[])bytes, pos, (long)m_PlayerId, out _size);	//uint64_t		对方玩家ID
        pos += _size;
        WriteShort((byte[])bytes, pos, (short)m_FightResult, out _size);	//uint16_t		战斗结果 0 赢 1输
        pos += _size;
        return pos;
    }
    
}




public class CXMjlmCrossFightStart : MessageStruct
{
    public short m_FightIndex;
    public long m_PlayerID;
    public CXMjlmCrossFightStart()
    {
        
    }

    public override void SetHeaderData()
    {
        m_Msgid = 1725;
    }

    public override uint Send( byte[] bytes, uint offset )
    {
        // The round goes first and the opponent id second; CXMjlmCrossFightEnd keeps this order
        // and adds one more field.
        uint pos = offset;
        uint _size = 0;
        WriteShort((byte[])bytes, pos, (short)m_FightIndex, out _size);	//uint16_t		第几轮
        pos += _size;
        WriteLong((byte[])bytes, pos, (long)m_PlayerID, out _size);	//uint64_t		对方玩家ID
        pos += _size;
        
        return pos;
    }
    
}
