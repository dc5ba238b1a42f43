/*
 * Shows a pop-up announcing a hero, with portrait, name, class, power and three stat lists. The
 * pop-up is a single object that Instance creates lazily. The static checks decide whether to show
 * it: either for a hero unlocked by a finished instance or a reached team level, shown once per
 * hero through a static list, or for a recruitable hero not yet in the bag. ShowRoleData fades the
 * panel in with iTween, whose callbacks set the alpha and then enable the colliders;
 * GotoRecruitScene and Hide close it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroUnlockPrompt : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives the pop-up object. An id is added before showing, so later calls for
    /// the same hero skip it.
    /// </summary>
    private static List<int> unlocked = new List<int>(); // 只有当前版本有效。

    public UITexture portrait;
    public UILabel heroName;
    public UILabel heroClass;
    public UILabel power;
    public BoxCollider GotoButtonCollider;
    public BoxCollider MaskCollider;

    public UILabel m_TitleLabel;
    public UILabel m_BtnLabel;

    public GameObject m_AttackIcon;     //!< 主属性Icon
    public GameObject m_AttackValueList;

    public GameObject m_PhyDefValueList;
    public GameObject m_MagicDefValueList;

    private static HeroUnlockPrompt _instance = null;

    private UIPanel _panel;

    private void showGrowthData(ClientDefine.S_Role roleData, HeroData targetData)
    {
        if (targetData != null)
        {

            float fPhyAttack = 0f;
            float fMagicAttack = 0f;
            float fPhyDefence = 0f;
            float fMagicDefence = 0f;
            int type_id = 0;
            if (roleData != null)
            {
                // Growth row key: table id times 100 plus train level, so table id 12 at train
                // level 3 gives 1203. Without a role, the key is the hero id times 100.
                type_id = roleData.m_tableID * 100 + roleData.m_trainLevel;
            }
            else
            {
                type_id = targetData.m_ID * 100;
            }
            HeroGrowthData growthData = DataTables.GetHeroGrowthData(type_id);
            // With no growth row, the hero's base stats are used, so each list is given the same
            // value twice.
            if (growthData == null)
            {
                fPhyAttack = targetData.m_PhyAttack;
                fMagicAttack = targetData.m_MagicAttack;
                fPhyDefence = targetData.m_PhyDefence;
                fMagicDefence = targetData.m_MagicDefence;
            }
            else
            {
                fPhyAttack = growthData.m_PhyAttack;
                fMagicAttack = growthData.m_MagicAttack;
                fPhyDefence = growthData.m_PhyDefence;
                fMagicDefence = growthData.m_MagicDefence;
            }
            BaseAttributeData targetProfession = DataTables.GetBaseAttributeData(targetData.m_ID);
            if (targetProfession != null)
            {
                // Weapon type 3 gets the magic icon and value, and any other type the physical
                // ones. Without a BaseAttributeData row the attack icon and list are left
                // unchanged, but both defence lists are still set.
                if (targetProfession.m_WeaponType == 3)
                {
                    m_AttackIcon.GetComponent<UISprite>().spriteName = "MagicAttackIcon";

                    UIGlobal.SetValueListColor(m_AttackValueList, fMagicAttack, targetData.m_MagicAttack);
                }
                else
                {
                    m_AttackIcon.GetComponent<UISprite>().spriteName = "PhyAttackIcon";

                    UIGlobal.SetValueListColor(m_AttackValueList, fPhyAttack, targetData.m_PhyAttack);
                }
            }
            UIGlobal.SetValueListColor(m_PhyDefValueList, fPhyDefence, targetData.m_PhyDefence);
            UIGlobal.SetValueListColor(m_MagicDefValueList, fMagicDefence, targetData.m_MagicDefence);
        }
    }

    public static void CheckUnlockedHero( int finishedLevel = -1, int reachedTeamLevel = -1)
    {
        List<HeroData> availableHeros = new List<HeroData>();
        int nowTeamLevel = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel;
        DataTables.GetAvailableHeroDataList(nowTeamLevel, ref availableHeros);
        // Find returns the first available hero whose instance limit equals finishedLevel or whose
        // team limit equals reachedTeamLevel. An argument left at -1 matches only heroes whose
        // limit is -1.
        HeroData unlockedHeroData = availableHeros.Find(hd => { return hd.m_InstanceIDLimited == finishedLevel || hd.m_TeamLvLimited == reachedTeamLevel; });
        if (unlockedHeroData != null)
        {
            if (!unlocked.Contains(unlockedHeroData.m_ID)) // 单次资料片中，只显示一次该提示。
            {
                unlocked.Add(unlockedHeroData.m_ID);
                Instance.gameObject.SetActive(true);
                Instance.ShowRoleData(unlockedHeroData);
            }
        }
    }

    public static void CheckCanRecruitNewRole()
    {
        HeroData heroData = DataTables.getCanRecruitNewHeroData();
        if (heroData != null)
        {
            bool hasHero = false;
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem.Count; ++i)
            {
                if (ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem[i] == heroData)
                {
                    hasHero = true;
                    break;
                }
            }

            // Shown only when no bag entry equals heroData; an open recruit screen is then told to
            // refresh.
            if (!hasHero)
            {
                Instance.gameObject.SetActive(true);
                Instance.ShowRoleData(heroData);
                DataTables.BagHeroData();

                if (UIRecruit.Active != null)
                {
                    UIRecruit.Active.checkShouldShowNewWeaponTypePrompt(); // 召唤时如果开启了新兵种目标则提示。
                    UIRecruit.Active.myRefresh();
                }
            }
        }
    }

    public static void CheckCanRecruitNewRole_OnlineReward()
    {
        HeroData heroData = DataTables.getCanRecruitNewHeroData();
        // Same check as CheckCanRecruitNewRole, but it skips the hero with id 2000002 and leaves
        // the recruit screen alone.
        if (heroData != null && heroData.m_ID != 2000002)
        {
            bool hasHero = false;
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem.Count; ++i)
            {
                if (ClientDataManager.CurrNewPlayerData.m_BagHasRoleItem[i] == heroData)
                {
                    hasHero = true;
                    break;
                }
            }

            if (!hasHero)
            {
                Instance.gameObject.SetActive(true);
                Instance.ShowRoleData(heroData);
                DataTables.BagHeroData();
            }
        }
    }

    public static HeroUnlockPrompt Instance
    {
        get
        {
            // Created on first access from the Resources prefab at the origin. The component is
            // searched in children; if none is found, _instance stays null and the next access
            // instantiates again.
            if (_instance == null)
            {
                GameObject obj = (Resources.Load("UI/Util/HeroUnlockedPrompt") as GameObject);
                GameObject instanced = (GameObject)GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity);
                _instance = instanced.GetComponentInChildren<HeroUnlockPrompt>() as HeroUnlockPrompt;
            }
            return _instance;
        }
    }

    /// <summary>
    /// iTween calls this with values from 0 to 1; the UIPanel is looked up once and cached.
    /// </summary>
    public void panelAlphaUpdate(float newVal)
    {
        if (_panel == null)
        {
            _panel = this.GetComponent<UIPanel>();
        }
        _panel.alpha = newVal;
    }
    public void panelAlphaUpdateComplete()
    {
        GotoButtonCollider.enabled = true;
        MaskCollider.enabled = true;
    }

    private void ShowRoleData(HeroData targetData)
    {
        // Nothing is shown without a BaseAttributeData row, although the shown callers have
        // already activated the object.
        BaseAttributeData targetProfession = DataTables.GetBaseAttributeData(targetData.m_ID);
        if (targetProfession != null)
        {
            // iTween 动画。
            Hashtable args = new Hashtable();
            args["from"] = 0.0f;
            args["to"] = 1.0f;
            args["onupdate"] = "panelAlphaUpdate";  // 这里没有加目标对象名，故必须先指定 onupdatetarget 对象。当iTween.ValueTo()由同一对象发出时，可以不用"onupdatetarget"参数。
            args["onupdatetarget"] = gameObject; // 不同iTween.ValueTo()必须有各自的onupdate函数名称，否则会因为参数不同出错。
            args["oncomplete"] = "panelAlphaUpdateComplete";
            args["oncompletetarget"] = gameObject;
            iTween.ValueTo(gameObject, args);

            m_TitleLabel.text = Global.GetErrorString("28215");//"恭喜解锁英雄！";
            m_BtnLabel.text = Global.GetErrorString("28216");//"召唤";
            heroName.text = Global.GetString(targetProfession.m_Name);
            heroClass.text = Global.GetErrorString("hero_class") + ":" + Global.GetErrorString("hero_class_" + targetProfession.m_WeaponType);
            // A level-1 role is created only to compute power and find the head icon.
            // showGrowthData gets null, so the row keyed id times 100 is used.
            ClientDefine.S_Role roleNew = ClientDataManager.CurrNewPlayerData.CreateNewRole(targetData.m_ID, 1, false);
            power.text = Global.GetErrorString("hero_power") + ":" + UIGlobal.CountActorFightValue(roleNew);

            showGrowthData(null, targetData);
            ABLoader.setPortrait(portrait, roleNew.m_data.m_HeadIcon);
        }
    }

    public void GotoRecruitScene()
    {
        string scene_name = Application.loadedLevelName;
        // Already in a RecruitScene: any open drop and sweep panels are closed and the prompt is
        // hidden. Otherwise Time.timeScale is restored to UIMountain.m_GameBaseSpeed before the
        // load.
        if (scene_name.Contains("RecruitScene"))
        {
            if (UIInstanceItemDrop.Active != null && UIInstanceItemDrop.Active.gameObject.activeSelf)
            {
                UIInstanceItemDrop.Active.CloseInstanceItemDrop(null);
            }
            if (Sweep.Active != null && Sweep.Active.gameObject.activeSelf)
            {
                Sweep.Active.CloseClick(null);
            }
            Hide();
            ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle = false;
        }
        else
        {
            Time.timeScale = UIMountain.m_GameBaseSpeed;
            LoadScene.GotoScene("RecruitScene");
        }
    }

    public void Hide()
    {
        // The prompt stays open while instance 206 exists with under one star and main plot 206
        // exists.
        if (ClientDataManager.CurrNewPlayerData.GetInstance(206) != null &&
            ClientDataManager.CurrNewPlayerData.GetInstance(206).m_stars < 1)
        {
            MainPlotData temp = DataTables.GetMainPlotData(206);// 索拉第一关。
            if (temp != null)
            {
                return;
            }
        }
        gameObject.SetActive(false);
    }
}
