/*
 * Shows one arena opponent's rank, name, portrait, quality frames and power, and starts a fight
 * with that opponent when the cell's button is clicked.
 */
using UnityEngine;

public class ArenaEnemyCell : MonoBehaviour {
	public UILabel rank;
	public UILabel name;
	public UILabel power;
	public UITexture portrait;

	public UISprite m_RoleQuality;
	public UISprite m_RoleLeftQuality;

    public UILabel m_Label_RankPrefix;
    public UILabel m_Label_StrengthPrefix;
	
	public void challenge(GameObject obj)
	{
		ArenaOpponents.Instance.startFight(this);
	}

	public void show( ArenaInfo.PlayerInfo pi)
	{
		rank.text = pi.rank.ToString();
		name.text = pi.playerTeamName;
		// For a monster team, power is summed per enemy from table id and level; otherwise it is
		// the given strength. For example, monsters worth 300 and 450 show 750.
		int p = 0;
		// The portrait and quality frames use only the first enemy in the list.
		ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(pi.tableIDList[0],(short)pi.tableEnemyLvlList[0],false);
		if (role!=null)
		{
			ABLoader.setPortrait(portrait,role.m_data.m_HeadIcon);
			m_RoleQuality.spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);
			m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft(pi.m_nAdvanceLevel[0]);
		}
		if(pi.isMonster)
		{
			for(int i=0 ; i<pi.tableIDList.Count ; i++)
			{
				p+= Utility.strOfCharWithLvl(pi.tableIDList[i], (short)pi.tableEnemyLvlList[i]);
			}
		}
		else
		{
			p+= pi.strength;
		}
		power.text = p.ToString();
	}

	void Start () {
		UIEventListener.Get(gameObject.GetComponentInChildren<UIButton>().gameObject).onClick = challenge;
        m_Label_RankPrefix.text = Global.GetErrorString("28099");
        m_Label_StrengthPrefix.text = Global.GetErrorString("28100");
	}
}
