/*
 * Fills one leaderboard row from a RankInfo: name, rank, level, an optional VIP tag, up to five
 * role portraits, a strength value and a medal chosen by rank. Each role is rebuilt from its table
 * id and level to get its head icon and quality. Strength is summed from those rebuilt roles for
 * monster entries and taken directly from the reported fight power for players.
 */
using UnityEngine;


public class ArenaRankingCell : MonoBehaviour
{
	
	public UILabel 	name;
	public UILabel 	rank;
	public UILabel 	lvl;
	public UILabel 	strength;
	public UILabel 	VipLvl;
	
	public UITexture[] portraits = new UITexture[5];
	public UISprite[] m_RoleQuality = new UISprite[5];
	public UISprite[] m_RoleLeftQuality = new UISprite[5];
	
	public UISprite medal; // gold, silver, copper, loser
	
	
	public UILabel m_label_str_prefix;
	public UILabel m_label_form_prefix;
	
	void Start()
	{
		m_label_str_prefix.text = Global.GetErrorString("27985") + ":";
		m_label_form_prefix.text = Global.GetErrorString("28087");
	}
	
	public void show ( Ranking.RankInfo info )
	{
		name.text = info.name;
		rank.text = info.ranking.ToString();
		lvl.text = "LV." + info.teamLvl.ToString();
		// The VIP tag is hidden at level 0 or below.
		if ( info.m_teamVipLvl > 0 ) 
		{
			VipLvl.gameObject.SetActive ( true );
			VipLvl.text = "VIP" + info.m_teamVipLvl.ToString ();
		}
		else
		{
			VipLvl.gameObject.SetActive ( false );
		}		
		
		int fightValue = 0;
		int i = 0;
		
		// Only the first m_nRoleNum slots are read, so that count must not exceed the five
		// portrait slots; a null entry hides its slot.
		for(i = 0; i < info.m_nRoleNum; i++)
		{
			if( info.m_nRankRoleData[i] != null ) {
				portraits[i].transform.parent.gameObject.SetActive( true );
				ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(info.m_nRankRoleData[i].m_nTableID, (short)info.m_nRankRoleData[i].m_nLevel, false);
				
				if (role != null) 
				{
					ABLoader.setPortrait( portraits[i],  role.m_data.m_HeadIcon );
					m_RoleQuality[i].spriteName = UIGlobal.RoleQuality( role.m_data.m_Quality );
					m_RoleLeftQuality[i].spriteName = UIGlobal.RoleQualityLeft( (int)info.m_nRankRoleData[i].m_nAdvanceLevel );
					
					// The portrait's parent carries the SkillCharPortrait whose level label is
					// filled here.
					portraits[i].transform.parent.gameObject.GetComponent<SkillCharPortrait>().lvl.text = info.m_nRankRoleData[i].m_nLevel.ToString();
					
					// for monster info we have to compute its fight value
					if( info.isMonster ) {
						// A slot whose role cannot be rebuilt adds nothing to the monster total.
						fightValue += UIGlobal.CountActorFightValue( role );
					}
				}
			} else {
				portraits[i].transform.parent.gameObject.SetActive( false );
			}
		}
		
		// disable irrelevant portraits
		for( ; i < portraits.Length; i++ )
		{
			portraits[i].transform.parent.gameObject.SetActive( false );
		}
		
		if( ! info.isMonster )
			fightValue = info.m_nFightPower;
		
		strength.text = fightValue.ToString();
		
		// medal
		switch( info.ranking )
		{
		  case 1:
			medal.spriteName =  "icon_goldenMedal";
			break;
		  case 2:
			medal.spriteName = "icon_silverMedal";
			break;
		  case 3:
			medal.spriteName = "icon_copperMedal";
			break;
		  default:
			// Ranks other than 1 to 3, including 0 or below, get this medal.
			medal.spriteName = "icon_loserMedal";
			break;
		}
	}
}
