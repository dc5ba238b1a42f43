/*
 * Runs the base information panel of the guild PVP view: the player's points, battle value, guild
 * rank and rank reward items. A static Active accessor creates the panel on first use from a
 * Resources prefab under the guild PVP rank window. OpenWin shows the panel and refreshes every
 * value from the current player's competition data. Start localizes the captions and wires three
 * buttons, each of which only sends a request packet for the guild ranking, the personal ranking
 * or the fight log.
 */
using UnityEngine;

public class GuildWin_BaseInfo : MonoBehaviour {

    /// <summary>
    /// Cached instance returned by Active; while it is null, the next read of Active instantiates a
    /// fresh panel.
    /// </summary>
    public static GuildWin_BaseInfo m_Active=null;
    public GameObject m_GuildRankObj;
    public GameObject m_PersonRankObj;
    public GameObject m_BattleRecordObj;

    public UILabel m_PointDesc;
    public UILabel m_BattleDesc;
    public UILabel m_TodyTitleDesc;
    public UILabel m_GuildRankDesc;
    public UILabel m_AwardDesc;
    public UILabel m_BtnGuildRankDesc;
    public UILabel m_BtnPersonRankDesc;
    public UILabel m_BtnBattleDesc;

    public UILabel m_Point;
    public UILabel m_battle;
    public UILabel m_GuildRank;
    public UILabel m_Award1Num;
    public UILabel m_Award2Num;
    public UITexture m_Item1Icon;
    public UITexture m_Item2Icon;

    static string m_path = "UI/GuildPVPUI/BaseInfos";

    /// <summary>
    /// Loads the prefab, instantiates it, parents it under GuildPVPRank.Active and resets local
    /// position, rotation and scale so it sits exactly on its parent. The instance is cached from
    /// the GuildWin_BaseInfo component on the new object, so the prefab must carry one.
    /// </summary>
    public static GuildWin_BaseInfo Active
    {
        get
        {
            if(m_Active == null)
            {
                GameObject _prefab = Resources.Load<GameObject>(m_path);
                GameObject _go = Instantiate<GameObject>(_prefab);

                // Setting transform.parent keeps the world position, which is why the local
                // transform is reset right after.
                _go.transform.parent = GuildPVPRank.Active.transform;
                _go.transform.localPosition = Vector3.zero;
                _go.transform.localRotation = Quaternion.identity;
                _go.transform.localScale = Vector3.one;

                m_Active = _go.GetComponent<GuildWin_BaseInfo>();
            }
            return m_Active;
        }
    }
    void Start()
    {
        if (m_GuildRankObj != null)
        {
            UIEventListener.Get(m_GuildRankObj).onClick = InitGuildRankInfo;
        }
        if (m_PersonRankObj != null)
        {
            UIEventListener.Get(m_PersonRankObj).onClick = InitPersonRankInfo;
        }
        if (m_BattleRecordObj != null)
        {
            UIEventListener.Get(m_BattleRecordObj).onClick = InitBattleRecordRankInfo;
        }
        if (m_PointDesc != null)
        {
            m_PointDesc.text = Global.GetErrorString("28629");
        }
        if (m_BattleDesc != null)
        {
            m_BattleDesc.text = Global.GetErrorString("28100");
        }
        if (m_TodyTitleDesc != null)
        {
            m_TodyTitleDesc.text = Global.GetErrorString("28624");
        }
        if (m_GuildRankDesc != null)
        {
            m_GuildRankDesc.text = Global.GetErrorString("28625");
        }
        if (m_AwardDesc != null)
        {
            m_AwardDesc.text = Global.GetErrorString("28626");
        }
        if (m_BtnGuildRankDesc != null)
        {
            m_BtnGuildRankDesc.text = Global.GetErrorString("28612");
        }
        if (m_BtnPersonRankDesc != null)
        {
            m_BtnPersonRankDesc.text = Global.GetErrorString("28614");
        }
        if (m_BtnBattleDesc != null)
        {
            m_BtnBattleDesc.text = Global.GetErrorString("28615");
        }
    }

