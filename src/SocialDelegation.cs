/*
 * Shows the guild bounty task panel from one static SocialDelegateResult that other code fills.
 * ShowDelegation draws the task's name, icon, star row, rewards and remaining attempts from the
 * bounty table. Update calls refreshTime about once a second to pick a State from m_Working and
 * m_FinishTime and to update the countdown caption. The Goto button acts on that State by sending
 * a start packet, a claim packet or a diamond-related packet for the task. updateShowRedPoint and
 * updateDelegationBySocial are static helpers that read or reset the shared result without a
 * panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class SocialDelegation : MonoBehaviour
{
    public GameObject m_Goto;
    public GameObject m_Close;
    public UILabel m_TaskName;
    public UITexture m_TaskIcon;
    public UISprite m_IconBg;
    public UILabel m_TaskContent;
    public UILabel m_CountDownTime;//倒数时间
    public UILabel m_CountDown;
    public UILabel m_CountDownTitle;

    public UILabel m_ActiveGet;
    public UILabel m_remainCount;//剩余次数

    public UISprite m_kuangBg;
    public UITexture m_Reward1Icon;
    public UILabel m_Reward1Num;
    public UISprite m_Reward1Bg1;
    public UISprite m_Reward1Bg2;

    public UITexture m_Reward2Icon;
    public UILabel m_Reward2Num;
    public UISprite m_Reward2Bg1;
    public UISprite m_Reward2Bg2;
	
	public UIButton m_Button1;
	public UIButton m_Button2;

    public UISprite m_KuangBg;
    public ArrayList m_starList;
    public UIAtlas _altas;

    /// <summary>
    /// Shared by all instances and the static helpers; refreshTime, TapGotoButton and
    /// updateShowRedPoint return early when it is null.
    /// </summary>
    public static SocialDelegateResult m_resultData;
    public static SocialDelegation Active = null;
	
	
	/// <summary>
	/// Starting above 1.0 makes the first Update call refreshTime right away.
	/// </summary>
	private float m_refreshtime = 1.1f;
	
		
	public UILabel m_Title;
	public UILabel m_remain;
	public UILabel m_RightTitle;
	public UILabel m_Active;
	public UILabel m_Reward;
	public UILabel m_CountDownTitleLabel;
	public class SocialDelegateResult
	{
		public int m_TaskID = 0;
		public byte m_Working;//1:工作中，0:受领任务
		/// <summary>
		/// refreshTime treats a positive value as time still running and zero or below as finished,
		/// and formats it with Global.GetTimeString.
		/// </summary>
		public float m_FinishTime;//完成时间
		public int m_TaskCount;//挑战次数
		public int m_MaxTaskCount;//最大挑战次数
		public int m_Diamond;//立即完成消耗钻石
	};
	
    void Start()
    {
        UIEventListener.Get(m_Goto).onClick = TapGotoButton;
        UIEventListener.Get(m_Close).onClick = TapCloseButton;

        if (m_Title != null && m_remain != null && m_RightTitle != null && m_Active != null && m_Reward != null && m_CountDownTitleLabel != null)
        {
		  m_Title.text = Global.GetErrorString("3000005");
		  m_remain.text = Global.GetErrorString("28313")+":";
		  m_RightTitle.text= Global.GetErrorString("28314");
		  m_Active.text = Global.GetErrorString("28309");
		  m_Reward.text = Global.GetErrorString("28315");
		  m_CountDownTitleLabel.text = Global.GetErrorString("28316");
        }
    }
	
	void Awake()
	{
	    if(SocialDelegation.Active == null)
		{
	         SocialDelegation.Active = this;
		}
	}

    /// <summary>
    /// Derived by refreshTime from the shared result; it stays None until the first refresh.
    /// </summary>
    private enum State
    {
        None = 0,
        start, //开始任务
        receive,//领取奖励
        Immediatelytoreceive//可以立即领取奖励
    }

    private State Type;


	void Update()
	{
		// Unscaled time keeps the countdown ticking when timeScale changes. Subtracting 1.0
		// instead of zeroing keeps the leftover fraction, so refreshes stay about one second
		// apart.
		m_refreshtime += Time.unscaledDeltaTime;
		if(m_refreshtime >= 1.0f)
		{
			refreshTime();
			m_refreshtime -= 1.0f;
		}
	}

    public void RefreshUI()
    {
        ShowDelegation(m_resultData);
    }



    //加载开始任务系统
    public void sendBountyTaskService(Int16 argType)
    {
        // Requests the current bounty task; the packet carries only its header.
        CXMjlmGetBountyTask packet = new CXMjlmGetBountyTask();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

	void TapGotoButton(GameObject pauseBtn)
	{
        if (m_resultData == null)
            return;

        // No attempts left blocks starting a new task.
        int taskCount = m_resultData.m_MaxTaskCount - m_resultData.m_TaskCount;
        if (taskCount <= 0 && Type == State.start)
        {
            TextLabel.Active.getTextLabel("27777");
            return;
        }
        // start begins the task by ID, receive claims it with UseDiamond 0, and
        // Immediatelytoreceive sends a separate diamond-related packet for the task instead of
        // finishing it directly.
        if (Type == State.start)
        {
            CXMjlmGuildTaskBegin sPacket = new CXMjlmGuildTaskBegin();
            sPacket.TaskID = m_resultData.m_TaskID;
            sPacket.SetHeaderData();
            ClientDataManager.SendGamePacket(sPacket);
        }
        else if (Type == State.receive)
        {
           
            SendSocialDelegateData(0);
           
        }
        else if (Type == State.Immediatelytoreceive)
        {
            CXMjlmTaskNeedDiamond sPacket = new CXMjlmTaskNeedDiamond();
            sPacket.TaskID = m_resultData.m_TaskID;
            sPacket.SetHeaderData();
            ClientDataManager.SendGamePacket(sPacket);  
        }
     }
    public void FinishBountyTaskByDiamond()
    {
        // m_Diamond is inserted into the localized format, and the SocialDelegationVipFinish type
        // selects how MsgBox handles the box.
        MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("28257"),m_resultData.m_Diamond),MsgBox.MsgBoxType.SocialDelegationVipFinish);
    }
    /// <summary>
    /// UseDiamond is sent as given, and TapGotoButton passes 0 for a normal claim; m_resultData
    /// must be set before calling.
    /// </summary>
    public void SendSocialDelegateData(Int16 UseDiamond)
    {
        CXMjlmFinishBountyTask sPacket = new CXMjlmFinishBountyTask();
        sPacket.UseDiamond = UseDiamond;
        sPacket.TaskID = m_resultData.m_TaskID;
        sPacket.SetHeaderData();
        ClientDataManager.SendGamePacket(sPacket);  
      
    }

    public void StartCountDown()
    {
       
    }

	
	void TapCloseButton(GameObject pauseBtn)
	{
		
        gameObject.SetActive(false);
	}

    public void ShowDelegation(SocialDelegateResult resultData)
    {
        if (resultData == null)
            return;

        GuildBountyTaskData guildBountyData = DataTables.GetGuildBountyTaskData(resultData.m_TaskID);

        // Star sprites from an earlier call are destroyed first so redraws do not pile up.
        if (m_starList != null)
        {
            foreach (UISprite curSprite in m_starList)
            {
                if(curSprite != null)
                {
                    GameObject.Destroy(curSprite.gameObject);
                }
            }
        }

        m_starList = new ArrayList();
        // Preset x positions for one to five centred stars: firstStarPos6[n - 1] holds the n
        // positions for level n, so level 2 uses -286 and -252.
        ArrayList firstStarPos = new ArrayList() { -333, -300, -268, -238, -205 };
        ArrayList firstStarPos1 = new ArrayList() { firstStarPos[2] };
        ArrayList firstStarPos2 = new ArrayList() { -286, -252};
        ArrayList firstStarPos3 = new ArrayList() { firstStarPos[1], firstStarPos[2], firstStarPos[3]};
        ArrayList firstStarPos4 = new ArrayList() { -323,-286, -252,-216 };
        ArrayList firstStarPos5 = new ArrayList() { firstStarPos[0], firstStarPos[1], firstStarPos[2], firstStarPos[3], firstStarPos[4]};
        ArrayList firstStarPos6 = new ArrayList() { firstStarPos1, firstStarPos2, firstStarPos3, firstStarPos4, firstStarPos5};

        if (guildBountyData != null)
        {
            // Levels above 5 are capped so the row lookup stays inside the five position lists.
            if (guildBountyData.m_Level > 5)
                guildBountyData.m_Level = 5;

            for (int i = 0; i < guildBountyData.m_Level; i++)
            {
                ArrayList positionArray = (ArrayList)firstStarPos6[guildBountyData.m_Level - 1];
                UISprite sprite = NGUITools.AddSprite(m_kuangBg.gameObject, _altas, "Star");
                sprite.type = UIBasicSprite.Type.Sliced;
                sprite.depth = 50;
                int posy = -280 + (i * 28);
                int posx = (int)positionArray[i];
               // Every star sits at y -80; only x varies.
               sprite.transform.localPosition = new Vector3(posx, -80 , 0);

                sprite.MakePixelPerfect();
                m_starList.Add(sprite);
            }

            m_TaskName.text = Global.GetString(guildBountyData.m_Name);
            m_TaskContent.text = Global.GetString(guildBountyData.m_Describe);
            ABLoader.setPortrait(m_TaskIcon, guildBountyData.m_Icon);

            m_ActiveGet.text = guildBountyData.m_ItemNum1.ToString();

            m_KuangBg.spriteName = UIGlobal.RoleAdvanceLevelQuality(guildBountyData.m_Level);

            ItemData itemData2 = DataTables.GetItemData(guildBountyData.m_ItemID2);
            ItemData itemData3 = DataTables.GetItemData(guildBountyData.m_ItemID3);
            // Icons are only set when the item record exists.
            if (itemData2 != null)
                ABLoader.setItemIcon(m_Reward1Icon, itemData2.m_Icon);
            m_Reward1Num.text = guildBountyData.m_ItemNum2.ToString();
            if (itemData3 != null)
                ABLoader.setItemIcon(m_Reward2Icon, itemData3.m_Icon);
            m_Reward2Num.text = guildBountyData.m_ItemNum3.ToString();

		// Both reward buttons share FirstChargePress, which tells them apart by object name.
		UIEventListener reward1 = UIEventListener.Get(m_Button1.gameObject);
		reward1.onPress += FirstChargePress;
		
		UIEventListener reward2 = UIEventListener.Get(m_Button2.gameObject);
		reward2.onPress += FirstChargePress;
		
			if(itemData2 != null)
			{
				  m_Reward1Bg1.spriteName = UIGlobal.BGNameFromQuality(itemData2.m_Quality);
                 	   m_Reward1Bg2.spriteName = MailCell.frameNameFromQuality(itemData2.m_Quality,itemData2.m_ClassValue1,itemData2.m_Type);
			}
			if(itemData3 != null)
			{
				   m_Reward2Bg1.spriteName = UIGlobal.BGNameFromQuality(itemData3.m_Quality);
                	  m_Reward2Bg2.spriteName = MailCell.frameNameFromQuality(itemData3.m_Quality, itemData3.m_ClassValue1, itemData3.m_Type);
			}
		
        }

        // Attempts left are clamped at zero, so max 10 with 12 used shows 0/10.
        int remainCount =  resultData.m_MaxTaskCount - resultData.m_TaskCount ;
        if (remainCount < 0)
            remainCount = 0;
        m_remainCount.text = remainCount +"/"+ resultData.m_MaxTaskCount;
    }
	
	
	
	/// <summary>
	/// The button name with reward and icon removed must parse as an int. For example, reward1icon
	/// gives 1, which selects m_ItemID2, and 2 selects m_ItemID3; any other number looks up item ID
	/// 0. Releasing hides the tip.
	/// </summary>
	void FirstChargePress(GameObject btn, bool IsOver)
	{
		
		string name = btn.name;
		name = name.Replace("reward", string.Empty);
		name = name.Replace("icon", string.Empty);
		
		int id = int.Parse(name);
		GuildBountyTaskData guildBountyData = DataTables.GetGuildBountyTaskData(m_resultData.m_TaskID);
		if(IsOver)
		{
			int ItemID = 0;
			if(id == 1)
			{
				ItemID = guildBountyData.m_ItemID2 ;
			}
			else if(id == 2)
			{
				ItemID = guildBountyData.m_ItemID3 ;
			}
			
			ItemData itemData = DataTables.GetItemData(ItemID);
			if(itemData != null)
			{
				ItemToolTips.Active.ShowTips(btn,itemData);
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}
    private void refreshTime()
    {
        if (m_resultData == null)
            return;

        // The Goto button is shown again on every tick while data exists.
        m_Goto.gameObject.SetActive(true);
        State tmpType = State.None;

        // A task that is not working can be started; a working task with time left can be finished
        // early; a working task at or below zero can be claimed.
        if (m_resultData.m_Working != 1)
        {
            tmpType = State.start;
        }
        else if (m_resultData.m_FinishTime > 0)
        {
            ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            tmpType = State.Immediatelytoreceive;
        }
        else if (m_resultData.m_FinishTime <= 0)
        {
            tmpType = State.receive;
        }

        // Captions change only on a state change, so they are not rewritten each second, while the
        // countdown text below updates on every tick.
        if (tmpType != State.None && tmpType != Type)
        {
            Type = tmpType;
            if (Type == State.start)
            {
                m_CountDownTitle.text = Global.GetErrorString("28254");
            }
            else if (Type == State.receive)
            {
                m_CountDown.gameObject.SetActive(true);
                m_CountDownTitle.text =  Global.GetErrorString("28255");
            }
            else
            {
                m_CountDown.gameObject.SetActive(true);
                m_CountDownTitle.text = Global.GetErrorString("28256");
            }
        }
        m_CountDownTime.text = Global.GetTimeString(m_resultData.m_FinishTime);
    }

    /// <summary>
    /// True when a working task has finished, or when no task is running but a task is assigned,
    /// attempts remain and the finish time is at or below zero.
    /// </summary>
    public static bool updateShowRedPoint()
    {
        if (m_resultData == null)
            return false;
        if (m_resultData.m_Working == 1 && m_resultData.m_FinishTime <= 0)
        {
            return true;
        }
        else if (m_resultData.m_Working != 1 && m_resultData.m_TaskID != 0 && (m_resultData.m_MaxTaskCount - m_resultData.m_TaskCount) > 0 &&m_resultData.m_FinishTime <= 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// argType 0 sets task 1 as not started, with 1 of 10 attempts used, so updateShowRedPoint
    /// returns true. argType 1 zeroes every field, so it returns false. Other values only make sure
    /// the object exists.
    /// </summary>
    public static  void updateDelegationBySocial(int argType)
    {
        if (m_resultData == null)
        {
           m_resultData = new  SocialDelegateResult();
        }
        if (argType == 0)//升级
        {
            m_resultData.m_TaskID = 1;
            m_resultData.m_Working = 0;
            m_resultData.m_FinishTime = 0;
            m_resultData.m_TaskCount = 1;
            m_resultData.m_MaxTaskCount = 10;
        }
        else if (argType == 1)//降级
        {
            m_resultData.m_TaskID = 0;
            m_resultData.m_Working = 0;
            m_resultData.m_FinishTime = 0;
            m_resultData.m_TaskCount = 0;
            m_resultData.m_MaxTaskCount =0;

        }
    }
}
