/*
 * Shows a single modal confirmation box, kept in the static Active, and turns the player's answer
 * into an action chosen by m_MsgBoxType. Callers open it through getMsgBox, VipShow, SetMsgBox,
 * SetMsgBoxNew or SetMsgBoxDonate; each records the type, lays out the label and activates
 * MainObj, and all but VipShow also activate BG. UpdateUI rebuilds the purchase variants from
 * current player data. Start routes OK, Cancel, the close button and a click on MainObj to OKClick
 * or CancleClick, which switch on the stored type to send a packet, change scene or call another
 * panel. OKClick disables the OK button, and ReActive re-enables it only while the box still holds
 * the given type.
 */
using UnityEngine;
using System.Collections.Generic;
using CrossBowPacket;
using static ClientDefine;

public class MsgBox : MonoBehaviour
{
	// 单例  
	public static MsgBox Active = null;
	void Awake()
	{
		// Only the first MsgBox to wake is stored; later instances leave Active unchanged, so
		// every static caller reaches the first one.
		if(Active == null)
		{
			Active = this;
		}
	}

	/// <summary>
	/// Selects what OKClick and CancleClick do and which reward icon GetCurrentType shows.
	/// m_MsgBoxType is a public serialized field and Unity stores enums by number, so changing
	/// existing values would change what saved scenes hold.
	/// </summary>
	public enum MsgBoxType
	{
		None			= -1,
		VersionControl 	= 0,
		Fighting		= 1,
		DiscoveryFighting = 2,
		Gold			= 3,
		Diamond			= 4,
		JingJiChangdaibi = 5,
		SkillPoint		= 6,									
		Disconnect		= 7,
		Reconnect		= 8,
		TiLi			= 9,
		TanSuoXingDongLi = 10,
		ChongZhiGuanKa	= 11,
		ResetTrial		= 12,
		ArenaCount		= 13,
		MineRefresh     = 14,
		ArenaFightCountZero = 15,
		DiscoveryRefresh    = 16,
		RecruitNoRes        = 17,
		ClearMails			= 18,
		DownloadInitFailed      = 19,
		Vip             = 20,
		DeCompose		= 21,
		AndroidQuit     = 22,
		CloseUI			= 23,	//关闭所有ui
		AllGemCompose   = 24,   //一键合成
		SocialOut       = 25,   //退出
		ScoialDissolve  = 26,   //解散
        RecruitNewRole  = 27,   //招募新英雄
        RemainMaterials = 28,
		EnChantAll		= 29,
        EquipShow = 30,   //炫耀
		BuyGold = 31,			//买金币
		SocialDelegationVipFinish = 32, //一键完成委派(VIP功能)
        Donate = 33, //捐赠神坛
        Refine = 34, //精炼
		BuyBossFight = 35,      //购买挑战伦理boss
		BuyExpeditionTimes = 36,  //购买讨伐剩余次数
		WarExpeditionBless = 37,//远征爵位使用
        Onesweep = 38,//扫荡1次
        Tensweep = 39,//扫荡10次
        Copyright = 40,   //版权说明

        GuildInspire = 41,//公会战鼓舞
        GuildInspireBig            = 42, //公会战鼓舞

        GuildPersonChallenge       = 43,

        BuyCrossFight              = 44,//购买跨服武道会挑战次数
	}
	// 消息提示窗口子对象  
	public GameObject MainObj;

	// OK按钮  
	public GameObject OK;

	// 取消按钮  
	public GameObject Cancle;

	// 标签  
	public UILabel label;

	/// <summary>
	/// Seconds left in the post-click pause; OKClick, CancleClick and Hide reset it to 0.5 and
	/// Update counts it down while b_Sleep is set.
	/// </summary>
	float m_Sleep = 0.5f;

	// 未响应  
	bool b_Sleep = false;

	/// <summary>
	/// The pending action; None means no box awaits an answer, and ReActive and Hide act only when
	/// their argument equals this value.
	/// </summary>
	public MsgBoxType m_MsgBoxType = MsgBoxType.None;

	public GameObject CloseBtn;

	public GameObject BG;

	/// <summary>
	/// Cost-and-reward row; only SetMsgBoxNew shows it, and getMsgBox, VipShow, SetMsgBox and
	/// SetMsgBoxDonate hide it.
	/// </summary>
	public GameObject ItemUse;

	public UILabel CostNumLabel;

	public UILabel GetNumLabel;

	public UISprite CostIcon;

	public UISprite GetIcon;

	/// <summary>
	/// Picks the cost icon in CostCurrentType; None yields an empty sprite name.
	/// </summary>
	public enum CostType
	{
		None     = -1,
		Gold     = 0,
		Diamond  = 1,
	}

	/// <summary>
	/// Set to true by UpdateUI after it rebuilds a purchase box.
	/// </summary>
	private bool IsCanClose = false;