    void InitGuildRankInfo(GameObject btn)
    {
        CXMJLMCOMPETGUILDRANKING sendpacket = new CXMJLMCOMPETGUILDRANKING();
        sendpacket.SetHeaderData();
        ClientDataManager.SendGamePacket(sendpacket);
    }

    void InitPersonRankInfo(GameObject btn)
    {
        CXMJLMCOMPETPLAYERRANKING sendpacket = new CXMJLMCOMPETPLAYERRANKING();
        sendpacket.SetHeaderData();
        ClientDataManager.SendGamePacket(sendpacket);
    }

    void InitBattleRecordRankInfo(GameObject btn)
    {
        CXMJLMCOMPETFIGHTLOG sendpacket = new CXMJLMCOMPETFIGHTLOG();
        sendpacket.SetHeaderData();
        ClientDataManager.SendGamePacket(sendpacket);
    }

    void SetRewardInfo(int _RewardRank)
    {
        GuildWarRewardData data = DataTables.GetGuildWarRankdingRewardData(_RewardRank);
    }

    /// <summary>
    /// Updates only the battle label; points, rank and rewards keep whatever InitBaseWinState last
    /// wrote.
    /// </summary>
    public void UpdateBattle(int _battle)
    {
        if (m_battle != null)
        {
            m_battle.text = _battle.ToString();
        }
    }


	void InitBaseWinState()
	{
		int iPoint = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nMyScore;
		if(m_Point!=null)
		{
			m_Point.text = iPoint.ToString();
		}
		
		int iBattle = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nPower;
		if(m_battle!=null)
		{
			m_battle.text = iBattle.ToString();
		}
		
		int iRank = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nGuildRanking;
		// A rank of 0 or below means there is no rank to show, so the rank, both reward counts and
		// both icons are hidden.
		if(iRank>0)
		{
			if(m_GuildRank!=null)
			{
				m_GuildRank.enabled = true;
				m_GuildRank.text = iRank.ToString();
			}
			
			// Reward row for the guild's rank; when no row exists, the rank is shown but the
			// reward widgets keep their previous state.
			GuildWarRewardData tmpGuildWarRewardData = DataTables.GetGuildWarRankdingRewardDataWithRank(iRank);
			if(tmpGuildWarRewardData!=null)
			{
				if(m_Award1Num!=null)
				{
					m_Award1Num.enabled = true;
					m_Award1Num.text = tmpGuildWarRewardData.m_Item1Num.ToString();
				}
				if(m_Award2Num!=null)
				{
					m_Award2Num.enabled = true;
					m_Award2Num.text = tmpGuildWarRewardData.m_Item2Num.ToString();
				}
				
				if(m_Item1Icon!=null)
				{
					m_Item1Icon.enabled = true;
					ItemData itemInfo = DataTables.GetItemData(tmpGuildWarRewardData.m_Item1ID);
					ABLoader.setItemIcon(m_Item1Icon, itemInfo.m_Icon);
				}
				
				// Unity's bool conversion on the texture acts as a null check here.
				if(m_Item2Icon)
				{
					m_Item2Icon.enabled=true;
					ItemData itemInfo = DataTables.GetItemData(tmpGuildWarRewardData.m_Item2ID);
					ABLoader.setItemIcon(m_Item2Icon, itemInfo.m_Icon);
				}
			}
		}
		else
		{
			if(m_Award1Num!=null)
				m_Award1Num.enabled = false;
			
			if(m_Award2Num!=null)
				m_Award2Num.enabled = false;
			
			if(m_GuildRank!=null)
				m_GuildRank.enabled = false;
			
			if(m_Item1Icon!=null)
				m_Item1Icon.enabled = false;
			
			if(m_Item2Icon)
				m_Item2Icon.enabled=false;
		}
	}
	
	/// <summary>
	/// Activates the panel before filling it, so values are re-read from client data on every open.
	/// </summary>
	public void OpenWin()
	{
		gameObject.SetActive(true);
		InitBaseWinState();
	}
	
	public void HideWin()
	{
		gameObject.SetActive(false);
	}
}
