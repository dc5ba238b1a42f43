/*
 * Fills one row of the power ranking list. Start sets the formation caption once. show writes a
 * player's name, rank, level, medal, power and VIP tag, then fills the role portrait slots. Each
 * role is built through ClientDataManager.CurrNewPlayerData.CreateNewRole to get its head icon and
 * quality, and slots past the listed roles are hidden so a reused row shows no leftover heroes.
 */
using UnityEngine;

using static ClientDefine;

public class PlayerPowerCell : MonoBehaviour 
{

    public UILabel name;                 //玩家名字
    public UILabel rank;                 //排名
    public UILabel lvl;                  //玩家等级
    public UILabel m_nFightPower;        //玩家战力
    public UILabel VipLvl;               //玩家VIP等级
    public UISprite medal;               //奖牌
    public UILabel m_label_form_prefix;  //阵型

	// Use this for initialization
	void Start () 
    {
        m_label_form_prefix.text = Global.GetErrorString("28087");
	}

    /// <summary>
    /// params SSollelinPowerChartsPlayerData powerChart 玩家数据信息
    /// params int rank 玩家排名
    /// </summary>
    public void show(SMjlmPowerChartsPlayerData powerChart,int myRank)
    {
        name.text = powerChart.m_Name;
        rank.text = myRank.ToString();
        lvl.text ="LV."+ powerChart.m_nTeamLevel.ToString();
        medal.spriteName = UIGlobal.GetMedalSoriteName(myRank);
        m_nFightPower.text = "[EEDC8F]" + Global.GetErrorString("27985") + "[97FD37]" + powerChart.m_nFightPower.ToString();
        //设置VIP
        if (powerChart.m_VipLvl > 0)
        {
            VipLvl.gameObject.SetActive(true);
            VipLvl.text = "VIP" + powerChart.m_VipLvl.ToString();
        }
        else
        {
            VipLvl.gameObject.SetActive(false);
        }

        // i is declared outside the loop so the second loop goes on hiding slots from where the
        // first stopped; e.g. m_nRoleNum 3 fills slots 0-2 and hides 3 and 4. m_nRoleNum must not
        // exceed portraits.Length or the length of m_nRankPlayerData.
        int i = 0;
        for (; i < powerChart.m_nRoleNum; i++)
        {
            // A null entry is skipped without changing that slot's active state.
            if (powerChart.m_nRankPlayerData[i] != null)
            {
                portraits[i].transform.parent.gameObject.SetActive(true);
                ClientDefine.S_Role role=ClientDataManager.CurrNewPlayerData.CreateNewRole(powerChart.m_nRankPlayerData[i].m_nTableID, powerChart.m_nRankPlayerData[i].m_nLevel, false);
                if (role != null)
                {
                    ABLoader.setPortrait(portraits[i], role.m_data.m_HeadIcon);
                    m_RoleQuality[i].spriteName = UIGlobal.RoleQuality(role.m_data.m_Quality);
                    m_RoleLeftQuality[i].spriteName = UIGlobal.RoleQualityLeft(powerChart.m_nRankPlayerData[i].m_nAdvanceLevel);
                    // The portrait's parent object must carry a SkillCharPortrait component, whose
                    // lvl label takes the role level.
                    portraits[i].transform.parent.gameObject.GetComponent<SkillCharPortrait>().lvl.text = powerChart.m_nRankPlayerData[i].m_nLevel.ToString();
                }
                else
                {
                    portraits[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }
        for (; i < portraits.Length; i++)
        {
            portraits[i].transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The three arrays are parallel: index i in each belongs to the same portrait slot.
    /// </summary>
    public UITexture[] portraits = new UITexture[5];
    public UISprite[] m_RoleQuality = new UISprite[5];          //品质
    public UISprite[] m_RoleLeftQuality = new UISprite[5];      //进阶
}