	/// <summary>
	/// Button captions, filled from the downloaded text table in Start and again in RefreshText.
	/// </summary>
	public UILabel m_OKLabel;
	public UILabel m_CancleLabel;

	// UI  
	void Start()
	{
		// CloseBtn shares CancleClick, so the corner button runs the same per-type cancel handling
		// as Cancel.
		UIEventListener.Get(OK).onClick = OKClick;
		UIEventListener.Get(Cancle).onClick = CancleClick;
		UIEventListener.Get(CloseBtn).onClick = CancleClick;
		// A click on MainObj counts as OK only for Reconnect; for every other type it is a cancel.
		UIEventListener.Get(MainObj).onClick = MainClick;
		m_OKLabel.text = UpdateGameResources.downloadTextOfKey("ok");
		m_CancleLabel.text = UpdateGameResources.downloadTextOfKey("cancel");
	}   

	/// <summary>
	/// Repeats the caption lookup from Start so the labels can be set again after the box already
	/// exists.
	/// </summary>
	public void RefreshText()
	{
		m_OKLabel.text = UpdateGameResources.downloadTextOfKey("ok");
		m_CancleLabel.text = UpdateGameResources.downloadTextOfKey("cancel");
	}
	// 系统所有行为  
	void Update()  
	{
		// Example: with m_Sleep at 0.5 and frames of about 0.016 s, the value goes slightly
		// negative after about 32 frames; the next frame clamps it to 0 and clears b_Sleep.
		if(b_Sleep)
		{
			if(m_Sleep>0)
			{
				m_Sleep -= Time.deltaTime;
			}
			else
			{
				m_Sleep = 0;
				b_Sleep = false;
			}
		}
	}

