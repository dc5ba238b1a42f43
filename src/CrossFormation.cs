/*
 * Shows one of the player's saved formations as a row of up to five portraits with their summed
 * battle value; the formation is picked by clicking one of the switch buttons. Start hooks each
 * switch to formationButtonClicked, which finds the clicked button's index and passes it to
 * showFormationOfIndex. The activeFormationIndex property marks one switch with the active sprite
 * and also displays that formation. showFormationOfIndex places CrossAdjustFormation's indicator
 * over any other formation being viewed and hides it for the active one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossFormation : MonoBehaviour {

	private const string INACTIVE_FORMATION_SPRITE_NAME = "Team_button";      // inactive button background
	private const string ACTIVE_FORMATION_SPRITE_NAME = "icon_formationActive";     // active button background
	/// <summary>
	/// Index of the switch last clicked. It is separate from the active index, so viewing a
	/// formation does not activate it.
	/// </summary>
	private int currentFormationIndex;
    public GameObject m_ApplyBtn;
    public UILabel m_Battle;
    public UILabel m_ApplyDesc;
    public UILabel m_BattleDesc;
    
	public FormationItem[] currentFormationPortraits = new FormationItem[5];
	
	/**
	 The 4 buttons to clock to select a formation.
	 */
	public List<GameObject> formationSwitches = new List<GameObject>(4);
    /// <summary>
    /// A value of -1 means no switch is marked active yet.
    /// </summary>
    private int _activeFormationIndex = -1;

	void Start () {
        for (int i = 0; i < formationSwitches.Count; i++)
        {
            if (formationSwitches[i].gameObject != null)
            {
                UIEventListener.Get(formationSwitches[i].gameObject).onClick = formationButtonClicked;
            }
        }
        if (m_ApplyBtn != null)
        {
            UIEventListener.Get(m_ApplyBtn).onClick = applyButtonClicked;
        }
        if (m_ApplyDesc != null)
        {
            m_ApplyDesc.text = Global.GetErrorString("28208");
        }
        if (m_BattleDesc != null)
        {
            m_BattleDesc.text = Global.GetErrorString("28536");
        }
	}
	
	public int activeFormationIndex{
		get { 
	        return _activeFormationIndex;
		}
		// Acts only when the value changes. The old button gets the inactive sprite before the new
		// one gets the active sprite. The value must be a valid index into both formationSwitches
		// and the formation list, since both are read with it.
		set {
			if(value != _activeFormationIndex){
                if (_activeFormationIndex != -1)
                {
                    formationSwitches[_activeFormationIndex].GetComponent<UIButton>().normalSprite = CrossFormation.INACTIVE_FORMATION_SPRITE_NAME;
                }
                _activeFormationIndex = value;
                formationSwitches[_activeFormationIndex].GetComponent<UIButton>().normalSprite = CrossFormation.ACTIVE_FORMATION_SPRITE_NAME;
				showFormationOfIndex(value);
			}
		}
	}
	
    public void applyButtonClicked(GameObject go)
    {
        if (go.name.Equals("0"))
        {
        }
        else if (go.name.Equals("1"))
        {
        }
        
    }

    public void formationButtonClicked(GameObject b)
    {
        // IndexOf returns -1 for a button that is not in formationSwitches, and the list lookup in
        // showFormationOfIndex cannot take -1, so only the registered switches should call this.
        currentFormationIndex = formationSwitches.IndexOf(b);
        showFormationOfIndex(currentFormationIndex);
    }

    void showFormationOfIndex(int index)
    {
        ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.m_sFormationList[index];
        int formationUsedCount = 0;
        int battleValue = 0;
        // Only slots 0–4 are counted. A formation with none of them filled shows the failure text
        // and returns, leaving the portraits, indicator and battle label as they were.
        for (int i = 0; i < 5; i++)
        {
            if (formation.unitMap[i] != null)
            {
                formationUsedCount++;
            }
        }
        if (formationUsedCount <= 0)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("arena_formation_set_failure"));
            return;
        }
        int indexItem = 0;
        // Six slots are scanned, but at most five portraits are filled, in slot order, skipping
        // empty slots. Each role's fight value is truncated to int before summing, so 1200.7 and
        // 800.4 add up to 2000.
        for (int i =0;i < 6;i++)
        {
            ClientDefine.S_Role tempRole = formation.unitMap[i];
            if (tempRole == null)
            {
                continue;
            }
            if (indexItem >= 5)
            {
                break;
            }
            currentFormationPortraits[indexItem].m_ItemObj.SetActive(true);
            battleValue += (int)tempRole.m_fightValue;
            ABLoader.setPortrait(currentFormationPortraits[indexItem].m_HeadIcon, tempRole.m_data.m_HeadIcon);
            indexItem ++;
        }
        // The remaining portraits are hidden so that a formation with fewer roles does not leave
        // earlier portraits showing.
        for (; indexItem < 5; indexItem++)
        {
            currentFormationPortraits[indexItem].m_ItemObj.SetActive(false);
        }
        if (index != activeFormationIndex)
        {
            CrossAdjustFormation.Active.selectedFormationIndicator.SetActive(true);
            CrossAdjustFormation.Active.selectedFormationIndicator.transform.position = formationSwitches[index].transform.position;
        }
        else
        {
            CrossAdjustFormation.Active.selectedFormationIndicator.SetActive(false);
        }
        if (m_Battle != null)
        {
            m_Battle.text = battleValue.ToString();
        }
    }
}
