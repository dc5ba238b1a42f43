/*
 * Drives one temple treasure box card and reports its next opening. The card polls
 * TempleBoxTimerHold by BoxID once per second to show its countdown, and fills its kind,
 * description and cost labels according to the box ID. Clicking sends an open-box packet carrying
 * BoxID and BoxType. ShowItemNum sets the cost display and, when its box index matches
 * TempleManager's current index or that index is 0, fills a reused NextPageInfo and passes it to
 * OnUpdateEvent. BoxID and BoxType are set from outside, as TempleFree does, before the card acts
 * on them.
 */
using UnityEngine;

public class NextPageInfo
{
	public int m_CurBoxIndex;		//0-未显示  1-铜箱子  2-银箱子  3-金箱子
	public int m_CurBoxType;		//0-免费   1-次数对应钥匙   2-免费钥匙  3-钻石(暂无)
	public int m_NeedNum;			//所需要的道具数量
	public int m_NeedID;			//所需要的道具ID
	public string m_TexName;		//图片名称
	public Color m_NeedNumColor;	//倒计时、数量的颜色
}


public class TempleBoxBase : MonoBehaviour
{
	private int					  m_BoxID;        //1,铜箱子 2,银箱子 3金箱子
	private int					 m_BoxType;      //0-免费开宝箱  1-倒计时开宝箱  2-物品开宝箱  3-钻石开宝箱
	/// <summary>
	/// A single instance is reused for every notification, so listeners holding it see later
	/// changes.
	/// </summary>
	private NextPageInfo                m_NextInfo = new NextPageInfo();
	public int BoxType
	{
		get { return m_BoxType; }
		set { m_BoxType = value; }
	}
	
	public int BoxID
	{
		get { return m_BoxID; }
		set { m_BoxID = value; }
	}
	
	
    public UILabel m_BoxKind;
	public UILabel m_DownTimer;      //倒计时
	public UILabel m_TimeDesc;		//时间
	public UILabel m_ContainDesc;    //含有
	public UILabel m_ContainDesc1;   //含有
	public UILabel m_ContainDesc2;   //含有
	public UILabel m_CanReceiveDesc; //可领取
	public UILabel m_NeedCount;   //需要数量
	public UILabel m_BtnDesc;
	public UILabel m_FreeDesc;
	public UILabel m_FreeTip;
	public UISprite m_NeedItemTex;
	public GameObject m_BuyBtn;
	public GameObject m_ContainObj;
	public GameObject m_Open2obj;
	
	/// <summary>
	/// Subscribers receive the shared m_NextInfo each time ShowItemNum reports the current box.
	/// </summary>
	public delegate void UpdateEvent( NextPageInfo npi );
	public UpdateEvent OnUpdateEvent;
	
	void Start()
	{
		if( m_BtnDesc != null )
		{
			m_BtnDesc.text = Global.GetErrorString("28505");
		}
		if( m_BuyBtn != null )
		{
			UIEventListener.Get(m_BuyBtn).onClick = OpenBox;
		}
		
		if( m_Open2obj != null )
		{
			UIEventListener.Get(m_Open2obj).onClick = OpenBox;
		}
	}
	
    /// <summary>
    /// Starts above 1 so the first Update that finds a running timer refreshes the label
    /// immediately.
    /// </summary>
    private float m_refreshtime = 1.1f;
	
	//刷新倒计时时间
    void refreshTime(float ft)
    {
        ShowTime();
        m_DownTimer.text = Global.GetTimeString(ft);
    }

	void Update()
	{
		// A BoxID of 0 means the card is not assigned yet, so no timer lookup is done.
		if( m_BoxID > 0 )
		{
			float ft = 0;
			
			// Active creates the timer host on first use, so only the timer itself can be missing.
			SelfTimer st = TempleBoxTimerHold.Active.GetTimer(m_BoxID);
			if(st != null)
			{
		        ft = st.m_CurTime;

				// Unscaled time keeps the label ticking when timeScale changes. Subtracting 1
				// instead of zeroing keeps the leftover time; for example, 1.03 becomes 0.03.
				m_refreshtime += Time.unscaledDeltaTime;
				
				if(m_refreshtime >= 1)
				{
					refreshTime(ft);
					m_refreshtime = m_refreshtime - 1;
				}
			}
	        
		}
	}
	
	//开箱
	private void OpenBox( GameObject btn )
	{
		// If a TempleManager exists, its clicking is disabled before the packet is sent.
		CXMjlmTempleOpenBox pk = new CXMjlmTempleOpenBox();
		pk.BoxIndex = m_BoxID;
		pk.BoxOpenType = m_BoxType;
		pk.SetHeaderData();
		if(TempleManager.Active != null)
			TempleManager.Active.DisableClicking();
		ClientDataManager.SendGamePacket(pk);
	}
	
	//免费提示处理  (免费提示仅铜箱子.)
	public void FreeTipInf( int maxcount , int usedcount , bool isShow )
	{
		// Only box 1 shows the free tip, filled with the remaining and maximum counts; for
		// example, a maximum of 5 with 2 used passes 3 and 5.
		if( !isShow )
		{
			if(m_FreeTip != null)
				m_FreeTip.enabled = false;
		}
		else
		{
			if(m_FreeTip != null)
			{
				if(m_BoxID == 1)
				{
					m_FreeTip.enabled = true;
					m_FreeTip.text = string.Format( Global.GetErrorString("28543") , maxcount - usedcount ,maxcount );
				}
				else
				{
					m_FreeTip.enabled = false;
				}
			}
		}
	}
		
