/*
 * Drives the team info panel. Awake registers the first instance as the static Active. Start wires
 * the button clicks and fills the fixed captions from the string table. When Launcher.openGift()
 * is false, Start also hides the redeem button and shifts two other buttons right. RefreshUI
 * copies the name, level, experience, ID, stamina and header role portrait from ClientDataManager
 * into the labels; it is public and is not called from Start or Update. Each frame, Update redraws
 * the stamina recovery countdown and the game refresh countdown from the shared player record.
 * Each sub-panel button loads its prefab once under TeamInfoAndSystem.Active.ChildrenGameObject,
 * then shows that panel and plays its scale tween.
 */
using UnityEngine;
using System.Text;

public class TeamInfo : MonoBehaviour 
{
	/// <summary>
	/// Awake sets this only for the first instance; later instances leave it pointing at the first
	/// one.
	/// </summary>
	public static TeamInfo Active=null;
	
	public TweenPosition TPosition;
		
	public GameObject ChangeCap;
	/// <summary>
	/// Each prefab and component pair in this class is filled on the first click. A non-null prefab
	/// marks that panel as already built, so later clicks reuse the same component instead of
	/// adding another child.
	/// </summary>
	GameObject ChangeCapprefab;
	ChangeCap ChangeCapComp;
	
	public GameObject SystemSet;
	GameObject Systemprefab;
	SystemSet SystemComp;
	
	public GameObject DuiHuanItem;
	GameObject DuiHuanDaoJuprefab;
	DuiHuanDaoJu DuiHuanDaoJuComp;
	
	public GameObject ChangeName;
	GameObject ChangeNameprefab;
	ChangeName  ChangeNameComp;
	
	public GameObject BuyTili;
	
	public UILabel m_NameLabel;
	public UILabel m_LevelLabel;
	public UILabel m_ExpLabel;
	public UILabel m_IDLabel;
	public UILabel m_TiliLabel;
	
	public GameObject Close;
	public UITexture Icon;
	public UISprite m_roleQuality;
	public UISprite m_roleLeftQuality;
		
	public TweenScale MainScale;
	public UILabel m_refreshTLTimeLabel;
	/// <summary>
	/// Time left before the next one-second step in RefreshTiLiHuiFuTime; it is reset to 1 on each
	/// step.
	/// </summary>
	private float m_ReduceTime = 1.0f;
	/// <summary>
	/// Local seconds-per-stamina fallback countdown. It stays at -1 if the stamina count is zero at
	/// Start.
	/// </summary>
	private int m_CurrentTime = -1;
	public UILabel m_GengGaiNicheng;
	public UILabel m_Level;
	public UILabel m_Exp;
	public UILabel m_ID;
	public UILabel m_Tili;
	public UILabel m_TiliHuiFuLabel;
	public UILabel m_ChangeCapLabel;
	public UILabel m_SystemLabel;
	public UILabel m_DuiHuanLabel;
	
	public UILabel m_refreshGameTimeLabel;
	public UILabel m_refreshGameTimeLab;
	/// <summary>
	/// Copy of the player's game refresh time, rewritten every frame by RefreshGameTime.
	/// </summary>
	private float CountdownTime = 0;
	/// <summary>
	/// Second value last written into m_CountDownString, so the text is rebuilt only when the
	/// second changes.
	/// </summary>
	private int m_CountDownLaseSecond = -1;
	/// <summary>
	/// Buffer reused for the hh:mm:ss text.
	/// </summary>
	StringBuilder m_CountDownString = new StringBuilder();
	
