/*
 * Fills the extra-reward cell that follows the run rows of a sweep. RefreshUI hides every slot,
 * looks up each positive ID in m_ExpItemID, starts a staggered reveal for its slot and stores the
 * looked-up items in Sweep.Active.m_SweepAwardDataE under the number in the cell's own name. Press
 * reverses that lookup from the slot and cell names to show a tooltip, and returns early when any
 * step of it is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SweepEWaiCell : MonoBehaviour
{
    public UILabel m_RewardsLabel;

    public UILabel m_TitleLabel;

    public List<SweepOverItem> m_SweepOverItem = new List<SweepOverItem>();
    [System.Serializable]
	public class SweepOverItem
	{
		public GameObject ItemObj;
		public UISprite Frame;
		public UISprite ItemColor;
		public UITexture Icon;
		public UILabel m_Num;
        
        public TweenScale tweenscale;
        public TweenAlpha alpha1;
        public TweenAlpha alpha2;
        public TweenAlpha alpha3;
        public TweenAlpha alpha4;
	}

	public static SweepEWaiCell Active = null;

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
        m_RewardsLabel.text = Global.GetErrorString("3000040");
        m_TitleLabel.text = Global.GetErrorString("28187");
	}

    // Update is called once per frame
	void Update () 
    {

    }

	public void RefreshUI()
    {
        for (int i = 0; i < m_SweepOverItem.Count; i++)
        {
            m_SweepOverItem[i].ItemObj.SetActive(false);
        }

		Sweep.SweepItemData m_SweepItemData = new Sweep.SweepItemData();
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_ExpItemID.Count; i++)
        {
            // IDs of 0 or less leave their slot hidden and are not added to the award list.
            if(ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_ExpItemID[i] <= 0)
            {
                m_SweepOverItem[i].ItemObj.SetActive(false);
                continue;
            }
            ItemData m_itemData = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_ExpItemID[i]);
            StartCoroutine(ShowItemAnimate(m_itemData, i));
			m_SweepItemData.m_ItemData.Add(m_itemData);
        }
		// Slot 0's object three levels up is this cell, which Sweep names from its extra-cell
		// count, so the first cell stores under key 0.
		GameObject SweeNameObjt = m_SweepOverItem[0].ItemObj.gameObject.transform.parent.parent.parent.gameObject;
		int FightItemNum = int.Parse(SweeNameObjt.name);
		Sweep.Active.m_SweepAwardDataE[FightItemNum] = m_SweepItemData;
	}

	void Press(GameObject itemObj, bool IsOver)
	{
		if (IsOver)
		{
            Sweep.Active.m_IsSweepTips = true;
			int index = int.Parse(itemObj.name.Replace("Item", string.Empty));
			GameObject SweeNameObjt = itemObj.gameObject.transform.parent.parent.parent.gameObject;
			int FightItemNum = int.Parse(SweeNameObjt.name);
			// Keys are 0, 1, 2 in creation order, so comparing with Count acts as a range check
			// before the lookup.
			if(Sweep.Active.m_SweepAwardDataE.Count <= FightItemNum)
                return;
			
			if(Sweep.Active.m_SweepAwardDataE[FightItemNum] == null)
                return;

			if(Sweep.Active.m_SweepAwardDataE[FightItemNum].m_ItemData.Count <= index)
                return;

			if(Sweep.Active.m_SweepAwardDataE[FightItemNum].m_ItemData[index] == null)
                return;

            ItemToolTips.Active.ShowTips(itemObj,
				Sweep.Active.m_SweepAwardDataE[FightItemNum].m_ItemData[index]);
		}
		else
		{
            Sweep.Active.m_IsSweepTips = false;
			ItemToolTips.Active.Close();
		}
	}

    IEnumerator ShowItemAnimate(ItemData m_itemData, int Index)
    {
        // Slots are revealed 0.2 seconds apart, each showing the count at the same index of
        // m_ExpItemNum.
        yield return new WaitForSeconds(Index * 0.2f);
        m_SweepOverItem[Index].ItemObj.SetActive(true);
        UIEventListener Lister = UIEventListener.Get(m_SweepOverItem[Index].ItemObj);
        Lister.onPress += Press;

        m_SweepOverItem[Index].Frame.spriteName = MailCell.frameNameFromQuality(m_itemData.m_Quality, m_itemData.m_ClassValue1, m_itemData.m_Type);
        m_SweepOverItem[Index].ItemColor.spriteName = UIGlobal.BGNameFromQuality(m_itemData.m_Quality);

        ABLoader.setItemIcon(m_SweepOverItem[Index].Icon, m_itemData.m_Icon);
        m_SweepOverItem[Index].m_Num.text = ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_ExpItemNum[Index].ToString();

        m_SweepOverItem[Index].tweenscale.enabled = true;
        m_SweepOverItem[Index].tweenscale.PlayForward();
        m_SweepOverItem[Index].alpha1.enabled = true;
        m_SweepOverItem[Index].alpha1.PlayForward();
        m_SweepOverItem[Index].alpha2.enabled = true;
        m_SweepOverItem[Index].alpha2.PlayForward();
        m_SweepOverItem[Index].alpha3.enabled = true;
        m_SweepOverItem[Index].alpha3.PlayForward();
        m_SweepOverItem[Index].alpha4.enabled = true;
        m_SweepOverItem[Index].alpha4.PlayForward();
    }
}