	//无数据填充状态下的UI调整
	public void NoChangeUI(int BoxName)
	{
		// Boxes 1 to 3 each get their own name color code and matching outline color; any other ID
		// leaves the label unchanged.
		if( m_BoxKind != null )
		{
			string BoxName_Kind = Global.GetString ( BoxName );
			
			if(m_BoxID == 1)
			{
				BoxName_Kind = "[18A0FF]" + BoxName_Kind + "[-]";
				m_BoxKind.text = BoxName_Kind;
				m_BoxKind.effectStyle = UILabel.Effect.Outline;
				m_BoxKind.effectColor = new Color(4f/255f, 52f/255f, 63f/255f);
			}
			else if(m_BoxID == 2)
			{
				BoxName_Kind = "[BA03E6]" + BoxName_Kind + "[-]";
				m_BoxKind.text = BoxName_Kind;
				m_BoxKind.effectStyle = UILabel.Effect.Outline;
				m_BoxKind.effectColor = new Color(43f/255f, 3f/255f, 53f/255f);
			
			}
			else if(m_BoxID == 3)
			{
				BoxName_Kind = "[FF9435]" + BoxName_Kind + "[-]";
				m_BoxKind.text = BoxName_Kind;
				m_BoxKind.effectStyle = UILabel.Effect.Outline;
				m_BoxKind.effectColor = new Color(65f/255f, 24f/255f, 5f/255f);
			}
		}
		
		if( m_CanReceiveDesc != null )
		{
			if(m_BoxID == 1)
			{
				m_CanReceiveDesc.text = Global.GetErrorString("28502");
			}
			else if(m_BoxID == 2)
			{
				m_CanReceiveDesc.text = Global.GetErrorString("28503");
			}
			else if(m_BoxID == 3)
			{
				m_CanReceiveDesc.text = Global.GetErrorString("28564");
			}
		}
		
		// The contents lines are shown only for boxes other than 1 and 2.
		if( m_ContainObj != null )
		{
			if(m_BoxID == 1 || m_BoxID == 2)
			{
				m_ContainObj.SetActive(false);
			}
			else
			{
				m_ContainObj.SetActive(true);
				if(m_ContainDesc != null && m_ContainDesc1 != null && m_ContainDesc2 != null)
				{
					m_ContainDesc.text = Global.GetErrorString("28504");
					m_ContainDesc1.text = Global.GetErrorString("28541");
					m_ContainDesc2.text = Global.GetErrorString("28542");
				}
			}
		}
	}
	
	//倒计时 与剩余钥匙数量
	public void ShowItemNum( int itemid , float itemnum , Color color , bool isFree , int boxIndex )
	{
		// tName stays empty for free boxes, and m_TexName is then overwritten with the free
		// caption text.
		string tName = string.Empty;
		
		if(isFree)
		{		
			HideTime();
			
			m_NeedItemTex.enabled = false;
			m_NeedCount.enabled = false;
			m_FreeDesc.enabled = true;
			m_FreeDesc.text = Global.GetErrorString("28511");
		}
		else
		{
			m_FreeDesc.enabled = false;
			m_NeedCount.enabled = true;
			m_NeedCount.color = color;
			m_NeedItemTex.enabled = true;
			
			// Item IDs 113 and 114 select the key icons; any other ID, including 0, shows the
			// diamond icon.
			if(itemid == 113)
			{
				tName = "CrystalKeyIcon";
			}
			else if(itemid == 114)
			{
				tName = "MagicCrystalKeyIcon";
			}
			else 
			{
				tName = "DiamondsIcon";
			}
			// The count is floored, so 2.9 displays as 2.
			m_NeedCount.text = Mathf.FloorToInt(itemnum) + "";
			m_NeedItemTex.spriteName = tName;
			m_NeedItemTex.MakePixelPerfect();
		}
		
		// A current index of 0 lets every box report; otherwise only the matching box updates the
		// shared info.
		if(boxIndex == TempleManager.Active.CurBoxIndex || TempleManager.Active.CurBoxIndex == 0)
		{
			m_NextInfo.m_TexName = tName;
			m_NextInfo.m_CurBoxIndex = m_BoxID;
			m_NextInfo.m_CurBoxType = m_BoxType;
			m_NextInfo.m_NeedID = itemid;
			m_NextInfo.m_NeedNum = Mathf.FloorToInt(itemnum);
			m_NextInfo.m_NeedNumColor = color;
			
			if( isFree )
			{
				m_NextInfo.m_TexName = Global.GetErrorString("28511");
			}
			
			if( OnUpdateEvent != null )
				OnUpdateEvent( m_NextInfo );
		}
	}
	
	//隐藏倒计时
	public void HideTime()
	{
		if( m_DownTimer != null )
			m_DownTimer.enabled = false;
		if( m_TimeDesc != null )
		 	m_TimeDesc.enabled = false;
	}
	//展示倒计时
	public void ShowTime()
	{
		if( m_DownTimer != null )
			m_DownTimer.enabled = true;
		if( m_TimeDesc != null )
		{
			m_TimeDesc.enabled = true;
			m_TimeDesc.text = Global.GetErrorString("28501");
		}
	}
}