	void Awake()
	{
		if( Active == null )
			Active = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get ( ChangeCap ).onClick = ChangeCapClick;
		UIEventListener.Get ( SystemSet ).onClick = SystemSetClick;	
		UIEventListener.Get( DuiHuanItem ).onClick = DuiHuanItemClick;
		UIEventListener.Get( ChangeName ).onClick  = ChangeNameClick;
		UIEventListener.Get ( BuyTili ).onClick    = BuyTiliClick;
		UIEventListener.Get ( Close ).onClick = CloseBtn;
		// The zero check keeps the integer division from throwing. For example, a time of 600 with
		// a count of 5 gives 120 seconds per stamina point, the same interval the fallback
		// countdown restarts from when it adds a point.
		if(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiliNum!=0)
		m_CurrentTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiLiTime / ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiliNum;
		
		m_GengGaiNicheng.text = Global.GetErrorString("28159");
		m_Level.text = Global.GetErrorString("28160");
		m_Exp.text = Global.GetErrorString("28161");
		m_ID.text = Global.GetErrorString("28162");
		m_Tili.text = Global.GetErrorString("28163");
		m_TiliHuiFuLabel.text = Global.GetErrorString("28164");
		m_ChangeCapLabel.text = Global.GetErrorString("28165");
		m_SystemLabel.text = Global.GetErrorString("28166");
		m_DuiHuanLabel.text = Global.GetErrorString("28167");
		m_refreshGameTimeLab.text = Global.GetErrorString("28670");
		// With gifts closed, the redeem button is hidden. SystemSet moves right by 100 local units
		// and ChangeCap by 50 to fill the space it leaves.
		if (!Launcher.openGift())
		{
			DuiHuanItem.SetActive(false);
			Vector3 temp;
			temp = SystemSet.transform.localPosition;
			temp.x += 100;
			SystemSet.transform.localPosition = temp;
			
			temp = ChangeCap.transform.localPosition;
			temp.x += 50;
			ChangeCap.transform.localPosition = temp;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both refreshes read the live player record each frame.
		NewRefreshTiLiHuiFuTime();
		RefreshGameTime();
	}
	
	public void RefreshUI()
	{
		ClientDefine.S_Player SelfPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		ClientDefine.S_Role SelfHeaderRole = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(SelfPlayerInfo.m_HeaderTabID);
		m_NameLabel.text = SelfPlayerInfo.m_charName ;
		m_LevelLabel.text = SelfPlayerInfo.m_teamLevel.ToString();
		// Experience shows as current over the level table value, and stamina as current over the
		// level's maximum energy; for example, 340 experience shows as 340/1200 when the table
		// gives 1200.
		m_ExpLabel.text = SelfPlayerInfo.m_teamExp.ToString() + "/" + DataTables.GetTeamLevelData(SelfPlayerInfo.m_teamLevel).ToString();
		m_IDLabel.text = SelfPlayerInfo.m_guid.ToString();
		m_TiliLabel.text =  SelfPlayerInfo.m_stamina.ToString() + "/" + DataTables.GetMaxEnerty(SelfPlayerInfo.m_teamLevel).ToString();
		ABLoader.setPortrait(Icon,SelfHeaderRole.m_data.m_HeadIcon);
		m_roleQuality.spriteName = UIGlobal.RoleQuality( SelfHeaderRole.m_data.m_Quality );
		m_roleLeftQuality.spriteName = UIGlobal.RoleQualityLeft( (int)SelfHeaderRole.m_nAdvanceLevel );
	}
		
	
	/// <summary>
	/// Only formats the recovery time; it does not count down m_CurrentTiLiHuifuTime itself. When
	/// stamina is at or above the level maximum, or the time is not positive, it shows 00:00.
	/// </summary>
	private void NewRefreshTiLiHuiFuTime()
	{
		ClientDefine.S_Player SelfPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		
		if(SelfPlayerInfo.m_stamina >= DataTables.GetMaxEnerty(SelfPlayerInfo.m_teamLevel))
		{
			m_refreshTLTimeLabel.text = "00:00";
			return;
		}
		if(SelfPlayerInfo.m_CurrentTiLiHuifuTime > 0)
		{
			// Worked values: 125 seconds gives 2 and 5, shown as 2:05 through the padding branch;
			// 60 gives 1:00 through the zero-seconds branch; 45 gives 00:45 through the
			// zero-minute branch.
			int minute =  SelfPlayerInfo.m_CurrentTiLiHuifuTime / 60;
			int seconds = SelfPlayerInfo.m_CurrentTiLiHuifuTime % 60;
			if(minute<=0)
				m_refreshTLTimeLabel.text = "00" + ":" + seconds;
			else if(seconds<=0)
				m_refreshTLTimeLabel.text = minute + ":" + "00";
			else if(minute<=0 && seconds<=0)
				m_refreshTLTimeLabel.text = "00" + ":" + "00";
			else
			{
				if(seconds<10)
					m_refreshTLTimeLabel.text = minute + ":" + "0"+seconds;
				else
					m_refreshTLTimeLabel.text = minute + ":" + seconds;
			}
			
		}
		else
		{
			m_refreshTLTimeLabel.text = "00:00";
		}
	
	}
	
	/// <summary>
	/// Unlike NewRefreshTiLiHuiFuTime, this counts the time down itself, one unit per accumulated
	/// second of Time.deltaTime, and raises stamina locally when the time reaches zero.
	/// </summary>
	private void RefreshTiLiHuiFuTime()
	{
		ClientDefine.S_Player SelfPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		if(SelfPlayerInfo.m_stamina >= DataTables.GetMaxEnerty(SelfPlayerInfo.m_teamLevel))
		{
			m_refreshTLTimeLabel.text = "00:00";
			return;
		}
		
		if(SelfPlayerInfo.m_CurrentTiLiHuifuTime > 0)
		{
			// Accumulating frame time makes the countdown step once per second whatever the frame
			// rate.
			m_ReduceTime -= Time.deltaTime;
			if(m_ReduceTime <= 0.0f)
			{
				m_ReduceTime = 1.0f;
				SelfPlayerInfo.m_CurrentTiLiHuifuTime--;
				int minute =  SelfPlayerInfo.m_CurrentTiLiHuifuTime / 60;
				int seconds = SelfPlayerInfo.m_CurrentTiLiHuifuTime % 60;
				if(minute<=0)
					m_refreshTLTimeLabel.text = "00" + ":" + seconds;
				else if(seconds<=0)
					m_refreshTLTimeLabel.text = minute + ":" + "00";
				else if(minute<=0 && seconds<=0)
					m_refreshTLTimeLabel.text = "00" + ":" + "00";
				else
					m_refreshTLTimeLabel.text = minute + ":" + seconds;
			}
			if(SelfPlayerInfo.m_CurrentTiLiHuifuTime <= 0)
				SelfPlayerInfo.m_stamina ++;
		}
		else
		{
			// With no recovery time in the player record, the local m_CurrentTime fallback is
			// counted down instead.
			m_ReduceTime -= Time.deltaTime;
			if(m_ReduceTime <= 0.0f)
			{
				m_ReduceTime = 1.0f;
				m_CurrentTime--;
				int minute =  m_CurrentTime / 60;
				int seconds = m_CurrentTime % 60;
				
				if(minute<=0)
					m_refreshTLTimeLabel.text = "00" + ":" + seconds;
				else if(seconds<=0)
					m_refreshTLTimeLabel.text = minute + ":" + "00";
				else if(minute<=0 && seconds<=0)
					m_refreshTLTimeLabel.text = "00" + ":" + "00";
				else
					m_refreshTLTimeLabel.text = minute + ":" + seconds;
				
					// When the fallback reaches zero, one stamina point is added and the countdown
					// restarts from time divided by count.
					if(m_CurrentTime <= 0)
				{
					SelfPlayerInfo.m_stamina ++;
					m_CurrentTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiLiTime / ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmTiliNum;
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Shows the game refresh countdown as hh:mm:ss. At exactly zero it instead asks the main city,
	/// if present, to send its dynamic-time message, and this repeats every frame while the value
	/// stays zero. Negative values show 00:00:00.
	/// </summary>
	private void RefreshGameTime()
	{
		ClientDefine.S_Player SelfPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		CountdownTime = SelfPlayerInfo.m_GameRefreshTime;
		if (CountdownTime > 0)
		{
			// For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
			int hour = (int)CountdownTime / 3600;
			int minute = ((int)CountdownTime % 3600) / 60 ;
			int second = ((int)CountdownTime % 60);
			
			// The text is rebuilt only when the second differs from the last one written, but the
			// label is assigned every frame.
			if( second != m_CountDownLaseSecond )
			{
				m_CountDownLaseSecond = second;
			
				// Setting Length to 0 empties the buffer so it can be reused.
				m_CountDownString.Length = 0;
				if( hour < 10 )
					m_CountDownString.Append( 0 );
				m_CountDownString.Append( hour );
				m_CountDownString.Append( ":" );
				
				if( minute < 10 )
					m_CountDownString.Append( 0 );
				m_CountDownString.Append( minute );
				m_CountDownString.Append( ":" );
				
				if( second < 10 )
					m_CountDownString.Append( 0 );
				m_CountDownString.Append( second );
			}
			m_refreshGameTimeLabel.text = m_CountDownString.ToString();
		}
		else if(CountdownTime == 0)
		{
			if( UIMainCity.Active )
				UIMainCity.Active.SendDynamicTImeMsg();
		}
		else
		{
			m_refreshGameTimeLabel.text = "00:00:00";
		}
	}

	/// <summary>
	/// The first click loads the prefab from Resources and adds it under the shared child
	/// container. Every click, including the first, activates the panel, refreshes it, then enables
	/// its scale tween and plays it forward.
	/// </summary>
	void ChangeCapClick( GameObject Change )
		{
		   if( ChangeCapprefab == null )
		   {
				ChangeCapprefab = Resources.Load("UI/UIRoot/TeamInfoAndSystem/ChangeCap" , typeof(GameObject)) as GameObject;
				GameObject go = NGUITools.AddChild(TeamInfoAndSystem.Active.ChildrenGameObject, ChangeCapprefab);
				ChangeCapComp = go.GetComponent<ChangeCap> ();
		   		
		   }
		   ChangeCapComp.MainObj.SetActive(true);
		   ChangeCapComp.RefreshUI();
		   TweenScale tw = ChangeCapComp.MainScale.GetComponent<TweenScale>();
		   tw.enabled = true;
		   tw.PlayForward();
		}
		/// <summary>
		/// Uses the same load-once pattern as ChangeCapClick, refreshing the panel through
		/// UpdateUI.
		/// </summary>
		void SystemSetClick( GameObject System )
		{
			if( Systemprefab == null )
			{
				Systemprefab = Resources.Load("UI/UIRoot/TeamInfoAndSystem/SystemSet" , typeof(GameObject)) as GameObject;
				GameObject go = NGUITools.AddChild(TeamInfoAndSystem.Active.ChildrenGameObject, Systemprefab);
				SystemComp = go.GetComponent<SystemSet> ();	
			}
			SystemComp.MainObj.SetActive(true);
			SystemComp.UpdateUI();
			TweenScale tw = SystemComp.MainScale.GetComponent<TweenScale>();
		    tw.enabled = true;
		    tw.PlayForward();
		}
		
		void DuiHuanItemClick( GameObject DuiHuan )
		{
			// Acts only when the game info sets the redeem function flag to 1; with any other
			// value the click does nothing.
			if( ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RedeemCodeFunOpen == 1 )
			{
			
				if( DuiHuanDaoJuprefab == null )
				{
					DuiHuanDaoJuprefab = Resources.Load("UI/UIRoot/TeamInfoAndSystem/DuiHuanDaoJu" , typeof(GameObject)) as GameObject;
					GameObject go = NGUITools.AddChild(TeamInfoAndSystem.Active.ChildrenGameObject, DuiHuanDaoJuprefab);
					DuiHuanDaoJuComp = go.GetComponent<DuiHuanDaoJu> ();	
				}
				DuiHuanDaoJuComp.MainObj.SetActive(true);
				TweenScale tw = DuiHuanDaoJuComp.MainScale.GetComponent<TweenScale>();
				tw.enabled = true;
				tw.PlayForward();
			}
		}
		
		void ChangeNameClick( GameObject ChangeName )
		{
			if( ChangeNameprefab == null )
			{
				ChangeNameprefab = Resources.Load("UI/UIRoot/TeamInfoAndSystem/ChangeName" , typeof(GameObject)) as GameObject;
				GameObject go = NGUITools.AddChild(TeamInfoAndSystem.Active.ChildrenGameObject, ChangeNameprefab);
				// The global:: prefix is needed because this class's own ChangeName field hides
				// the ChangeName type name.
				ChangeNameComp = go.GetComponent<global::ChangeName>();	
			}
			ChangeNameComp.MainObj.SetActive(true);
			// The rename cost and the current name are written on every open, so the input always
			// starts from the stored name.
			ChangeNameComp.m_CostZuanShi.text= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChangeNameCost.ToString();
			ClientDefine.S_Player SelfPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			ChangeNameComp.nameInput.value= SelfPlayerInfo.m_charName;
			TweenScale tw = ChangeNameComp.MainScale.GetComponent<TweenScale>();
			tw.enabled = true;
			tw.PlayForward();
		}
		
		void BuyTiliClick( GameObject Buy )
		{
			
		}
		
		void CloseBtn( GameObject close )
		{
			// Closing is handed to the main city panel through its static Active.
			UIMainCity.Active.CloseTeamInfo();
		}
}
