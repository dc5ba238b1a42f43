/*
 * Holds a box's opening conditions and dispatches by state. OpenBox creates a new TempleFree,
 * TempleUseItem or TempleUseDiamond, gives it the m_Tbbui card through SetUI, and passes the
 * handle itself in. A strategy may call SetState and OpenBox again, so one call can chain from
 * Free to Item.
 */
using UnityEngine;

public class TempleHandle
{
	private OpenBoxState m_CurOpenState;
	//道具ID
	private int          m_NItemID;
	//道具数量
	private int          m_NItemNum;
	//钻石数量
	private int          m_NDiamondNum;
	//免费类型  0-不免费    1-超时免费   2-无条件免费
	private int          m_FreeType;
	//免费次数  七天箱子 无感, 大于0为消耗次数
	private int          m_FreeCycle;
	//最大可免费次数   配表给的 超时到后会被服器重置，大于0为免费条件之一
	private int          m_MaxCount;
	//超时时间
	private float        m_Time;
	/// <summary>
	/// Card handed to each strategy through SetUI; when it is null, TempleFree's expired-time
	/// branch does nothing.
	/// </summary>
	public TempleBoxBase m_Tbbui;
	
	public TempleHandle()
	{
		// Every handle starts in Free, so the first OpenBox runs the free checks first.
		m_CurOpenState = OpenBoxState.Free;
	}
	
	public OpenBoxState CurOpenState
	{
		get{return m_CurOpenState;}
		set{m_CurOpenState = value;}
	}
	
	public int NeedItemID
	{
		get{return m_NItemID;}
		set{m_NItemID = value;}
	}
	
	
	public int NeedItemNum
	{
		get{return m_NItemNum;}
		set{m_NItemNum = value;}
	}
	
	
	public int NeedDiamond
	{
		get{return m_NDiamondNum;}
		set{m_NDiamondNum = value;}
	}
	
	
	public int FreeType 
	{
		get{return m_FreeType;}
		set{m_FreeType = value;}
	}
	
	
	public int FreeCycle
	{
		get{return m_FreeCycle;}
		set{m_FreeCycle = value;}
	}
	
	
	public int MaxCount
	{
		get{return m_MaxCount;}
		set{m_MaxCount = value;}
	}
	
	public float Time
	{
		get{return m_Time;}
		set{m_Time = value;}
	}
	
	public void SetState( OpenBoxState _state )
	{
		m_CurOpenState = _state;
	}
	
	public void OpenBox()
	{
		// Each call builds a fresh strategy object; a state other than these three does nothing.
		switch (m_CurOpenState)
        {
            case OpenBoxState.Free:
				TempleOpenBoxMethod free = new TempleFree();
				free.SetUI(m_Tbbui);
                free.OpenBox(this);
                break;
            case OpenBoxState.Item:
				TempleOpenBoxMethod item = new TempleUseItem();
				item.SetUI(m_Tbbui);
                item.OpenBox(this);
                break;
            case OpenBoxState.Diamond:
				TempleOpenBoxMethod diamond = new TempleUseDiamond();
				diamond.SetUI(m_Tbbui);
                diamond.OpenBox(this);
                break;
        }
    }
}
