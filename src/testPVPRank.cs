using UnityEngine;

public class testPVPRank : MonoBehaviour
{

	/// <summary>
	/// Selects which ranking H builds; it can be changed in the inspector.
	/// </summary>
	public GPVPRANK m_rankKind = GPVPRANK.GUILD;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.J))
		{
			GuildPVPRank.Active.RecvWinState(0);
		}
		else if(Input.GetKeyDown(KeyCode.K))
		{
			GuildPVPRank.Active.RecvWinState(1);
		}
		else if(Input.GetKeyDown(KeyCode.L))
		{
			GuildPVPRank.Active.RecvWinState(2);
		}
		else if(Input.GetKeyDown(KeyCode.M))
		{
			GuildPVPRank.Active.RecvWinState(3);
		}
		else if(Input.GetKeyDown(KeyCode.H))
		{
			// Panel 6 of HasSocial's array is activated before GuildPVPRank is used, so the array
			// needs at least seven entries.
			HasSocial.Active.m_InitSocialPanel[6].SetActive(true);
			
			ClientDataManager.CurrNewPlayerData.m_CombatRanks.Clear();
			// Rows vary with i; for example, i = 3 gives role level 8, time 2003, up/down value
			// 203 and enemy battle 9000.
			for(int i = 0 ; i < 10 ; ++ i)
			{
				ClientDefine.S_CombatRecordRank info = new ClientDefine.S_CombatRecordRank();
				info.m_result = 1;
				info.m_resTime = 2000+i;
				info.m_UpDownVal = 200+i;
				info.m_roleLv = 5 + i;
				info.m_roleId = 2000003;
				info.m_rolePromoteLv = 3;

				info.m_home = 1;
				info.m_enemyLv = 10 + i;
				info.m_enemyId = 2000003;
				info.m_enemyName = "nameenemy" + i.ToString();
				info.m_enemyBattle = 3000*i;
				info.m_enemyPromoteLv = 2;
				ClientDataManager.CurrNewPlayerData.m_CombatRanks.Add(info);
			}
			
			ClientDataManager.CurrNewPlayerData.m_PersonRanks.Clear();
			for(int i = 0 ; i < 10 ; ++ i)
			{
				ClientDefine.S_PersonalRank info = new ClientDefine.S_PersonalRank();
				info.m_playerId = 12345;
				// Ranks run 1 to 10, with battle from 1000 to 10000 and points from 2000 to 20000.
				info.m_rank = i+1;
				info.m_roleLv = 10 + i;
				info.m_name = "name" + i.ToString();
				info.m_battle = 1000*(i+1);
				info.m_point = 2000*(i+1);
				info.m_winPoint = 50 + i;
				info.m_losePoint = 20 + i;
				info.m_needDiamond = 2000 + i;
				info.m_roleId = 2000003;
				info.m_rolePromoteLv = 4;
				ClientDataManager.CurrNewPlayerData.m_PersonRanks.Add(info);
			}
			
			ClientDataManager.CurrNewPlayerData.m_GuildPointRanks.Clear();
			for(int i = 0 ; i < 10 ; ++ i)
			{
				ClientDefine.S_GuildPointRank info = new ClientDefine.S_GuildPointRank();
				info.m_rank = i+1;
				info.m_roleLv = 10 + i;
				info.m_battle = 200*i+100;
				info.m_point = 1000*(i+1);
				info.m_personPointRank = i+1;
				info.m_roleId = 2000003;
				info.m_promoteLv = 5;
				info.m_roleName = "name" + i.ToString();
				ClientDataManager.CurrNewPlayerData.m_GuildPointRanks.Add(info);
			}
			
			ClientDataManager.CurrNewPlayerData.m_GuildRanks.Clear();
			for(int i = 0 ; i < 10 ; ++ i)
			{
				ClientDefine.S_GuildRank info = new ClientDefine.S_GuildRank();
				info.m_rank = i+1;
				info.m_guildName = i.ToString() + "name";
				// Points rise with rank, from 0 at rank 1 to 900000 at rank 10.
				info.m_point = i*100000;
				info.m_awardNum1 = 100;
				info.m_awardIconId1 = 782;
				info.m_awardNum2 = 200;
				info.m_awardIconId2 = 783;
				ClientDataManager.CurrNewPlayerData.m_GuildRanks.Add(info);
			}
			
			GuildPVPRank.Active.InitRankData(m_rankKind);
		}
		else if(Input.GetKeyDown(KeyCode.Y))
		{
			HasSocial.Active.m_InitSocialPanel[6].SetActive(true);
			
			// History is not cleared first, so each Y press adds another ten rows.
			for(int i = 0 ; i < 10 ; ++ i)
			{
				ClientDefine.GuildCombatInfo info = new ClientDefine.GuildCombatInfo();
				info.m_playerId = 123456+i;
				info.m_enemyLv = 10 + i;
				info.m_enemyId = 2000003;
				info.m_promoteLv = 4;
				info.m_enemyName = "name" + i.ToString();
				info.m_ememyBattle = 2000*(i+1);
				// For example, row 9 gets 90 win points and 36 lost points.
				info.m_winPoint = i*10;
				info.m_lostPoint = i*4;
				// Rows 0–3 get result 1, row 4 gets 0, and rows 5–9 get 2.
				if(i == 4)
				{
					info.m_res = 0;
				}
				else if(i < 4)
				{
					info.m_res = 1;
				}
				else
				{
					info.m_res = 2;
				}
				info.m_money = 10;
				ClientDataManager.CurrNewPlayerData.m_GuildCombat.m_historyArray.Add(info);
			}
			GuildPVPRank.Active.OpenWinCompetition();
		}
		else if(Input.GetKeyDown(KeyCode.U))
		{
			HasSocial.Active.m_InitSocialPanel[6].SetActive(true);
			GuildPVPRank.Active.OpenWinInspire();
		}
		else if(Input.GetKeyDown(KeyCode.I))
		{
			HasSocial.Active.m_InitSocialPanel[6].SetActive(true);
			GuildPVPRank.Active.OpenWinUploadname();
		}
	}
}
