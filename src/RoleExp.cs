/*
 * Runs the experience part of the role level-up screen for the role selected in
 * RoleLevelUp.Active.m_CurrentIndex. RefreshUI shows that role's portrait, name, level and
 * experience ratio. RefreshClick starts feeding one experience item with a count of 1; AddExpNum,
 * called repeatedly, schedules RefreshNum steps with shrinking delays that raise the count and ask
 * RoleLevelUp to apply another unit, until the player's stock or the team-level cap stops it.
 * SendMsg then sends the accumulated count to the server, so RefreshClick must have set m_Item
 * first. While b_CanRefreshProgressBar is set, Update animates the bar level by level up to the
 * role's real level and experience.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class RoleExp : MonoBehaviour {

    public UITexture Icon = null;
    public UILabel nameLabel = null;
    public UILabel LevelNum = null;
    public UIProgressBar ProgressBar = null; 
    public UISprite WeaponSprite = null;

    public bool  b_CanRefreshProgressBar;                  
    public int m_CurrentLevel;

    /// <summary>
    /// Only the first instance to wake becomes Active; later ones leave it untouched.
    /// </summary>
    public static RoleExp Active = null;
    public UITexture ItemIcon;
    public GameObject Item;
    public UILabel ItemNum;
    public int ItemAddNum;
    public TweenAlpha ItemAlpha;
    public TweenAlpha AddAlpha;
    public TweenAlpha ItemNumAlpha;

    public UIWidget ItemWidget;
    public UIWidget ItemNumWidget;
    public UIWidget ItemAddWidget;

    public List<GameObject> m_LevelUpEffect = new List<GameObject>();

    public UISprite m_RoleQuality;
    public UISprite m_ROleLeftQuality;
    

    /// <summary>
    /// Accumulates with each scheduled step and picks the next step's delay in AddExpNum;
    /// RefreshClick resets it to 0.5.
    /// </summary>
    private float IsAnimate = 0.5f;
    private ClientDefine.S_Item m_Item = null;
    /// <summary>
    /// Pending RefreshNum step, kept so StopExp can cancel it; RefreshNum clears it once it runs.
    /// </summary>
    public IEnumerator m_Exp;
    /// <summary>
    /// While true, more units may be added; it is cleared when stock runs out, the cap is hit or
    /// ClickOneHide starts fading the counter.
    /// </summary>
    public bool IsCanStopAnimate;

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
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (b_CanRefreshProgressBar)
        {
            PlayAnimation();
        }
       
	}

    public void RefreshUI(int Index)
    {
        List<ClientDefine.S_Role> m_RoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        ABLoader.setPortrait(Icon, m_RoleList[Index].m_data.m_HeadIcon);
        m_RoleQuality.spriteName = UIGlobal.RoleQuality(m_RoleList[Index].m_data.m_Quality);
        m_ROleLeftQuality.spriteName = UIGlobal.RoleQualityLeft((int)m_RoleList[Index].m_nAdvanceLevel);

        BaseAttributeData data = DataTables.GetBaseAttributeData((int)m_RoleList[Index].m_tableID);
        nameLabel.text = Global.GetString(data.m_Name);
        LevelNum.text = m_RoleList[Index].m_level.ToString();
        // Experience over the amount the level needs from the level table, e.g. 150 of 600 sets
        // the bar to 0.25.
        ProgressBar.value = (float)m_RoleList[Index].m_exp / DataTables.GetRoleLevelData((short)m_RoleList[Index].m_level);

        WeaponSprite.spriteName = UIGlobal.GetProfessionIcon(data.m_WeaponType);
    }

    public void RefreshClick(ClientDefine.S_Item m_ItemData)
    {
        if (m_ItemData != null)
        {
            ItemAlpha.ResetToBeginning();
            AddAlpha.ResetToBeginning();
            ItemNumAlpha.ResetToBeginning();

            ABLoader.setItemIcon(ItemIcon, m_ItemData.m_data.m_Icon);
            ItemAddNum = 1;
            ItemNum.text = ItemAddNum.ToString();
            IsAnimate = 0.5f;

            IsCanStopAnimate = true;

            m_Item = m_ItemData;

            List<ClientDefine.S_Role> m_RoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            // The starting level is recorded so PlayAnimation can step the displayed level up from
            // it.
            m_CurrentLevel = m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_level;
            RoleLevelUp.Active.NewExpUse(m_ItemData);
        }
        else
        {
            TextLabel.Active.getTextLabel("2000005");
        }
    }

    public void AddExpNum(ClientDefine.S_Item m_ItemData)
    {
        ClientDefine.S_Player m_Player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        List<ClientDefine.S_Role> m_RoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
        UInt64 data = (UInt64)DataTables.GetRoleLevelData(m_Player.m_teamLevel);

        // The cap: a role at or above the team level that already has the experience that level
        // needs cannot take more.
        if (m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_level >= m_Player.m_teamLevel && m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_exp >= data)
        {
            IsCanStopAnimate = false;
            TextLabel.Active.getTextLabel("2000019");
            return;
        }

        // The count shown in the label must stay below the item's stock.
        if (m_ItemData.m_num <= int.Parse(ItemNum.text))
        {
            IsCanStopAnimate = false;
            TextLabel.Active.getTextLabel("2000005");
            return;
        }
        if (IsCanStopAnimate )
        {
            // First call after RefreshClick waits 0.4 s; as IsAnimate grows the delay shortens to
            // 0.3, 0.2 and finally 0.1 s, so holding speeds up. ItemAddNum rises now, but the
            // label only shows it once the step runs.
            if (IsAnimate <= 0.5f)
            {
                m_Exp = RefreshNum(0.4f, m_ItemData);
                StartCoroutine(m_Exp);
                IsAnimate += 0.4f;
                ItemAddNum++;
            }
            else if (IsAnimate <= 0.9f)
            {
                m_Exp = RefreshNum(0.3f, m_ItemData);
                StartCoroutine(m_Exp);
                IsAnimate += 0.3f;
                ItemAddNum++;
            }
            else if (IsAnimate <= 1.2f)
            {
                m_Exp = RefreshNum(0.2f, m_ItemData);
                StartCoroutine(m_Exp);
                IsAnimate += 0.2f;
                ItemAddNum++;
            }
            else
            {
                m_Exp = RefreshNum(0.1f, m_ItemData);
                StartCoroutine(m_Exp);
                IsAnimate += 0.1f;
                ItemAddNum++;
            }
        }
    }

    public void StopExp()
    {
        if (m_Exp != null)
        {
            StopCoroutine(m_Exp);
            m_Exp = null;
        }
    }

    public IEnumerator RefreshNum(float delay, ClientDefine.S_Item m_ItemData)
    {
        yield return new WaitForSeconds(delay);

        // A hidden counter (after a fade) is shown again at full opacity with its fades switched
        // off.
        if (!ItemNum.isVisible)
        {
            Item.SetActive(true);
            ItemAlpha.enabled = false;
            AddAlpha.enabled = false;
            ItemNumAlpha.enabled = false;
            ItemWidget.alpha = 1.0f;
            ItemNumWidget.alpha = 1.0f;
            ItemAddWidget.alpha = 1.0f;
        }

        ItemNum.text = ItemAddNum.ToString();

        m_Exp = null;
        // Stock reached: stop further steps and tell RoleLevelUp the item count changed; otherwise
        // request the next unit.
        if (m_ItemData.m_num <= int.Parse(ItemNum.text))
        {
            IsCanStopAnimate = false;
            RoleLevelUp.Active.SetItemNumChange();
            TextLabel.Active.getTextLabel("2000005");
        }
        else if (IsCanStopAnimate && m_ItemData != null)
        {
            RoleLevelUp.Active.NewExpUse(m_ItemData);
        }
    }

    public void SendMsg()
    {
        // The amount sent is whatever the counter label shows, so it must hold a valid integer.
        int data = int.Parse(ItemNum.text);
        if (data > 0)
        {
            List<ClientDefine.S_Role> m_RoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
            CXMjlmUseItem useItem = new CXMjlmUseItem();
            useItem.ItemID = m_Item.m_itemGuid;
            useItem.Num = data;
            useItem.HeroID = (uint)m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_objID;
            useItem.SetHeaderData();
            ClientDataManager.SendGamePacket(useItem);
        }
    }

    public void ClickOneHide()
    {
        IsCanStopAnimate = false;
        StartCoroutine(ShowHide(1.0f));    
    }

    public IEnumerator ShowHide(float delay)
    {
        ItemAlpha.enabled = true;
        ItemAlpha.ResetToBeginning();
        ItemAlpha.PlayForward();

        AddAlpha.enabled = true;
        AddAlpha.ResetToBeginning();
        AddAlpha.PlayForward();

        ItemNumAlpha.enabled = true;
        ItemNumAlpha.ResetToBeginning();
        ItemNumAlpha.PlayForward();

        yield return new WaitForSeconds(delay);
        // If a new feed restarted during the fade, restore full opacity; otherwise hide the
        // counter.
        if (IsCanStopAnimate)
        {
            ItemAlpha.enabled = false;
            AddAlpha.enabled = false;
            ItemNumAlpha.enabled = false;
            ItemWidget.alpha = 1.0f;
            ItemNumWidget.alpha = 1.0f;
            ItemAddWidget.alpha = 1.0f;
        }
        else
        {
            Item.SetActive(false);
        }
    }

    private void PlayAnimation()
    {
        List<ClientDefine.S_Role> m_RoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;

        //动态刷新等级
        LevelNum.text = m_CurrentLevel.ToString();

        // Below the real level: fill the bar, and each time it fills, play an effect, empty it and
        // count one level up.
        if (m_CurrentLevel < m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_level)
        {
            if (ProgressBar.value >= 1.0f)
            {
                int m_CurrentNum  = m_CurrentLevel - ClientDataManager.CurrNewPlayerData.m_RoleLevelUp.RoleLevel;
                // Cycles through the first three effects by the level offset from
                // m_RoleLevelUp.RoleLevel, e.g. an offset of 4 picks effect 1.
                int index = m_CurrentNum % 3;
                if (index < m_LevelUpEffect.Count && index >= 0)
                {
                    m_LevelUpEffect[index].SetActive(true);

                    // Non-static effects are switched off again after 0.5 s.
                    if (!m_LevelUpEffect[index].isStatic)
                    {
                        StartCoroutine(SetEffectState(0.5f, index));
                    }   
                }

                ProgressBar.value = 0;
                m_CurrentLevel += 1;
            }
            else
            {
                // Ten bar units per second, so a full bar takes about 0.1 s.
                ProgressBar.value += Time.deltaTime * 10;
            }
        }
        else if (m_CurrentLevel == m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_level)
        {
            float f_CurentProgress = (float)m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_exp / DataTables.GetRoleLevelData((short)m_RoleList[RoleLevelUp.Active.m_CurrentIndex].m_level);
            
            float fValue = f_CurentProgress - ProgressBar.value;
            
            if (ProgressBar.value < f_CurentProgress)
            {
                // Steps toward the target ratio, landing exactly on it when the remaining gap is
                // smaller than one step, then stops.
                if (fValue > Time.deltaTime * 10)
                {
                    ProgressBar.value += Time.deltaTime * 10;   
                }
                else
                {
                    ProgressBar.value += fValue;   
                }

                if (ProgressBar.value >= 1f)
                {
                    b_CanRefreshProgressBar = false;
                }
            }
            else
            {
                b_CanRefreshProgressBar = false;
            }
        }
        else
        {
            // Displayed level above the real one: nothing to animate, so stop.
            b_CanRefreshProgressBar = false;
        }
    }

    private IEnumerator SetEffectState(float Delay, int index)
    {
        yield return new WaitForSeconds(Delay);
        m_LevelUpEffect[index].SetActive(false);

    }
}