	void MainClick(GameObject main)
	{
		if (m_MsgBoxType == MsgBoxType.Reconnect)
		{
			OKClick(main);
		}
		else
		{
			CancleClick(main);
		}
	}
	// 点击OK  
	void OKClick(GameObject Ok)  
	{
		// OK stays disabled from here until an opener or ReActive enables it again, so repeated
		// clicks cannot repeat the action meanwhile.
		b_Sleep = true;
		m_Sleep = 0.5f;
		OK.GetComponent<UIButton>().isEnabled = false;
		// Several purchase cases only send a packet and do not call CloseOKClick, leaving the box
		// open with OK disabled.
		switch(m_MsgBoxType)
		{
		case MsgBoxType.VersionControl:
			// With an empty update URL no page is opened, and the box stays open.
			if(Launcher.Instance.m_updateurl.Length > 0)
			{
				Application.OpenURL(Launcher.Instance.m_updateurl);
			}
			break;
		case MsgBoxType.Fighting:
		{
			// Fighting confirms leaving a battle: the battle is paused, then the scene switches to
			// RecruitScene if the fight came from recruiting, otherwise to MainCity, with tutorial
			// step 200 saved first when leaving a FirstBattle level.
			if(BattleScene.Active != null)
			{
				BattleScene.Active.BeginStatus(BattleScene.Status.Pause);
			}
		    if(ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle)
		    {
		        ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle = false;
		        LoadScene.GotoScene("RecruitScene", false);
		    }
		    else
		    {
		        if(Application.loadedLevelName.Contains("FirstBattle"))
		        {
		            TutorialManager.saveStep(200);
		            TutorialManager.setStep(200, true);
		        }
		        LoadScene.GotoScene("MainCity", false);
		    }

			// 判断暂停游戏  
			if(Time.timeScale < 0.01f)
			{
				// A time scale under 0.01 counts as paused and is put back to the base speed so
				// the next scene does not start frozen.
				Time.timeScale = UIMountain.m_GameBaseSpeed;
			}
			// 关闭窗口  
			gameObject.SetActive(false);					// 关闭消息提醒框
					
			// One-shot markers are cleared; IsStartFightGetItem also copies m_CurrentFightType
			// back into PageBase.m_FightType, and for Arena the InstanceID is restored from
			// m_markInstanceID.
			if(ClientDataManager.CurrNewPlayerData.m_guildMemberChallage == true)
			{
				ClientDataManager.CurrNewPlayerData.m_guildMemberChallage = false;
			}
			if(ClientDataManager.CurrNewPlayerData.IsStartFightGetItem == true)
			{
				ClientDataManager.CurrNewPlayerData.IsStartFightGetItem = false;
				PageBase.m_FightType = ClientDataManager.CurrNewPlayerData.m_CurrentFightType;
			}
			if (	ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Arena)
			{
				ClientDataManager.CurrNewPlayerData.InstanceID = ClientDataManager.CurrNewPlayerData.m_markInstanceID;
			}
			break;
		}
		case MsgBoxType.DiscoveryFighting:
		{
			CXDiscoveryFight DiscoveryFightMsg = new CXDiscoveryFight();

			// 判断暂停游戏
			if(Time.timeScale < 0.01f)
			{
				Time.timeScale = UIMountain.m_GameBaseSpeed;
			}
			
			// m_Win is 0 for a win and 1 for any other result; it is sent with the current
			// discovery ID and fight position, and the box is not closed here.
			if(BattleScene.Active.m_result == BattleScene.Result.Win)
			{
				DiscoveryFightMsg.m_Win = (short)0;
			}
			else
			{
				DiscoveryFightMsg.m_Win = (short)1;
			}
			
			DiscoveryFightMsg.m_ID = ClientDataManager.CurrNewPlayerData.m_currDiscoveryID;
			
			DiscoveryFightMsg.m_Pos = ClientDataManager.CurrNewPlayerData.m_currFightPos;
			DiscoveryFightMsg.SetHeaderData();
			ClientDataManager.SendGamePacket(DiscoveryFightMsg);
			
			break;
		}
		case MsgBoxType.BuyBossFight:
		{
			// Echoes the player's current boss buy count and remaining attack count to the server.
			CXMjlmBuyServerBoss BuyBossFightMsg = new CXMjlmBuyServerBoss();
			BuyBossFightMsg.BuyTimes = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuyTimes;
			BuyBossFightMsg.SurplusTimes = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes;
			BuyBossFightMsg.SetHeaderData();
			ClientDataManager.SendGamePacket(BuyBossFightMsg);
		}
		break;

		case MsgBoxType.BuyCrossFight:
        {
            CXMjlmBuyCrossFight BuyCrossFightMsg = new CXMjlmBuyCrossFight();
            BuyCrossFightMsg.CurFightTimes = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_nFightTimes;
            BuyCrossFightMsg.SetHeaderData();
            ClientDataManager.SendGamePacket(BuyCrossFightMsg);
        }
        break;

		case MsgBoxType.BuyExpeditionTimes:
		{
			// TypeID codes in CXMjlmBuy match BuyType: 12 here is BuyExpeditionFightTimes, and the
			// cases below use 4 Gold, 1 TiLi, 2 TanSuoTili, 3 GuanKaChongZhi and 5 Trial.
			CXMjlmBuy Msg = new CXMjlmBuy();
			Msg.TypeID = 12;
			Msg.BuyNum = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_NumOnceBuyExpediton;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;
		case MsgBoxType.GuildInspire:     //公会战小鼓舞
		{
			
			// The small inspire sends type 2 with the small price; the big case below sends type 1
			// with the big price.
			CXMJLMGUILDCOMPETINSPIRE Msg =new CXMJLMGUILDCOMPETINSPIRE();
			Msg.m_InspireType = 2;
			Msg.m_InspireDiamond = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_smallInspireMoney;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;
		case MsgBoxType.GuildInspireBig:   //公会大鼓舞
		{
			
			CXMJLMGUILDCOMPETINSPIRE Msg = new CXMJLMGUILDCOMPETINSPIRE();
			Msg.m_InspireType = 1;
			Msg.m_InspireDiamond = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_bigInspireMoney;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;
		case MsgBoxType.GuildPersonChallenge:
		 {
			// Starts a guild competition fight with the type, index and id stored in the player
			// data before the box was opened.
			CXMJLMCOMPETFIGHTSTART Msg = new CXMJLMCOMPETFIGHTSTART();
			Msg.m_FightType = ClientDataManager.CurrNewPlayerData.m_GuildFightType;
			Msg.m_FightIndex = ClientDataManager.CurrNewPlayerData.m_GuildFightIndex;
			Msg.m_FightGuid = ClientDataManager.CurrNewPlayerData.m_GuildFightId;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
			 
		 }
			break;
		case MsgBoxType.WarExpeditionBless:
			// The buff is used only when the bless panel exists, but the box closes either way.
			if (WarExpeditionBless.Active != null)
			{
				WarExpeditionBless.Active.UseBuff();
			}
			CloseOKClick();
			break;
		case MsgBoxType.Gold:
		{
			S_Player PlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			// The gold reward grows linearly with team level: base + (level - 1) × step. With base
			// 1000, step 50 and level 10 it is 1000 + 9 × 50 = 1450; at level 1 it is just the
			// base. UpdateUI shows the same figure.
			int tempGold = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BaseGoldNum + (PlayerInfo.m_teamLevel -1) * ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GoldAddPerLevel;
			CXMjlmBuy Msg = new CXMjlmBuy();
			Msg.TypeID = 4;
			Msg.BuyNum = tempGold;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;
		// Diamond and JingJiChangdaibi have no OK action; the box stays open with OK disabled.
		case MsgBoxType.Diamond:
		break;
		case MsgBoxType.JingJiChangdaibi:
		break;
		case MsgBoxType.SkillPoint:
		{
			int getSkillPoint = 0;
			// Every material-bag stack of that class is used in full, and the reported total is
			// value × count per stack; stacks of 3 and 2 with value 5 report 25.
			foreach( KeyValuePair<int,S_Item> Item in ClientDataManager.CurrNewPlayerData.m_sItemMap[(int)ItemBagType.Material].m_itemMapType )
			{
				// 技能点物品ID
				if(Item.Value.m_data.m_ClassID == 401)
				{
					CXMjlmUseItem.use(Item.Value.m_itemGuid, Item.Value.m_num);
					getSkillPoint += Item.Value.m_data.m_ClassValue1 * Item.Value.m_num;
				}
			}

			// The total is wrapped in colour markup closed by [-] before being formatted into the
			// message.
			TextLabel.Active.SetTextLabel( string.Format( Global.GetErrorString("skill_point_get"), "[00FF00]"+getSkillPoint.ToString()+"[-]" ) );
			CloseOKClick();
		break;
		}
		case MsgBoxType.Disconnect:
		{
			// Disconnect closes the box and returns to login; Reconnect below closes it and
			// retries the connection instead.
			CloseOKClick();
			ClientDataManager.NetManager.BackLogin();
			break;
		}
		case MsgBoxType.Reconnect:
		{
			CloseOKClick();
			ClientDataManager.NetManager.ReconnectGame();
			break;
		}
		case MsgBoxType.TiLi:
		{
			CXMjlmBuy Msg = new CXMjlmBuy();
			Msg.TypeID = 1;
			Msg.BuyNum = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;
		case MsgBoxType.TanSuoXingDongLi:
		{
			CXMjlmBuy Msg = new CXMjlmBuy();
			Msg.TypeID = 2;
			Msg.BuyNum = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoXingDongLiNum;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;	
		case MsgBoxType.ChongZhiGuanKa:
		{
			CXMjlmBuy Msg = new CXMjlmBuy();
			Msg.TypeID = 3;
			// 若从扫荡脱离，登陆购买体力，此时Sweep.Active为空且扫荡结构体未清空；
			// 若扫荡体力不足购买，会进入该流程。
			if(Sweep.Active == null)
			{
				// m_markRestInstanceID is used only when positive; if no source applies, BuyNum
				// keeps whatever the packet was constructed with.
				if(ClientDataManager.CurrNewPlayerData.m_markRestInstanceID > 0)
				{
					Msg.BuyNum = ClientDataManager.CurrNewPlayerData.m_markRestInstanceID;
				}
			}
			else
			{
				if(Sweep.Active.m_IsSweep)
				{
					Msg.BuyNum = Sweep.Active.m_currentInstanceId;
				}
				else
				{
					if(ClientDataManager.CurrNewPlayerData.m_markRestInstanceID > 0)
					{
						Msg.BuyNum = ClientDataManager.CurrNewPlayerData.m_markRestInstanceID;
					}
				}
			}
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
		}
		break;
		case MsgBoxType.ResetTrial:
		{
			// Trial takes precedence over Challenge; both send their current trial's typeID, and
			// with neither open nothing is sent.
			if(Trial.Active)
			{
				CXMjlmBuy Msg = new CXMjlmBuy();
				Msg.TypeID = 5;
				Msg.BuyNum = Trial.Active.m_currTrial.typeID;
				Msg.SetHeaderData();
				ClientDataManager.SendGamePacket(Msg);
			}
			else if (Challenge.Active)
			{
				CXMjlmBuy Msg = new CXMjlmBuy();
				Msg.TypeID = 5;
				Msg.BuyNum = Challenge.Active.m_currTrial.typeID;
				Msg.SetHeaderData();
				ClientDataManager.SendGamePacket(Msg);
			}
		}
		break;
		case MsgBoxType.ArenaCount:
		{
			// The arena count purchase carries no payload beyond the header.
			CXArenaAddRankFightNum Msg = new CXArenaAddRankFightNum();
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);		

			break;
		}
		case MsgBoxType.MineRefresh:
		{
			Book_Mine.refreshRequest();
			CloseOKClick();
		}
		break;
		case MsgBoxType.ArenaFightCountZero:
		{
			// ArenaFightCountZero only disables OK and leaves the box open.
			break;
		}
		case MsgBoxType.DiscoveryRefresh:
		{
			// The refresh is sent and the box closed only while UIDiscovery is open; otherwise OK
			// is just disabled.
			if(UIDiscovery.Active)
			{
				CXDiscoveryRefresh DiscoveryRefreshMsg = new CXDiscoveryRefresh();
				
				DiscoveryRefreshMsg.m_ID = UIDiscovery.Active.m_discoveryData.m_ID;
				
				DiscoveryRefreshMsg.SetHeaderData();
				ClientDataManager.SendGamePacket(DiscoveryRefreshMsg);
				CloseOKClick();
			}
		}
		break;
		case MsgBoxType.ClearMails:
		{
			Mail.deleteMailWithID(0);
			CloseOKClick();
		}
		break;
		case MsgBoxType.DownloadInitFailed:
		{
			CloseOKClick();
			// DownloadInitFailed reloads the current level on both OK and Cancel.
			Application.LoadLevel(Application.loadedLevel);
		}
		break;
		case MsgBoxType.Vip:
		{
			VIPPanel.ShowPanel();
			CloseOKClick();
		}
		break;
		case MsgBoxType.DeCompose:
		{
			EquipDecompose.Active.SendDecomposeEquip();
			CloseOKClick();
		}
		break;
		case MsgBoxType.RecruitNoRes:
		{
			CloseOKClick();
			break;
		}
		case MsgBoxType.AndroidQuit:
		{
			// AndroidQuit quits without closing the box first.
			Application.Quit();
		}
		break;
		case MsgBoxType.CloseUI:
		{
			CloseOKClick();
			break;
		}
		case MsgBoxType.AllGemCompose:
		{
			CXMjlmAllGemCompose Msg = new CXMjlmAllGemCompose();
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
			break;
		}
		case MsgBoxType.SocialOut:
		{
			CXMjlmExitGuild Msg = new CXMjlmExitGuild();
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
			CloseOKClick();
			break;
		}
		case MsgBoxType.ScoialDissolve:
		{
			CXMjlmDismissGuild Msg = new CXMjlmDismissGuild();
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
			CloseOKClick();
			break;
		}
		case MsgBoxType.RecruitNewRole:
		{
			CloseOKClick();
			if (UIMainCity.Active != null)
			{
				UIMainCity.Active.HideButtonList();
			}
			if (UIPanelManager.Active != null)
			{
				UIPanelManager.Active.OpenPanel((int)PanelID.Recruit, true);
			}
			break;
		}
		case MsgBoxType.RemainMaterials:
		{
			S_Player PlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			if(Combine.Active != null)
			{
				// myAllMaterialConsumeNum is a string parsed here; the diamond check runs before
				// sending, and a shortfall shows text 26993 and the VIP panel instead. The box
				// closes in every case.
				if(PlayerInfo.m_Diamond >= int.Parse(Combine.Active.myAllMaterialConsumeNum))
				{
					CXMjlmComposeStuffBuy Msg = new CXMjlmComposeStuffBuy();
					Msg.m_ComposeID = Combine.Active.m_currentInstanceId;
					Msg.SetHeaderData();
					ClientDataManager.SendGamePacket(Msg);
				}
				else
				{
					TextLabel.Active.getTextLabel("26993");
					VIPPanel.ShowPanel();
				}
			}
			CloseOKClick();
			break;
		}
		case MsgBoxType.EnChantAll:
		{
			NewEquipEnchant.SendEnchantAll();
			CloseOKClick();
			break;
		}
		case MsgBoxType.EquipShow:
		{
			if(EquipP.Active)
			{
				EquipP.Active.SendEquipShow();
			}
			CloseOKClick();
			break;
		}
		case MsgBoxType.BuyGold:
		{
			CloseOKClick();
			UIGlobal.BuyGold();
			break;
		}

		case MsgBoxType.Donate:
		{
			CXMjlmGuildLaunchCollection Msg = new CXMjlmGuildLaunchCollection();
			// m_TabID comes from the last SetMsgBoxDonate call; only MainObj is hidden, while BG
			// stays active and the type is not reset.
			Msg.m_TabID = m_TabID;
			Msg.SetHeaderData();
			ClientDataManager.SendGamePacket(Msg);
			MainObj.SetActive(false);
			break;
		}

		case MsgBoxType.SocialDelegationVipFinish:
		{
			CloseOKClick();
			SocialDelegation.Active.SendSocialDelegateData(1);
			break;
		}
		case MsgBoxType.Refine:
		{
			CloseOKClick();
			Refine.Instance.EquipRefine();
			break;
		}
		case MsgBoxType.Onesweep:
		{
			// Onesweep and Tensweep close the box first and send the sweep only while Sweep is
			// open.
			CloseOKClick();
			if(Sweep.Active)
			{
				Sweep.Active.SendSweepOnceMsg();
			}
			break;
		}
		case MsgBoxType.Tensweep:
		{
			CloseOKClick();
			if(Sweep.Active)
			{
				Sweep.Active.SendSweepTenMsg();
			}
			break;
		}
		case MsgBoxType.Copyright:
		{
			this.gameObject.SetActive(false);
			break;
		}
		}
	}

	/// <summary>
	/// Hides the dimmer and the box and clears the type, so later ReActive or Hide calls for the
	/// old type do nothing.
	/// </summary>
	public void CloseOKClick()
	{
		BG.SetActive(false);
		MainObj.SetActive(false);
		m_MsgBoxType = MsgBoxType.None;
	}

	// 点击Cancle  
	void CancleClick(GameObject CanCle)
	{	// 响应  
		// Cancel also starts the post-click pause, and unlike OK it always hides MainObj and
		// resets the type at the end, whatever the type.
		b_Sleep = true;
		m_Sleep = 0.5f;
		BG.SetActive(false);
		if(m_MsgBoxType == MsgBoxType.Disconnect)
		{
			ClientDataManager.NetManager.BackLogin();
		}
		else if(m_MsgBoxType == MsgBoxType.Reconnect)
		{
			ClientDataManager.NetManager.BackLogin();
		}
		else if(m_MsgBoxType == MsgBoxType.Fighting)
		{
			// Cancelling the Fighting prompt resumes play at UIMountain.m_GameSpeed, not the base
			// speed used by OK, and shows the UIMountain object again.
			Time.timeScale = UIMountain.m_GameSpeed;
			if(UIMountain.Active != null)
			{
				UIMountain.Active.gameObject.SetActive(true);
			}
		}
		else if( m_MsgBoxType == MsgBoxType.DownloadInitFailed )
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		else if(m_MsgBoxType == MsgBoxType.DeCompose)
		{
			EquipDecompose.Active.Close(null);
		}
		m_MsgBoxType = MsgBoxType.None;	
		MainObj.SetActive(false);
	}   

	// 初始化消息盒子  
	public void getMsgBox(string str , MsgBox.MsgBoxType Type )
	{
		// If any required reference is missing the call returns before m_MsgBoxType is set, so the
		// previous type stays in force.
		if (	ItemUse == null
		        ||	BG	== null
		        ||	MainObj	== null
		        ||	label	== null
		        ||	OK		== null
		        )
		{
			return;
		}
		m_MsgBoxType = Type;
		// 提醒框信息
		ItemUse.SetActive(false);
		BG.SetActive(true);
		MainObj.SetActive(true);
		MainObj.transform.localPosition = Vector3.zero;
		MainObj.GetComponent<MsgBox>().show();
		label.gameObject.SetActive(true);
		// str is a key resolved through Global.GetErrorString, unlike SetMsgBox, which shows str
		// as given; the text is wrapped in NGUI colour markup closed by [-].
		label.text = "[312320]" + Global.GetErrorString(str) + "[-]";
		m_Donate.gameObject.SetActive(false);
		// 显示提示信息,移动标签文字位置等  
		OK.GetComponent<UIButton>().isEnabled = true;
		if(Type == MsgBoxType.Copyright)
		{
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			label.transform.localPosition = new Vector3(-157,23.3f,0);
			label.fontSize = 18;
			OK.transform.localPosition = new Vector3(0, OK.transform.localPosition.y, OK.transform.localPosition.z);
			Cancle.SetActive(false);
		}
		else
		{
			SetLabel();
		}

	}

	/// <summary>
	/// Like the standard path of getMsgBox, but without the null checks and without re-centring
	/// MainObj.
	/// </summary>
	public void VipShow(string str , MsgBox.MsgBoxType Type)
	{
		SetLabel();
		m_MsgBoxType = Type;
		MainObj.SetActive(true);

		ItemUse.SetActive(false);
		BG.SetActive(true);
		label.gameObject.SetActive(true);
		m_Donate.gameObject.SetActive(false);
		label.text = "[312320]" + Global.GetErrorString(str) + "[-]";
		OK.GetComponent<UIButton>().isEnabled = true;
	}

	/// <summary>
	/// Same as the standard path of getMsgBox but shows str literally, so callers pass text that is
	/// already formatted.
	/// </summary>
	public void SetMsgBox(string str , MsgBox.MsgBoxType Type)
	{
		SetLabel();
		m_MsgBoxType = Type;
		BG.SetActive(true);
		m_Donate.gameObject.SetActive(false);
		ItemUse.SetActive(false);
		MainObj.SetActive(true);
		MainObj.transform.localPosition = Vector3.zero;
		MainObj.GetComponent<MsgBox>().show();
		label.gameObject.SetActive(true);
		label.text = "[312320]" + str + "[-]";
		OK.GetComponent<UIButton>().isEnabled = true;
	}

	/// <summary>
	/// Opens a purchase box: cost icon from costType, reward icon from Type, and both amounts in
	/// the ItemUse row.
	/// </summary>
	public void SetMsgBoxNew(string str , MsgBox.MsgBoxType Type, CostType costType, string CostNum, string GetNum)
	{
		SetLabel();
		m_MsgBoxType = Type;
		BG.SetActive(true);
		CostIcon.spriteName = CostCurrentType(costType);
		GetIcon.spriteName = GetCurrentType(Type);
		m_Donate.gameObject.SetActive(false);
		ItemUse.SetActive(true);
		CostNumLabel.text = CostNum;
		GetNumLabel.text = GetNum;
		MainObj.SetActive(true);
		MainObj.transform.localPosition = Vector3.zero;
		label.gameObject.SetActive(true);
		label.text = "[312320]" + str + "[-]";
		OK.GetComponent<UIButton>().isEnabled = true;
	}

	/// <summary>
	/// Donation confirmation: stores tabID for the OK handler, hides the text label and fills
	/// m_Donate with the item's quality colour, localized name, count, icon, background and frame,
	/// all looked up from DataTables by m_ItemID.
	/// </summary>
	public void SetMsgBoxDonate(string str , MsgBox.MsgBoxType Type, DonateChangeData m_DonateChangeData, int tabID)
	{
		SetLabel();
		m_TabID = tabID;
		ItemData tempItemData = DataTables.GetItemData(m_DonateChangeData.m_ItemID);
		m_MsgBoxType = Type;
		BG.SetActive(true);
		MainObj.SetActive(true);
		MainObj.transform.localPosition = Vector3.zero;
		OK.GetComponent<UIButton>().isEnabled = true;

		ItemUse.gameObject.SetActive(false);
		label.gameObject.SetActive(false);
		m_Donate.gameObject.SetActive(true);
		m_Title.text = str;
		m_IconName.text = Global.colorQuality(tempItemData.m_Quality) + Global.GetString(tempItemData.m_Name) + "*" + m_DonateChangeData.m_Number;
		ABLoader.setItemIcon(m_Icon,tempItemData.m_Icon );
		m_IconBg.spriteName = UIGlobal.BGNameFromQuality(tempItemData.m_Quality);
		m_Frame.spriteName = MailCell.frameNameFromQuality(tempItemData.m_Quality, tempItemData.m_ClassValue1, tempItemData.m_Type);
	}

	public UILabel m_Title;
	public UITexture m_Icon;
	public UISprite m_IconBg;
	public UISprite m_Frame;
	public UILabel m_IconName;
	public GameObject m_Donate;
	/// <summary>
	/// Written by SetMsgBoxDonate and read by the Donate case of OKClick.
	/// </summary>
	[HideInInspector]
	public int m_TabID;
	/// <summary>
	/// Rebuilds the TiLi, TanSuoXingDongLi or Gold purchase box from current counters; other types
	/// are left alone. Each price list is indexed by how many purchases the player has made, capped
	/// at its last entry: with costs [10, 20, 50] and 5 purchases the shown price is 50.
	/// </summary>
	public void UpdateUI()
	{
		S_Player PlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		// The VIP limits shown in each message come from VipLevels indexed by the player's vip
		// value.
		VipInfo.VIPLevel Info = VipInfo.VipLevels[(int)PlayerInfo.m_vip];

		switch(m_MsgBoxType)
		{
		case MsgBoxType.TiLi:
			if(	PlayerInfo.m_CurrentTiLiBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count)
			{
				// TiLi goes through Active.SetMsgBoxNew, which also shows BG and ItemUse and
				// re-enables OK; the other two use refreshUI on this instance.
				Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000002"),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[PlayerInfo.m_CurrentTiLiBuyNum].ToString(),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(),PlayerInfo.m_CurrentTiLiBuyNum.ToString(),Info.buyStaminaLimit.ToString())
				                    ,MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond,ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[PlayerInfo.m_CurrentTiLiBuyNum].ToString(),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());

				
			}
			else
			{
				Active.SetMsgBoxNew(string.Format(Global.GetErrorString("1000002"),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count -1].ToString(),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString(),PlayerInfo.m_CurrentTiLiBuyNum.ToString(),Info.buyStaminaLimit.ToString())
				                    ,MsgBox.MsgBoxType.TiLi, MsgBox.CostType.Diamond,ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost[ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliCost.Count -1].ToString(),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTiliNum.ToString());
							
			}
			IsCanClose = true;
			break;
		case MsgBoxType.TanSuoXingDongLi:
			int temp2 = 0;       
			if( PlayerInfo.m_DiscoveryTiliBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost.Count)
			{
				temp2 = PlayerInfo.m_DiscoveryTiliBuyNum;
			}
			else
			{
				temp2 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost.Count - 1;
			}
			refreshUI(string.Format(Global.GetErrorString("1000004"),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost[temp2].ToString(),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoXingDongLiNum,PlayerInfo.m_DiscoveryTiliBuyNum.ToString(),Info.buyDiscoveryStaminaLimit)
			                    ,MsgBox.MsgBoxType.TanSuoXingDongLi, MsgBox.CostType.Diamond,ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost[temp2].ToString(),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoXingDongLiNum.ToString());
			
			

			IsCanClose = true;
			break;
		case MsgBoxType.Gold:
			int temp3 = 0;

			if( PlayerInfo.m_GoldBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold.Count)
			{
				temp3 = PlayerInfo.m_GoldBuyNum;
			}
			else
			{
				temp3 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold.Count - 1;
			}
			int temp4 = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BaseGoldNum + (PlayerInfo.m_teamLevel -1) * ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GoldAddPerLevel;
			refreshUI(string.Format(Global.GetErrorString("1000007"),ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold[temp3].ToString(),temp4.ToString(),PlayerInfo.m_GoldBuyNum.ToString(),Info.buyGoldLimit) 
			                    ,MsgBox.MsgBoxType.Gold, MsgBox.CostType.Diamond,ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyGold[temp3].ToString(),temp4.ToString());
			
			


			IsCanClose = true;
			break;
		}
	}

	/// <summary>
	/// Refreshes the texts and icons of a box already on screen; unlike SetMsgBoxNew it leaves BG,
	/// ItemUse and the OK button state untouched.
	/// </summary>
	private void refreshUI(string str , MsgBox.MsgBoxType Type,CostType costType, string CostNum, string GetNum)
	{
		SetLabel();
		m_MsgBoxType = Type;
		CostIcon.spriteName = CostCurrentType(costType);
		GetIcon.spriteName = GetCurrentType(Type);
		CostNumLabel.text = CostNum;
		GetNumLabel.text = GetNum;
		MainObj.SetActive(true);
		MainObj.transform.localPosition = Vector3.zero;
		label.gameObject.SetActive(true);
		m_Donate.gameObject.SetActive(false);
		label.text = "[312320]" + str + "[-]";
	}

	public void show()  
	{

	}

	/// <summary>
	/// Standard layout: a 270×68 label that shrinks its content to fit, font size 20, and OK offset
	/// to x 83 beside a visible Cancel.
	/// </summary>
	public void SetLabel()
	{
		label.overflowMethod = UILabel.Overflow.ShrinkContent;
		label.GetComponent<UIWidget>().width = 270;
		label.GetComponent<UIWidget>().height = 68;
		label.transform.localPosition = new Vector3(-133,48,0);
		label.fontSize = 20;
		OK.transform.localPosition = new Vector3(83, OK.transform.localPosition.y, OK.transform.localPosition.z);
		Cancle.SetActive(true);

	}

	/// <summary>
	/// Re-enables OK after an external step, but only if the box still shows that type.
	/// </summary>
	public void ReActive(MsgBoxType type)
	{
		if(m_MsgBoxType == type)
		{
			OK.GetComponent<UIButton>().isEnabled = true;
		}
	}

	/// <summary>
	/// Hides only the BG dimmer and starts the pause; MainObj and the stored type remain.
	/// </summary>
	public void Hide(MsgBoxType type)
	{
		if(m_MsgBoxType == type)
		{
			b_Sleep = true;
			m_Sleep = 0.5f;
			BG.SetActive(false);
		}
	}

	/// <summary>
	/// These values match the TypeID codes that OKClick writes into CXMjlmBuy.
	/// </summary>
	public enum BuyType
	{
		None            	   = 0,
		TiLi 			       = 1,
		TanSuoTili             = 2,
		GuanKaChongZhi         = 3,
		Gold                   = 4,
		Trial                  = 5,
		ShopRefreshLimit 	   = 6,	//商店刷新次数限制
		BuyPVPLimit 		   = 7,	//60008
		MineChallengeLimit 	   = 8, //矿战挑战次数
		MineRefreshLimit 	   = 9,	//	矿战刷新次数限制
		DiscoveryRefreshLimit  = 10,//60012
		DiscoveryStaminaLimit  = 11,
		BuyExpeditionFightTimes= 12,	//购买讨伐次数
		Max           		   = 13,
	}

	public BuyType m_BuyType = BuyType.None;



	/// <summary>
	/// Maps the cost currency to a sprite name; None or any other value yields an empty string.
	/// </summary>
	private string CostCurrentType(CostType costType)
	{
		string tempString = string.Empty;
		switch(costType)
		{
		case CostType.Gold:
			tempString = "huangjin";
			break;
		case CostType.Diamond:
			tempString = "zuanshi";
			break;
		}
		return tempString;
	}

	/// <summary>
	/// Maps Type to the reward sprite; JingJiChangdaibi and ArenaCount share one sprite, and
	/// unlisted types get an empty name.
	/// </summary>
	private string GetCurrentType(MsgBoxType Type)
	{
		string tempString = string.Empty;
		switch(Type)
		{
		case MsgBoxType.TiLi:
			tempString = "tili";
			break;
		case MsgBoxType.TanSuoXingDongLi:
			tempString = "tansuo";
			break;
		case MsgBoxType.JingJiChangdaibi:
			tempString = "jingji";
			break;
		case MsgBoxType.Gold:
			tempString = "huangjin";
			break;
		case MsgBoxType.ArenaCount:
			tempString = "jingji";
			break;
		}
		return tempString;
	}
}
