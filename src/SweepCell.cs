/*
 * Fills one reward row of a sweep with the result of a single run and animates its item slots in.
 * Sweep creates the row, names it with the run number and calls RefreshUI with that number and the
 * run's position in m_CleanSingleInstanceData. RefreshUI writes experience, gold and skill points,
 * looks up each dropped item and stores the list in Sweep.Active.m_SweepAwardData under the run
 * number. ShowItemAnimate then reveals one slot every 0.2 seconds. Press reads the slot and row
 * names back to find the item for a tooltip, so it depends on slots named "Item" plus a number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SweepCell : MonoBehaviour {

	public UILabel m_FightNum;
	
	public UILabel m_ExpNum;
	
	public UILabel m_GlodNum;
	
	public UILabel m_ItemDaiBiNum;
	
	public List<FightItem> m_FightItem = new List<FightItem>();
	
	[System.Serializable]
	public class FightItem
	{
	    public GameObject ItemObj;
        public UISprite Frame;
        public UISprite ItemColor;
        public UITexture Icon;
        public UILabel m_Num;

        public GameObject m_ItemNum;
        public UILabel m_CurrentNum;
        public UILabel m_Need;

	    public TweenScale tweenscale;
        public TweenAlpha alpha1;
        public TweenAlpha alpha2;
        public TweenAlpha alpha3;
        public TweenAlpha alpha4;
	}

    public UILabel m_FightResultLabel;

	public static SweepCell Active = null;

	void Awake()
	{
		if (Active == null)
		{
			Active = this;
		}
	}

	// Use this for initialization
	void Start () 
    {
        m_FightResultLabel.text = Global.GetErrorString("28076");
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

	public void RefreshUI(int index, int CurrentFightResult)
    {
        // Every slot starts hidden; only slots with a drop are revealed later by ShowItemAnimate.
        for (int i = 0; i < m_FightItem.Count; i++)
        {
            m_FightItem[i].ItemObj.SetActive(false);
        }

		m_FightNum.text = string.Format(Global.GetErrorString("3000075"), index);
		m_ExpNum.gameObject.SetActive(true);
		m_GlodNum.gameObject.SetActive(true);
		m_ItemDaiBiNum.gameObject.SetActive(true);
		
		m_ExpNum.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].TeamAddExp.ToString();
		m_GlodNum.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].AddMoney.ToString();
		m_ItemDaiBiNum.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].SkillPoint.ToString();
		Sweep.SweepItemData m_SweepItemData = new Sweep.SweepItemData();
		for (int i = 0; i < m_FightItem.Count; i++)
		{
            // Slots beyond the run's drop count stay hidden, and drops beyond the slot count are
            // not shown.
            if (i < ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].m_ItemTableID.Count)
		    {
                ItemData m_itemData = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].m_ItemTableID[i]);
				// Added before the null check, so list positions keep matching slot numbers, which
				// Press relies on.
				m_SweepItemData.m_ItemData.Add(m_itemData);
                if (m_itemData == null)
                {
                    m_FightItem[i].ItemObj.SetActive(false);
                    continue;
                }

                StartCoroutine(ShowItemAnimate(m_itemData, i, CurrentFightResult));
		    }
		    else
		    {
                m_FightItem[i].ItemObj.SetActive(false);
		    }
		}
		// The indexer overwrites any earlier list stored under the same run number.
		Sweep.Active.m_SweepAwardData[index] = m_SweepItemData;
	}

    IEnumerator ShowItemAnimate(ItemData m_itemData, int Index, int CurrentFightResult)
    {
        // Slot 0 appears at once, and slot 3 after 0.6 seconds.
        yield return new WaitForSeconds(Index * 0.2f);

        // The result list is read again after the wait; the coroutine stops if CurrentFightResult
        // no longer falls inside it.
        if(CurrentFightResult < 0 || CurrentFightResult >= ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData.Count)
            yield break;

        m_FightItem[Index].ItemObj.SetActive(true);
        UIEventListener Lister = UIEventListener.Get(m_FightItem[Index].ItemObj);
        Lister.onPress += Press;

        m_FightItem[Index].Frame.spriteName = MailCell.frameNameFromQuality(m_itemData.m_Quality, m_itemData.m_ClassValue1, m_itemData.m_Type);
        m_FightItem[Index].ItemColor.spriteName = UIGlobal.BGNameFromQuality(m_itemData.m_Quality);

        ABLoader.setItemIcon(m_FightItem[Index].Icon, m_itemData.m_Icon);
        m_FightItem[Index].m_Num.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].m_ItemNum[Index].ToString();

        m_FightItem[Index].m_ItemNum.SetActive(false);

        if (m_itemData != null)
        {
            m_FightItem[Index].m_ItemNum.SetActive(true);
            // For class 601 the progress shows this run's fragment count, or 0 if the player holds
            // no such item, against m_ClassValue1.
            if (m_itemData.m_ClassID == 601)
            {
                if (ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_itemData.m_ID) == null)
                {
                    m_FightItem[Index].m_CurrentNum.text = "0";
                }
                else
                {
                    m_FightItem[Index].m_CurrentNum.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].m_FragmentNum[Index].ToString();
                }
                m_FightItem[Index].m_Need.text = m_itemData.m_ClassValue1.ToString();
            }
            else if (m_itemData.m_ClassID == 9999)
            {
                if (ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)m_itemData.m_ID) == null)
                {
                    m_FightItem[Index].m_CurrentNum.text = "0";
                }
                else
                {
                    m_FightItem[Index].m_CurrentNum.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_CleanSingleInstanceData[CurrentFightResult].m_FragmentNum[Index].ToString();
                }
                List<ClientDefine.S_Role> rolelist = ClientDataManager.CurrNewPlayerData.m_sRoleList;
                bool HasRole = false;
                ClientDefine.S_Role roleData = null;
                // Looks for an owned role whose table ID equals the item's m_ClassValue1.
                for (int i = 0; i < rolelist.Count; i++)
                {
                    if (m_itemData.m_ClassValue1 == (int)(rolelist[i].m_tableID))
                    {
                        roleData = rolelist[i];
                        HasRole = true;
                        break;
                    }
                }

                if (HasRole)
                {
                    // Growth rows are keyed by role table ID × 100 plus training level. Role 12 at
                    // training level 3 looks up row 1204 for the next step.
                    int nextLevel = (int)roleData.m_tableID * 100 + (System.Int16)(roleData.m_trainLevel) + 1;
                    HeroGrowthData nextGrowthData = DataTables.GetHeroGrowthData(nextLevel);
                    if (nextGrowthData != null)
                    {
                        m_FightItem[Index].m_Need.text = (nextGrowthData.m_ActiveItemNum).ToString();
                    }
                    else
                    {
                        // With no next row, the current level's row supplies the count.
                        HeroGrowthData m_nextGrowthData = DataTables.GetHeroGrowthData(nextLevel - 1);
                        m_FightItem[Index].m_Need.text = (m_nextGrowthData.m_ActiveItemNum).ToString();
                    }
                }
                else
                {
                    // For a role not yet owned, the hero table's activation count is shown; with
                    // no hero row m_Need keeps its old text.
                    HeroData m_hero = DataTables.GetHeroData(m_itemData.m_ClassValue1);
                    if (m_hero != null)
                    {
                        m_FightItem[Index].m_Need.text = (m_hero.m_ActiveItemNum).ToString();
                    }
                }
            }
            else
            {
                m_FightItem[Index].m_ItemNum.SetActive(false);
            }
        }

        // The plain count and the progress pair are exclusive: m_Num shows only when m_ItemNum is
        // hidden.
        m_FightItem[Index].m_Num.gameObject.SetActive(!m_FightItem[Index].m_ItemNum.activeSelf);

        m_FightItem[Index].tweenscale.enabled = true;
        m_FightItem[Index].tweenscale.PlayForward();
        m_FightItem[Index].alpha1.enabled = true;
        m_FightItem[Index].alpha1.PlayForward();
        m_FightItem[Index].alpha2.enabled = true;
        m_FightItem[Index].alpha2.PlayForward();
        m_FightItem[Index].alpha3.enabled = true;
        m_FightItem[Index].alpha3.PlayForward();
        m_FightItem[Index].alpha4.enabled = true;
        m_FightItem[Index].alpha4.PlayForward();
    }

    void Press(GameObject itemObj, bool IsOver)
    {
		// The flag is true when the press goes down, which opens the tooltip; on release the
		// tooltip closes.
		if (IsOver)
        {
            Sweep.Active.m_IsSweepTips = true;
			// The slot number comes from the "ItemN" name, and the run number from the row three
			// levels up, as named by Sweep.
			int index = int.Parse(itemObj.name.Replace("Item", string.Empty));
			GameObject SweeNameObjt = itemObj.gameObject.transform.parent.parent.parent.gameObject;
			int FightItemNum = int.Parse(SweeNameObjt.name);
			ItemToolTips.Active.ShowTips(itemObj, Sweep.Active.m_SweepAwardData[FightItemNum].m_ItemData[index]);
        }
		else
		{
            Sweep.Active.m_IsSweepTips = false;
			ItemToolTips.Active.Close();
		}
    }
}
