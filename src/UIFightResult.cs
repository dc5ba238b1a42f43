/*
 * Runs the post-battle result screen. Start wires the two buttons and, outside debug mode, calls
 * prepareElements. That method fills the formation portraits, picks the won or lost shield
 * presentation and sets every widget except DarkBG to alpha 0. When shieldAnimationComplete is
 * called, it either jumps straight to MainCity (if directChange is set) or starts
 * showResultAnimation. That coroutine fades the widgets in, animates the team and role experience
 * gains, and builds item icons whose press shows a tooltip. Restart asks the server for the same
 * instance through a CXCanInstance packet; Continue restores the time scale and loads the next
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIFightResult : MonoBehaviour
{
    public UIGrid portraitGrid;
    public GameObject shield;
    public UIGrid itemsGrid;

    public UILabel exp;
    public UILabel gold;
    public UILabel skillP;
    public UILabel teamLevel;

    public UIProgressBar teamXPBar;

    public GrayscaleEffect grayscale;

    public GameObject FightingResult;
    /// <summary>
    /// The position of each entry in this list is the formation slot key looked up in unitMap, and
    /// the same position indexes charLvlList.
    /// </summary>
    public List<CharIcon> m_CharIconList = new List<CharIcon>();

    public UISprite Star0;
    public UISprite Star1;
    public UISprite Star2;

    public UIProgressBar ExpProgressBar0;
    public UIProgressBar ExpProgressBar1;
    public UIProgressBar ExpProgressBar2;
    public UIProgressBar ExpProgressBar3;
    public UIProgressBar ExpProgressBar4;

    public UILabel FightResult;
    public List<UILabel> charLvlList = new List<UILabel>();

    public UIButton m_RestartGame;
    public UIButton m_Continue;

    public GameObject wonUI;
    public GameObject lostUI;

    /// <summary>
    /// Read once by shieldAnimationComplete and cleared there, so the skip to MainCity happens only
    /// for the next completion.
    /// </summary>
    private bool m_DirectChange;

    public bool directChange
    {
        set { m_DirectChange = value; }
        get { return m_DirectChange; }
    }
    
    /// <summary>
    /// These six-element arrays are indexed by formation slot, the same key used for unitMap and
    /// m_RoleAddExp in showResultAnimation.
    /// </summary>
    public UILabel[] roleExp = new UILabel[6];
    public GameObject[] roleExpPlus = new GameObject[6];

    public UIProgressBar[] roleXPBars = new UIProgressBar[6];

    /// <summary>
    /// Write-only. It sets the speed of every state of the first Animation found under the shield,
    /// and does nothing if there is none.
    /// </summary>
    float animationSpeed
    {
        set
        {
            Animation ani = shield.GetComponentInChildren<Animation>();
            if (ani != null)
            {
                foreach (AnimationState state in ani)
                {
                    state.speed = value;
                }
            }
        }
    }
    private bool SendInstanceData = true;
    /// <summary>
    /// Awake assigns only while this is null, so the first instance to wake stays registered;
    /// nothing here resets it.
    /// </summary>
    public static UIFightResult Active = null;
    protected MainPlotData mainPlotData;
    /// <summary>
    /// Loaded lazily by the first addItem call and reused for every later icon.
    /// </summary>
    private GameObject iconPrefab;

    void Awake()
    {
        if (Active == null) Active = this;
    }

    void Start()
    {
        UIEventListener.Get(m_RestartGame.gameObject).onClick = ReStartGame;
        UIEventListener.Get(m_Continue.gameObject).onClick = Continue;
        // In debug mode the panels, shield and alphas are left as the scene has them.
        if (BattleScene.Active.m_isDebugModel == false)
            prepareElements();
        m_RestartGame.shouldShowHoverAnimation = false;
        m_Continue.shouldShowHoverAnimation = false;

        bool isBoxDungeon = false;
        if (ClientDataManager.CurrNewPlayerData != null && ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.InstanceID > 0)
        {
            if (DataTables.GetMainPlotData(ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.InstanceID).m_BattleType == ClientDefine.MainPlotData_BattleType.FourOrFive && BattleScene.Active.m_result == BattleScene.Result.Win)
            {
                isBoxDungeon = true;
            }
        }
    }

    void Update()
    {
        if (SendInstanceData)
        {
            SendInstanceData = false;
        }
    }

    void ReStartGame(GameObject button)
    {
        // Mine scenes and battles entered from trials or challenges get no restart request.
        // showResultAnimation also hides the button in these cases.
        if ((BattleScene.Active as BattleSceneMine) != null || (ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle || ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle))
        {

        }
	    else
	    {
            int instanceID = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.InstanceID;
            // Without a positive instance ID there is no stage to request again, so only an error
            // is logged.
            if (instanceID > 0)
            {
                CXCanInstance canInstance = new CXCanInstance();
                canInstance.InstanceID = instanceID;
                // The header and role object IDs are filled in before the packet is sent.
                canInstance.SetHeaderData();
                canInstance.FillRoleObjID();
                ClientDataManager.SendGamePacket(canInstance);
            }
            else
            {
                Debug.LogError("instance id " + instanceID.ToString() + " is error");
            }
	    }
    }

    void Continue(GameObject button)
    {
        // Restores the base game speed before the scene changes, as the direct path in
        // shieldAnimationComplete also does.
        Time.timeScale = UIMountain.m_GameBaseSpeed;

        if (ClientDataManager.CurrNewPlayerData.IsStartFightGetItem)
        {
            //已经开始战斗奖励逻辑 设置当前状态 战斗结束后传入战斗参数
            ClientDataManager.CurrNewPlayerData.IsStartFightGetItem = false;
            PageBase.m_FightType = ClientDataManager.CurrNewPlayerData.m_CurrentFightType;
        }

        // Battles entered from recruiting return to RecruitScene; every other battle returns to
        // MainCity. The panel is deactivated right after the load is requested.
        if (ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle)
        {
            LoadScene.GotoScene("RecruitScene", false);
            gameObject.SetActive(false);
        }
        else
        {
            LoadScene.GotoScene("MainCity", false);
            gameObject.SetActive(false);
        }
    }

    public void WinUI(int Result)
    {
    }

    /// <summary>
    /// The near position is where a winning shield starts. The far position is the tween target in
    /// showResultAnimation, and a losing shield snaps to the same coordinates.
    /// </summary>
    private static Vector3 shieldNearPosition = new Vector3(0, 0.43f, -0.05f);
    private static Vector3 shieldFarPosition = new Vector3(0, 1.36f, 1.5f);

    public void prepareElements()
    {
        // Clearing this single bit hides every object on the LvlUp layer from the main camera
        // while the result screen is up.
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("LvlUp"));
        foreach (CharIcon icon in m_CharIconList)
        {
            // IndexOf turns the icon into its slot number. A slot is shown only when the formation
            // map has more keys than that index and its unit is non-null.
            int index = m_CharIconList.IndexOf(icon);
            if (ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap.Keys.Count > index && ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap[index] != null)
            {
                icon.Icon.transform.parent.gameObject.SetActive(true);

                ABLoader.setPortrait(icon.Icon, ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap[index].m_data.m_HeadIcon);
                
                charLvlList[index].text = "Lv " + ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap[index].m_level.ToString();
            }
            else
            {
                icon.Icon.transform.parent.gameObject.SetActive(false);
            }
        }

        
        // Repositioning lets the grid lay out again after slots were switched on or off.
        portraitGrid.repositionNow = true;

        // A new GrayscaleEffect is added to the main camera on each call. It stays disabled on a
        // win and is enabled on a loss.
        grayscale = Camera.main.gameObject.AddComponent<GrayscaleEffect>();
        grayscale.shader = Shader.Find("Hidden/Grayscale Effect");
        // Any result other than Win, not only Lost, shows the lost panel.
        wonUI.SetActive(BattleScene.Active.m_result == BattleScene.Result.Win);
        lostUI.SetActive(BattleScene.Active.m_result != BattleScene.Result.Win);
        if (BattleScene.Active.m_result == BattleScene.Result.Win)
        {
            FightResult.text = Global.GetErrorString("3000096");
            shield.GetComponentInChildren<Animation>().Play("ShieldShow");
            ParticleSystem[] particleSystems = shield.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem ps in particleSystems)
            {
                ps.gameObject.SetActive(true);
            }
            shield.transform.localPosition = shieldNearPosition;
            grayscale.enabled = false;
            shield.GetComponent<ShieldMats>().isGray = false;
            // Mine, arena, trial and challenge battles count their stars through UIMountain. Stage
            // battles take the Star value from the server's instance data.
            if ((BattleScene.Active as BattleSceneMine) != null || (BattleScene.Active as BattleSceneArena) != null || (ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle || ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle))
            {
                shield.GetComponent<ShieldMats>().starCount = UIMountain.Active.CountStars();
            }
            else
            {
                shield.GetComponent<ShieldMats>().starCount = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.Star;
            }
        } else if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            FightResult.text = Global.GetErrorString("3000097");
            shield.GetComponentInChildren<Animation>().Play("ShieldStay");
            ParticleSystem[] particleSystems = shield.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem ps in particleSystems)
            {
                ps.gameObject.SetActive(false);
            }
            grayscale.enabled = true;
            shield.GetComponent<ShieldMats>().isGray = true;
            shield.GetComponent<ShieldMats>().starCount = 0;
        }
        
        // Every child widget except the one named DarkBG starts invisible. showResultAnimation
        // fades the same set back in with the same name filter.
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            if (w.gameObject.name == "DarkBG")
                continue;
            w.alpha = 0;
        }

        // Runs the shield animation states at 1.3 times normal speed.
        animationSpeed = 1.3f;
        
        // Both buttons stay hidden until showResultAnimation decides which ones to show.
        m_RestartGame.gameObject.SetActive(false);
        m_Continue.gameObject.SetActive(false);
    }

    public void shieldAnimationComplete()
    {
        if (m_DirectChange)
        {
            m_DirectChange = false;
            Time.timeScale = UIMountain.m_GameBaseSpeed;
            LoadScene.GotoScene("MainCity", false);
            return;
        }
        StartCoroutine(showResultAnimation());
        
    }

    IEnumerator showResultAnimation()
    {
        // A box dungeon is a won instance whose plot data has battle type FourOrFive; restarting
        // one is not offered.
        bool isBoxDungeon = false;
        if (ClientDataManager.CurrNewPlayerData != null && ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.InstanceID > 0)
        {
            if (DataTables.GetMainPlotData(ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData.InstanceID).m_BattleType == ClientDefine.MainPlotData_BattleType.FourOrFive && BattleScene.Active.m_result == BattleScene.Result.Win)
            {
                isBoxDungeon = true;
            }
        }
        // Restart is offered only outside arena, mine and war-coming scenes, outside won box
        // dungeons, and for battles not entered from a trial or challenge. The delegation check
        // below can still hide it.
        m_RestartGame.gameObject.SetActive(!(((BattleScene.Active as BattleSceneArena) != null) || ((BattleScene.Active as BattleSceneMine) != null) || ((BattleScene.Active as BattleSceneWarComing) != null) || (isBoxDungeon) || ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle || ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle));

        if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Delegation)
        {
            //委托不显示重打
            m_RestartGame.gameObject.SetActive(false);
        }

        m_Continue.gameObject.SetActive(true);

        //slow down shield animation
        if (BattleScene.Active.m_result == BattleScene.Result.Win)
        {
            // iTween moves the shield to the far local position over one second. The coroutine
            // waits only half a second, so the fade-in starts mid-move.
            Hashtable args = new Hashtable();
            args["position"] = shieldFarPosition;
            args["time"] = 1f;
            args["islocal"] = true;
            iTween.MoveTo(shield.gameObject, args);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            shield.transform.localPosition = new Vector3(0, 1.36f, 1.5f);
        }
        
        //show tween animation
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            if (w.gameObject.name == "DarkBG")
                continue;
            // A fresh TweenAlpha is added on each run, fading every widget from 0 to 1 over one
            // second.
            TweenAlpha ta = w.gameObject.AddComponent<TweenAlpha>();
            ta.duration = 1;
            ta.from = 0;
            ta.to = 1;
            ta.PlayForward();
        }
        
        teamLevel.text = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_teamLevel.ToString();
        
        ClientDefine.S_ChangeInstanceData ciData = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData;
        // The recruit unlock check is skipped in scenes whose names contain Dynamic or DJC_KF.
        if (!Application.loadedLevelName.Contains("Dynamic") && !Application.loadedLevelName.Contains("DJC_KF"))
        {
            HeroUnlockPrompt.CheckCanRecruitNewRole();
        }

        // The gains and levels are a stage's result (XCChangeInstanceData); an arena-scene fight before any stage's
        // result has none to show.
        if (BattleScene.Active.m_result == BattleScene.Result.Win && ciData.InstanceID > 0)
        {
            exp.gameObject.AddComponent<NGUILabelNumSpin>().beginSpinning(ciData.TeamAddExp, 30, 1);
            gold.gameObject.AddComponent<NGUILabelNumSpin>().beginSpinning(ciData.AddMoney, 30, 1);
            skillP.gameObject.AddComponent<NGUILabelNumSpin>().beginSpinning(ciData.SkillPoint, 30, 1);

            ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.m_sPlayer;
            // The old fill is current exp minus the gain, divided by the old level's requirement.
            // Example: exp 150, gain 100, requirement 200 gives 0.25; a new requirement of 300
            // gives a new fill of 0.5. If the player levelled up, say with exp 50 after a gain of
            // 100, the old value is negative and is clamped to 0 below.
            float oldTeamExpPer = (float)((long)player.m_teamExp - ciData.TeamAddExp) / DataTables.GetTeamLevelData(ciData.oldTeamLvl);
            float newTeamExpPer = (float)player.m_teamExp / DataTables.GetTeamLevelData(ciData.newTeamLvl);

            //the pbar number must be capable with the number of level up
            if (oldTeamExpPer < 0 || oldTeamExpPer > 1)
            {
                oldTeamExpPer = 0;
            }
            Debug.Log(string.Format("team:{0}/{1}", oldTeamExpPer, newTeamExpPer));
            // The bar animates from the old to the new fill, and the number of team levels gained
            // is passed as the last argument.
            StartCoroutine(teamXPBar.gameObject.AddComponent<NGUIPBarValueTo>().valueTo(oldTeamExpPer, newTeamExpPer, 1, ciData.newTeamLvl - ciData.oldTeamLvl));

            //show lvlup when win
            if (ciData.newTeamLvl > ciData.oldTeamLvl)
            {
                TeamLvUp.showAnimation(ciData.newTeamLvl);
            }

            // i counts only filled slots and indexes roleOldLvls and roleNewLvls. The slot number
            // indexOf indexes m_RoleAddExp and the UI arrays. indexOf equals index as long as the
            // entries of roleXPBars are distinct.
            int i = 0;
            List<UIProgressBar> progressBars = new List<UIProgressBar>(roleXPBars);
            for (int index = 0; index < roleXPBars.Length; index++)
            {
                UIProgressBar pbar = roleXPBars[index];
                int indexOf = progressBars.IndexOf(pbar);
                float oldExpPercentage = 0.0f;
                float newExpPercentage = 0.67f;
                if (ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap.ContainsKey(indexOf) && ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap[indexOf] != null)
                {
                    ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetCurrFormation().unitMap[indexOf];
                    // Uses the same old and new fill calculation as the team bar, with the clamp
                    // applied per role.
                    oldExpPercentage = (float)((long)role.m_exp - ciData.m_RoleAddExp[indexOf].RoleAddExp) / DataTables.GetRoleLevelData(ciData.roleOldLvls[i]);
                    newExpPercentage = (float)role.m_exp / DataTables.GetRoleLevelData(ciData.roleNewLvls[i]);
                    if (oldExpPercentage < 0 || oldExpPercentage > 1)
                    {
                        oldExpPercentage = 0;
                    }
                    Debug.Log(string.Format("role:{0}/{1}", oldExpPercentage, newExpPercentage));
                }
                else
                {
                    // Empty slots are skipped before i advances, so the level lists stay aligned
                    // with filled slots only.
                    continue;
                }

                StartCoroutine(pbar.gameObject.AddComponent<NGUIPBarValueTo>().valueTo(oldExpPercentage, newExpPercentage, 1, ciData.roleNewLvls[i] - ciData.roleOldLvls[i]));

                // When i has run past the gain list, the label spins to zero instead.
                if (i < ciData.m_RoleAddExp.Count)
                {
                    roleExp[indexOf].gameObject.AddComponent<NGUILabelNumSpin>().beginSpinning(ciData.m_RoleAddExp[indexOf].RoleAddExp, 30, 1);

                    if (BattleScene.Active.m_result == BattleScene.Result.Win)
                    {
                        // The plus marker shows for a positive gain, and always in mine, arena and
                        // war-coming scenes.
                        roleExpPlus[indexOf].SetActive(ciData.m_RoleAddExp[indexOf].RoleAddExp > 0 || BattleScene.Active as BattleSceneMine != null || BattleScene.Active as BattleSceneArena != null || BattleScene.Active as BattleSceneWarComing != null);
                    }
                }
                else
                {
                    roleExp[indexOf].gameObject.AddComponent<NGUILabelNumSpin>().beginSpinning(0, 30, 1);
                }

                i++;
            }
        }

        //show items
        int tableIndex = 0;
        // tableIndex advances for zero IDs too, keeping m_itemCount aligned. Example: IDs [5,0,7]
        // with counts [1,0,3] add item 5 with count 1 and item 7 with count 3.
        foreach (ClientDefine.S_ItemTableID id in ciData.m_nItemTableID)
        {
            if (id.ItemTableID != 0)
            {
                addItem(id.ItemTableID, ciData.m_itemCount[tableIndex]);
            }

            tableIndex++;
        }

        itemsGrid.repositionNow = true;

    }

    void addItem(int id, int count)
    {
        if (iconPrefab == null)
        {
            iconPrefab = Resources.Load<GameObject>("UI/Util/ItemIcon");
        }

        GameObject obj = NGUITools.AddChild(itemsGrid.gameObject, iconPrefab);
        // A count of exactly 1 is passed to ItemIcon as -1; other counts pass through unchanged.
        obj.GetComponent<ItemIcon>().showItemOfID(id, (count == 1) ? -1 : count);
        UIEventListener listener = UIEventListener.Get(obj);
        // The handler is added with +=, so each call to addItem attaches Press to its own icon.
        listener.onPress += Press;
    }

    /// <summary>
    /// A press shows the tooltip for the icon's item, and the release closes it.
    /// </summary>
    void Press(GameObject btn, bool IsOver)
    {
        if (IsOver)
        {
            ClientDefine.S_ChangeInstanceData ChangeInstanceData = ClientDataManager.CurrNewPlayerData.m_ChangeInstanceData;
            List<Transform> itemList = itemsGrid.GetChildList();
            // This maps the grid child position back to the matching non-zero entry of
            // m_nItemTableID, since zero-ID entries get no icon. The grid's child order must match
            // the order the items were added in.
            int index = itemList.IndexOf(btn.transform);
            int tableID = 0;
            foreach (ClientDefine.S_ItemTableID id in ChangeInstanceData.m_nItemTableID)
            {
                // Because of the short-circuit, index is decremented only on non-zero IDs.
                // Example: IDs [5,0,7] and the second icon (index 1): 5 decrements it to 0, the 0
                // is skipped, and 7 matches.
                if (id.ItemTableID != 0 && index-- == 0)
                {
                    tableID = id.ItemTableID;
                    break;
                }
            }
            // If no entry matches, tableID stays 0, and a tooltip appears only when GetItemData
            // returns data.
            ItemData itemData = DataTables.GetItemData(tableID);
            if (itemData != null)
            {
                ItemToolTips.Active.ShowTips(btn, itemData);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// Serializable so the list can be filled in the inspector; Name is not read in this class.
    /// </summary>
    [System.Serializable]
    public class CharIcon
    {
        public UITexture Icon;
        public string Name;
    }

    public GameObject DamageCountPanel;
    /// <summary>
    /// Activates the panel before delegating to its DamageCount. This call and hideDamageCount do
    /// nothing when no panel is assigned.
    /// </summary>
    public void showDamageCount()
    {
        if (DamageCountPanel != null)
        {
            DamageCountPanel.SetActive(true);
            DamageCountPanel.GetComponent<DamageCount>().showDamageCount();
        }
    }
    public void hideDamageCount()
    {
        if (DamageCountPanel != null) DamageCountPanel.SetActive(false);
    }
}
