/*
 * Shows the five units of one player formation as portraits, and switch buttons whose names end in
 * a number select which formation is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineDefPopup : MonoBehaviour
{
    private int targetFormationIndex = 0;

    public UIGrid portraitsGrid;
    public List<SkillCharPortrait> portraits = new List<SkillCharPortrait>();

    public void showFormationOfIndex(int fIndex)
    {
        targetFormationIndex = fIndex;

        ClientDefine.S_Formation thisForm = ClientDataManager.CurrNewPlayerData.m_sFormationList[fIndex];

        // Five fixed slots: a null unit hides its portrait, so portraits and unitMap both need at
        // least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (thisForm.unitMap[i] != null)
            {
                portraits[i].gameObject.SetActive(true);
                ABLoader.setPortrait(portraits[i].headIcon, thisForm.unitMap[i].m_data.m_HeadIcon);
                portraits[i].m_RoleQuality.spriteName = UIGlobal.RoleQuality(thisForm.unitMap[i].m_data.m_Quality);
                portraits[i].m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)thisForm.unitMap[i].m_nAdvanceLevel);               
            }
            else
            {
                portraits[i].gameObject.SetActive(false);
            }
        }
    }

    #region button delegates

    public void applyButtonClicked()
    {
    }

    public void switchButtonClicked(GameObject g)
    {
        // A button named "Button2" selects formation 2; any other name format makes int.Parse
        // throw.
        showFormationOfIndex(int.Parse(g.name.Replace("Button", string.Empty)));
    }

    #endregion
}
