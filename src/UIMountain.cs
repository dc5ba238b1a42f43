/*
 * Runs the battle HUD on top of BattleScene.Active. Awake and Start wire the buttons, restore the
 * saved speed and auto-fight settings, and let InitUIMountain load DungeonsInfo and pick the top
 * panel: wave counter, boss bar, escort or defence portrait, or gold points. Each frame Update
 * ticks skill-use timers, may auto-cast ready main skills, redraws the party slots, the clock and
 * the wave label, refreshes the panel for the dungeon's battle type, and sends one result packet
 * once SetWinAndLost reports an outcome. Slot i in m_attriList, its tweens in
 * m_attriTweenRotation[i] and m_myselfActorList[i] are tied together by index. Skill clicks and
 * automatic casts both go through DelayUseManualSkill, which stores the slot index that
 * CanRotaionSkill later reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat;

public class UIMountain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while it is still null, so the first instance to wake stays as Active.
    /// PauseClick hides Active's game object.
    /// </summary>
    public static UIMountain Active;
    /// <summary>
    /// One entry per party slot, assigned in the inspector. Entry i shows m_myselfActorList[i].
    /// UseActorSkill gets i back by parsing the number out of the skill panel's name, so a panel
    /// named "Skill 2" must belong to entry 2.
    /// </summary>
    public List<SimpleAttribute> m_attriList = new List<SimpleAttribute>();
    /// <summary>
    /// Filled in Start in m_attriList order with each skill panel's TweenRotation components.
    /// Tweens with tweenGroup 0 play when a cooldown ends (RefreshUI). Tweens with tweenGroup 1
    /// play when the skill is used or is still cooling (CanRotaionSkill, TryToRoteSkillButton).
    /// </summary>
    public List<TweenRotation[]> m_attriTweenRotation = new List<TweenRotation[]>();
    public UIProgressBar HpBossCurrent;
    public UIProgressBar foregroundProgressBar0;
    public UIProgressBar foregroundProgressBar1;
    public UIProgressBar GoblinGoldProgressBar;

    /// <summary>
    /// Fill of the partly drained fifth of the tracked actor's HP. Current is the latest value and
    /// Front the previous one. Whenever they differ and Current is below 1, foregroundProgressBar1
    /// is shown for 0.1 seconds.
    /// </summary>
    public float m_BossfillAmountFront = 1,
                 m_BossfillAmountCurrent = 1;
    protected float StopBloodReduce = 0.5f;
    public GameObject BossBlood,
                      BossReduceBlood,
                      BossBloodCurrent,
                      GoblinPointInfo;

    public GameObject BossTime,
                      BackButton;
    public UITexture BossHeadIcon;
    public UILabel BossName,
                   BossLevel;
    public UISprite BossChangeColorBlood;
    /// <summary>
    /// BossSingleHp is one fifth of the tracked actor's MAX_HP. BossSingleCurrentHp is the HP
    /// inside the partly drained fifth, e.g. 130 of a 200 segment.
    /// </summary>
    private float BossSingleHp,
                  BossSingleCurrentHp;
    public UILabel BossBloodNum,
                   GoblinGoldPoint;
    /// <summary>
    /// Accumulates scaled Time.deltaTime in RefreshTime. When it reaches zero, one second comes off
    /// TimeTotal and it resets to 1, so the clock runs faster when Time.timeScale is raised.
    /// </summary>
    protected ObscuredFloat TempTime = 1f;
    protected bool canPause = true;
    /// <summary>
    /// Cleared right after the first result packet is sent in Update, so later frames where
    /// SetWinAndLost still returns true send nothing more.
    /// </summary>
    private bool SendInstanceData = true;
    /// <summary>
    /// Enemy actors cached on first lookup by formation index: actor1 by BossBloodAnimation and
    /// actorEnemy by RefreshBossFight. Once found they are kept for the rest of the battle, as
    /// nothing here sets them back to null.
    /// </summary>
    private Actor actor1,
                  actorEnemy;
    protected DungeonsData DungeonsInfo;
    protected EnemyGroupData EnemyGoupInfo;
    protected float fillAmount;
    public GameObject Button;
    public UILabel FenBossFightCDTime,
                   MiaoBossFightCDTime,
                   MaoHaoFightCDTime;
    /// <summary>
    /// Remaining whole seconds. RefreshTime counts it down and compares it with m_maxTime for the
    /// red clock, and it is copied into m_leftTime when the result is sent.
    /// </summary>
    protected ObscuredInt TimeTotal;
    /// <summary>
    /// Full fight length set by SetFightTime. It is the denominator for both the red-clock check
    /// and the time-based star loss.
    /// </summary>
    protected ObscuredFloat m_maxTime;
    /// <summary>
    /// Written only when the result is sent, from TimeTotal, so starCount and CountStars read the
    /// time left at that moment.
    /// </summary>
    protected ObscuredFloat m_leftTime;
    public GameObject UIRootMountain             = null,//整个物体
                      UIRootResult               = null;//结算时
    protected MainPlotData mainPlotData;
    public GameObject CommonFight,
                      PauseButton,
                      HuiHe;
    public UILabel HuiHeNumLabel;
    public UISprite DungeonIconSprite;
    public GameObject m_ProtectObj;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UITexture ProtectIcon;
    public Actor m_protectActor;
    public Actor m_baseActor;
    /// <summary>
    /// Overwritten for each living slot in RefreshUI, so after the loop it holds the range result
    /// of the last living party slot processed. CanRotaionSkill plays nothing while it is false.
    /// </summary>
    private bool RangeEnough = false;
    //技能结算
    public UISprite BlackMask;
    public UILabel m_FightType;
    public GameObject m_FightObj;
    [HideInInspector]
    public int GoldPointNow = 0;
    public GameObject StarIcon1, 
                      StarIcon2, 
                      StarIcon3;
    public GameObject StarEffect1, 
                      StarEffect2, 
                      StarEffect3;
    [HideInInspector]
    public int GoldPointStar1 = 40,
                GoldPointStar2 = 70,
                GoldPointStar3 = 100;

    public UILabel m_CurrentIntegral;

    public GameObject m_Speed;

    public UIToggle m_AutoFight;

    /// <summary>
    /// Preference keys are built as server ID + this key + m_LoginPrefixAccount, so each server and
    /// account keeps its own auto-fight and speed setting.
    /// </summary>
    static private string m_autoSkillKey = "AutoFight_";
    /// <summary>
    /// Static, so the chosen speed outlives this component. Of the methods here, only SpeedGame
    /// writes it into Time.timeScale.
    /// </summary>
    static public float m_GameSpeed = 1f;
    /// <summary>
    /// Time scale restored by UseActorSkill when a tutorial skill step completes.
    /// </summary>
    static public float m_GameBaseSpeed = 1f;
    static private string m_GameSpeedKey = "GameSpeed_";

    public List<GameObject> m_BossFight = new List<GameObject>();
    public List<GameObject> m_BossList = new List<GameObject>();

    /// <summary>
    /// When false, RefreshBossFight hides the wave counter, fight label, boss bar and escort panel,
    /// and Update skips RefreshBossFight for PVE dungeons. Boss and WorldBoss dungeons are
    /// refreshed regardless, because &amp;&amp; binds tighter than || in Update's test.
    /// </summary>
    public bool shouldShowBossHealthBar = true; //只在TowerBoss时为false

    // -1表示没有技能可转
    private int CanRotaionSkillIndex = -1;

    /// <summary>
    /// Runs after Awake. It restores auto-fight and speed, hooks the skill buttons and resets the
    /// bars, then InitUIMountain loads DungeonsInfo, which Update reads from its first frame.
    /// </summary>
    void Start()
    {
        // Stored as 1 for on; any other stored value leaves auto-fight off.
        m_autoUseSkill = ObscuredPrefs.GetInt(ClientDataManager.CurrNewPlayerData.m_serverID.ToString() + m_autoSkillKey + ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount) == 1;

        initSpeed();
        if (m_CurrentIntegral != null)
        {
            m_CurrentIntegral.text = Global.GetErrorString("28248");
        }

        //通过list添加button的监听，所以list里的button顺序必须和战场前景一致
        for (int i = 0; i < m_attriList.Count; ++i)
        {
            SimpleAttribute tempPlayerAttri = m_attriList[i];
            //点击回调
            UIEventListener.Get(tempPlayerAttri.skill.panel).onClick = UseActorSkill;

            //做一些初始化
            tempPlayerAttri.skill.CanChangeRotation = true;
            tempPlayerAttri.SkillReady.SetActive(false);
            tempPlayerAttri.SkillUse.SetActive(false);
            // Index i here equals the m_attriList index, which RefreshUI, CanRotaionSkill and
            // TryToRoteSkillButton rely on when they index m_attriTweenRotation.
            m_attriTweenRotation.Add(tempPlayerAttri.skill.panel.GetComponents<TweenRotation>());
        }

        if (m_Speed != null)
        {
           UIEventListener.Get(m_Speed).onClick = SpeedGame;
        }
        Button.SetActive(false);

		// Both boss bars start full, so the first BossBloodAnimation pass compares against 1.
		m_BossfillAmountCurrent = 1f;
		foregroundProgressBar0.value = 1f;
		foregroundProgressBar1.value = 1f;
        if (UIRootResult)
        {
            UIRootResult.SetActive(false);
        }

        // The pause button gets its handler only after two seconds; SetPauseButtonClick hooks it
        // at once.
        StartCoroutine(WaitLoadScene());
        InitUIMountain();
        // Tutorial scenes hide the clock by deactivating the minute label's parent.
        if (BattleScene.Active is BattleSceneTutorial)
        {
			FenBossFightCDTime.transform.parent.gameObject.SetActive(false);
        }

        if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.None)
        {
            if (PauseButton != null)
            {
                PauseButton.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Reads the saved speed into the static field and labels the speed button; Time.timeScale is
    /// left alone here. A stored 0 counts as no saved value: speed becomes 1 and is written back.
    /// An m_GMLevel of 1 or more forces 10 before that check, so 10 is not saved here.
    /// </summary>
    private void initSpeed()
    {
        if (m_Speed != null)
        {
            m_GameSpeed = ObscuredPrefs.GetFloat(ClientDataManager.CurrNewPlayerData.m_serverID.ToString() + m_GameSpeedKey + ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount);
            if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GMLevel >= 1)
            {
                m_GameSpeed = 10f;
            }
            if (m_GameSpeed == 0)
            {
                m_GameSpeed = 1;
                ObscuredPrefs.SetFloat(ClientDataManager.CurrNewPlayerData.m_serverID.ToString() + m_GameSpeedKey + ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount, m_GameSpeed);
            }

            // One text for speed 1 and the other for any other speed, matching the labels
            // SpeedGame sets.
            UILabel label = m_Speed.GetComponentInChildren<UILabel>();
            if (m_GameSpeed == 1)
            {
                label.text = Global.GetErrorString("28587");
            }
            else
            {
                label.text = Global.GetErrorString("28586");
            }
        }
    }

    private System.Collections.IEnumerator WaitLoadScene()
    {
        yield return new WaitForSeconds(2.0f);
        UIEventListener.Get(PauseButton).onClick = PauseClick;
    }

    public void SetPauseButtonClick()
    {
        UIEventListener.Get(PauseButton).onClick = PauseClick;
    }

    /// <summary>
    /// Picks DungeonsInfo: a fixed dungeon in WarComing scenes, otherwise the scene's DungeonID. It
    /// keeps mainPlotData only if it belongs to the same dungeon, then chooses the top panel. Mine
    /// and Arena show the wave counter, Tutorial hides it, and otherwise m_BattleType decides.
    /// Battle types not listed leave the panels as set in the scene.
    /// </summary>
    public void InitUIMountain()
    {
        if (BattleScene.Active is BattleSceneWarComing)
        {
            DungeonsInfo = DataTables.GetDungeonsData(50001);
        }
        else
        {
            DungeonsInfo = DataTables.GetDungeonsData(BattleScene.Active.DungeonID);
        }
        // Plot data comes from InstanceID. It is nulled when its dungeon differs, so RefreshHuiHe
        // skips the dungeon icon and, for trial and delegate fights, returns early.
        mainPlotData = DataTables.GetMainPlotData(ClientDataManager.CurrNewPlayerData.InstanceID);
        if (mainPlotData.m_DungeonID != BattleScene.Active.DungeonID)
        {
            mainPlotData = null;
        }
		// In debug mode with no matching plot data, the boss layout is applied first; the branches
		// below can still change it.
		if (BattleScene.Active.m_isDebugModel && mainPlotData == null)
		{
			RefreshBossFight();
		}
        if (BattleScene.Active is BattleSceneMine || BattleScene.Active is BattleSceneArena)
        {
            HuiHe.SetActive(true);

            if (m_FightObj)
                m_FightObj.SetActive(true);

            BossBloodCurrent.SetActive(false);
            m_ProtectObj.SetActive(false);
        }
        else if (BattleScene.Active is BattleSceneTutorial)
        {
            HuiHe.SetActive(false);
            if (m_FightObj)
                m_FightObj.SetActive(false);
            BossBloodCurrent.SetActive(false);
            m_ProtectObj.SetActive(false);
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Normal)
        {
            // Only the first enemy group decides here. An m_BossPos of 0 or more means the boss
            // layout; a negative value means the wave counter.
            EnemyGroupData enemyGupInfo = DataTables.GetEnemyGroupData((int)DungeonsInfo.m_EnemyGroupList[0]);
            if (enemyGupInfo.m_BossPos >= 0)
            {
                RefreshBossFight();
            }
            else
            {
                HuiHe.SetActive(true);

                if (m_FightObj)
                    m_FightObj.SetActive(true);

                BossBloodCurrent.SetActive(false);
                m_ProtectObj.SetActive(false);
            }
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.PVE ||
                 DungeonsInfo.m_BattleType == ClientDefine.BattleType.Boss ||
                 DungeonsInfo.m_BattleType == ClientDefine.BattleType.WorldBoss)
        {
            RefreshBossFight();
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Assist)
        {
            RefreshProtectActor();
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Tower)
        {
            RefreshDefenceActor();
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.GoldPoint)
        {
            BattleSceneGoblin scene = (BattleScene.Active as BattleSceneGoblin);
            // Example: m_ValueList [x, 40, 70, 100] lights stars at 40, 70 and 100 gold points;
            // index 0 is not read.
            GoldPointStar1 = DungeonsInfo.m_ValueList[1];
            GoldPointStar2 = DungeonsInfo.m_ValueList[2];
            GoldPointStar3 = DungeonsInfo.m_ValueList[3];
            RefreshGoblinInfo();
            SetGoblinInfo();
        }
    }

    //防守点的actor
    private void DefenceActor()
    {
        // Fills the shared escort/defence panel with m_baseActor's name, level and portrait.
        // RefreshDefenceActor calls this only after checking that m_baseActor is set.
        m_ProtectObj.SetActive(true);
        var role = this.m_baseActor.m_roleData;
        this.NameLabel.text = Global.GetString(role.m_data.m_Name);
        this.LevelLabel.text = role.m_level.ToString();
		ABLoader.setPortrait(this.ProtectIcon, role.m_data.m_HeadIcon);
    }

    //护送角色
    private void ProtectActor()
    {
        // Same as DefenceActor for m_protectActor. RefreshProtectActor calls it only when
        // m_protectActor is set.
        m_ProtectObj.SetActive(true);
        var role = this.m_protectActor.m_roleData;
        this.NameLabel.text = Global.GetString(role.m_data.m_Name);
        this.LevelLabel.text = role.m_level.ToString();
        ABLoader.setPortrait(this.ProtectIcon, role.m_data.m_HeadIcon);
    }


    /// <summary>
    /// Registers Active and the back and auto-fight handlers, then draws the party slots once.
    /// RefreshUI returns at once when no BattleScene is active.
    /// </summary>
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }

        if (this.BackButton != null)
        {
            UIEventListener.Get(this.BackButton).onClick = this.Back;
        }

        if (this.m_AutoFight != null)
        {
            UIEventListener.Get(this.m_AutoFight.gameObject).onClick = ClickAutoFight;
        }

        RefreshUI();
    }

    /// <summary>
    /// Sends only in scenes whose name contains "Discovery"; elsewhere the back click does nothing
    /// in this handler. Any result other than Win, including one not yet decided, is sent as 1.
    /// </summary>
    private void Back(GameObject clickObj)
    {
        if (Application.loadedLevelName.Contains("Discovery"))
        {
            CXDiscoveryFight req = new CXDiscoveryFight();
            if (BattleScene.Active.m_result == BattleScene.Result.Win)
            {
                req.m_Win = 0;//胜利
            }
            else
            {
                req.m_Win = 1;//失败
            }
            req.m_ID = ClientDataManager.CurrNewPlayerData.m_currDiscoveryID;
            req.m_Pos = ClientDataManager.CurrNewPlayerData.m_currFightPos;
            req.SetHeaderData();
            ClientDataManager.SendGamePacket(req);
        }
    }

    /// <summary>
    /// Call order matters. CloseAnimation and AutoUseManualSkill run before RefreshUI, which
    /// re-arms slots whose cooldown ended. The clock and wave label follow, then the battle-type
    /// panel. The result branch comes last and copies TimeTotal into m_leftTime just before any
    /// sender counts stars.
    /// </summary>
    void Update()
    {
        CloseAnimation();

        AutoUseManualSkill();

        RefreshUI();

        RefreshTime();

        RefreshHuiHe();

        TryToRoteSkillButton();

        // Mine and Arena scenes refresh no battle-type panel per frame. The next test groups as
        // Boss || (PVE && shouldShowBossHealthBar) || WorldBoss.
        if (BattleScene.Active is BattleSceneMine || BattleScene.Active is BattleSceneArena)
        {
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Boss || DungeonsInfo.m_BattleType == ClientDefine.BattleType.PVE && shouldShowBossHealthBar || DungeonsInfo.m_BattleType == ClientDefine.BattleType.WorldBoss)
        {
            RefreshBossFight();
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Normal)
        {
            EnemyGroupData enemyGupInfo = DataTables.GetEnemyGroupData((int)DungeonsInfo.m_EnemyGroupList[0]);
            if (enemyGupInfo != null && enemyGupInfo.m_BossPos >= 0)
            {
                RefreshBossFight();
            }

        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Assist)
        {
            RefreshProtectActor();
        }
        else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Tower)
        {
            RefreshDefenceActor();
        }


        // SetWinAndLost is polled every frame. The flag makes the send happen once, and
        // debug-model battles send nothing.
        if (BattleScene.Active.SetWinAndLost() && SendInstanceData && !BattleScene.Active.m_isDebugModel)
        {
            m_leftTime = (int)TimeTotal;
            // The trial and challenge flags take priority over m_FightType. Any fight type not
            // matched below goes to SendChangeInstanceData, which branches again on the scene
            // type.
            if (ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle || ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle)
            {
                SendChangeTrialData();
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarExpedition)
            {
                SendWarExpedition();
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarComeing)
            {
                SendWarComeing();
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Mine)
            {
                SendMineFight();
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarExpedition)
            {
                SendWarExpedition();
            }
            else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.GuildWar)
            {
                SendGuildWarEnd();
            }
            else if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.CrossCompet)
            {
                SendCrossFightEnd();
            }
            else
            {
                SendChangeInstanceData();
            }
            SendInstanceData = false;
        }
    }

    // 处理技能动画关闭
    private void CloseAnimation()
    {
        // For each used skill (IsCanClickSkill false) whose SkillUse effect is visible, counts
        // CanCloseSkillAnimationTime down by scaled deltaTime and hides the effect at zero.
        // CanRotaionSkill sets the timer to 2, so at double speed the effect lasts about one real
        // second.
        for (int i = 0; i < m_attriList.Count; ++i)
        {
            SimpleAttribute tempPlayerAttri = m_attriList[i];

            if (tempPlayerAttri.skill.IsCanClickSkill == false && tempPlayerAttri.SkillUse.activeSelf == true)
            {
                tempPlayerAttri.skill.CanCloseSkillAnimationTime -= Time.deltaTime;
                if (tempPlayerAttri.skill.CanCloseSkillAnimationTime <= 0f)
                {
                    tempPlayerAttri.SkillUse.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Last wave index drawn. The value -1 makes the first call draw; later calls return until
    /// m_nowBattleIndex changes.
    /// </summary>
    private int huihe_currentWaveIndex = -1;
    /// <summary>
    /// Draws the wave label and the fight-type text. Single-fight modes (Mine, Arena, trial,
    /// delegate, boss-fight formation) start from "1/1" and a mode text; trial and delegate fights
    /// then overwrite the label with the wave count. Other fights show "current/total", e.g. "3/5"
    /// on the third of five enemy groups, with the dungeon name.
    /// </summary>
    private void RefreshHuiHe()
    {
        if (huihe_currentWaveIndex == BattleScene.Active.m_nowBattleIndex)
        {
            return;
        }
        if (BattleScene.Active is BattleSceneMine || BattleScene.Active is BattleSceneArena || ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle || ClientDataManager.CurrNewPlayerData.m_fromSocialDelegateToBattle || ClientDataManager.CurrNewPlayerData.m_fromToFormation == ClientDefine.FromToFormation.BossFight)
        {
            HuiHeNumLabel.text = "1/1";
            if (BattleScene.Active is BattleSceneMine && ClientDataManager.CurrNewPlayerData.m_fromToFormation != ClientDefine.FromToFormation.BossFight)
            {
                if (m_FightType != null)
                    m_FightType.text = string.Format(Global.GetErrorString("3000105"), ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum.ToString());

            }
            else if (BattleScene.Active is BattleSceneArena)
            {
                if (m_FightType != null)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.SocialMember)
                    {
                        m_FightType.text = Global.GetErrorString("3000106");

                    }
                    else if (ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage)
                    {
                        m_FightType.text = Global.GetErrorString("3000107");
                    }
                    else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarExpedition)
                    {
                        m_FightType.text = Global.GetErrorString("28488");
                    }
                    else if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.GuildWar)
                    {
                        m_FightType.text = Global.GetErrorString("28728");
                    }
                    else if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.CrossCompet)
                    {
                        m_FightType.text = Global.GetErrorString("28729");
                    }
                    else
                    {
                        m_FightType.text = Global.GetErrorString("3000108");
                    }
                       
                }
            }
            else if (ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle)
            {
                if (m_FightType != null)
                {
                    m_FightType.text = Global.GetErrorString("3000109");
                }

                // Returning here skips storing huihe_currentWaveIndex, so with no plot data this
                // branch runs again every frame.
                if (mainPlotData == null)
                {
                    return;
                }
                // The sprite name ends with the plot's battle type number, e.g. type 2 gives
                // "Guanka_icon_2".
                DungeonIconSprite.spriteName = string.Format("Guanka_icon_{0}", ((int)mainPlotData.m_BattleType).ToString());
                HuiHeNumLabel.text = string.Format("{0}/{1}", BattleScene.Active.m_nowBattleIndex.ToString(), DungeonsInfo.m_EnemyGroupList.Count.ToString());
            }
            else if (ClientDataManager.CurrNewPlayerData.m_fromSocialDelegateToBattle)
            {
                if (m_FightType != null)
                {
                    m_FightType.text = Global.GetErrorString("3000110");
                }
                if (mainPlotData == null)
                {
                    return;
                }
                DungeonIconSprite.spriteName = string.Format("Guanka_icon_{0}", ((int)mainPlotData.m_BattleType).ToString());
                HuiHeNumLabel.text = string.Format("{0}/{1}", BattleScene.Active.m_nowBattleIndex.ToString(), DungeonsInfo.m_EnemyGroupList.Count.ToString());
            }

            //难度boss
            if (ClientDataManager.CurrNewPlayerData.m_fromToFormation == ClientDefine.FromToFormation.BossFight)
            {

                // Boss-fight formations replace the mode text set above with the name of the
                // dungeon that m_ServerBossData's index points to. A missing entry returns without
                // caching the wave index.
                int m_nDungeonIndex = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex;
                BossFight tempBossFightData = DataTables.GetBossFightData(m_nDungeonIndex);
                if (tempBossFightData == null)
                {
                    return;
                }
                DungeonsData tempDungeonsData = DataTables.GetDungeonsData(tempBossFightData.m_DungeonID);

                if (m_FightType != null)
                {
                    m_FightType.text = Global.GetString(tempDungeonsData.m_Name);
                }
            }

        }
        else
        {
            // Plain dungeons: the icon is set only when plot data matched, and the dungeon's own
            // name is the fight type.
            if (mainPlotData != null)
            {
                DungeonIconSprite.spriteName = string.Format("Guanka_icon_{0}", ((int)mainPlotData.m_BattleType).ToString());
            }
            HuiHeNumLabel.text = string.Format("{0}/{1}", BattleScene.Active.m_nowBattleIndex.ToString(), DungeonsInfo.m_EnemyGroupList.Count.ToString());
            if (m_FightType != null)
            {
                m_FightType.text = Global.GetString(DungeonsInfo.m_Name);
            }
        }

        huihe_currentWaveIndex = BattleScene.Active.m_nowBattleIndex;
    }

    /// <summary>
    /// Chooses between a hidden top bar, the wave counter and the boss bar, using the enemy group
    /// of the current wave. m_nowBattleIndex is 1-based, so wave 1 reads list entry 0. For a boss
    /// it fills the name, level and portrait from actorEnemy.
    /// </summary>
    private void RefreshBossFight()
    {
        EnemyGoupInfo = DataTables.GetEnemyGroupData((int)DungeonsInfo.m_EnemyGroupList[BattleScene.Active.m_nowBattleIndex - 1]);

        //是否显示boss的血条 TowerBoss之后  false
        if (!shouldShowBossHealthBar)
        {
            HuiHe.SetActive(false);
            if (m_FightObj != null)
                m_FightObj.SetActive(false);

            BossBloodCurrent.SetActive(false);
            m_ProtectObj.SetActive(false);
        }
        else if (EnemyGoupInfo.m_BossPos < 0)
        {
            HuiHe.SetActive(true);
            if (m_FightObj != null)
                m_FightObj.SetActive(true);

            BossBloodCurrent.SetActive(false);
            m_ProtectObj.SetActive(false);
        }
        else
        {
            HuiHe.SetActive(false);
            if (m_FightObj != null)
                m_FightObj.SetActive(false);

            BossBloodCurrent.SetActive(true);
            // Boss-only widgets in m_BossList are turned on here; the escort and defence layouts
            // turn them off.
            for (int i = 0; i < m_BossList.Count; i++)
            {
                m_BossList[i].SetActive(true);
            }
            m_ProtectObj.SetActive(false);

            // Scans every group of the dungeon and uses the first one whose list position equals
            // its own m_BossPos. EnemyGoupInfo is reassigned on each step, so afterwards it holds
            // the last group scanned, not the current wave's.
            for (int i = 0; i < DungeonsInfo.m_EnemyGroupList.Count; i++)
            {
                EnemyGoupInfo = DataTables.GetEnemyGroupData((int)DungeonsInfo.m_EnemyGroupList[i]);
                if (i == EnemyGoupInfo.m_BossPos)
                {
                    if (BattleScene.Active.m_enemyActorList.Count <= 0)
                        continue;
                    // Ends up true only when every enemy in the list is in DIE state; a single
                    // live enemy keeps the boss info updating.
                    bool isbossDead = true;
                    for (int j = 0; j < BattleScene.Active.m_enemyActorList.Count; j++)
                    {
                        Actor enemy = BattleScene.Active.m_enemyActorList[j];
                        if (enemy.ActorState != Actor.Actor_State.DIE)
                        {
                            isbossDead = false;
                        }
                    }
                    if (isbossDead)
                    {
                        return;
                    }

                    // Reads the segment count back from the label BossBloodAnimation writes, e.g.
                    // "x3" gives 3; at "x0" nothing is redrawn. The label must hold "x" followed
                    // by an integer, or int.Parse throws.
                    int BossHpCout = int.Parse(BossBloodNum.text.Replace("x", string.Empty));
                    if (BossHpCout == 0)
                    {
                        return;
                    }

                    if (actorEnemy == null)
                    {
                        // This takes the enemy whose formation position matches the group's boss
                        // position. It is only set the first time, while actorEnemy is null.
                        for (int k = 0; k < BattleScene.Active.m_enemyActorList.Count; k++)
                        {
                            Actor candidate = BattleScene.Active.m_enemyActorList[k];
                            if (candidate.m_indexInFormation == EnemyGoupInfo.m_BossPos)
                            {
                                actorEnemy = candidate;
                                break;
                            }
                        }
                        // No enemy stands at the boss position yet, so the panel stays as it is
                        // and the lookup is retried on the next call.
                        if (actorEnemy == null)
                        {
                            return;
                        }
                    }

                    ABLoader.setPortrait(BossHeadIcon, actorEnemy.m_roleData.m_data.m_HeadIcon);
                    BossName.text = Global.GetString(actorEnemy.m_roleData.m_data.m_Name);
                    BossLevel.text = actorEnemy.m_roleData.m_level.ToString();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Until m_baseActor is set, the wave counter shows. After that, the boss bar frame shows with
    /// the boss-only widgets hidden and the defended actor's portrait, and RefreshUI drives its HP
    /// through ActorAnimation.
    /// </summary>
    private void RefreshDefenceActor()
    {
        if (m_baseActor == null)
        {
            HuiHe.SetActive(true);
            m_FightObj.SetActive(true);

            BossBloodCurrent.SetActive(false);
            m_ProtectObj.SetActive(false);
        }
        else
        {
            HuiHe.SetActive(false);
            m_FightObj.SetActive(false);

            BossBloodCurrent.SetActive(true);
            for (int i = 0; i < m_BossList.Count; i++)
            {
                m_BossList[i].SetActive(false);
            }
            this.DefenceActor();
        }
    }

    /// <summary>
    /// Gold-point layout: wave counter, boss bar and escort panel hidden; fight label and gold
    /// panel shown.
    /// </summary>
    private void RefreshGoblinInfo()
    {
        HuiHe.SetActive(false);
        BossBloodCurrent.SetActive(false);
        m_ProtectObj.SetActive(false);
        m_FightObj.SetActive(true);
        GoblinPointInfo.SetActive(true);
    }

    /// <summary>
    /// Lights a star when the points cross a threshold, using the bar value from the previous call
    /// as "before" and GoldPointNow as "after", then moves the bar. With thresholds 40/70/100: a
    /// bar at 0.35 and 42 points gives 0.35 &lt; 0.4 and 42 &gt;= 40, so StarIcon1 turns gold. The
    /// bar then becomes 0.42 and the test fails on later calls. At most one star is checked per
    /// call, in order 1, 2, 3.
    /// </summary>
    private void SetGoblinInfo()
    {
        BattleSceneGoblin scene = BattleScene.Active as BattleSceneGoblin;
        GameObject star = null;
        if (GoblinGoldProgressBar.value < ((float)GoldPointStar1 / (float)GoldPointStar3) && GoldPointNow >= GoldPointStar1)
        {
            star = StarIcon1;
        }
        else if (GoblinGoldProgressBar.value < ((float)GoldPointStar2 / (float)GoldPointStar3) && GoldPointNow >= GoldPointStar2)
        {
            star = StarIcon2;
        }
        else if (GoblinGoldProgressBar.value < 1 && GoldPointNow >= GoldPointStar3)
        {
            star = StarIcon3;
        }
        if (star != null)
        {
            // The effect is picked from the current points alone, testing the highest threshold
            // first.
            GameObject starEffect = StarEffect1;
            if (GoldPointNow >= GoldPointStar3)
            {
                starEffect = StarEffect3;
            }
            else if (GoldPointNow >= GoldPointStar2)
            {
                starEffect = StarEffect2;
            }
            starEffect.SetActive(true);

            star.GetComponent<UISprite>().spriteName = "star_gold";
        }

        // Example: 55 points of 100 give 0.55. 130 points give 1.3, clamped to 1, while the label
        // still reads "130/100".
        GoblinGoldProgressBar.value = (float)(GoldPointNow ) / (float)(GoldPointStar3);
        if (GoblinGoldProgressBar.value > 1 )
        {
            GoblinGoldProgressBar.value = 1;
        }
		GoblinGoldPoint.text = string.Format("{0}/{1}", GoldPointNow.ToString(), GoldPointStar3.ToString());
	}

	
    /// <summary>
    /// Escort version of RefreshDefenceActor: the wave counter shows until m_protectActor exists,
    /// then the boss frame with the escorted actor's portrait.
    /// </summary>
    private void RefreshProtectActor()
    {
        //护送NPC未出现
        if (m_protectActor == null)
        {
            HuiHe.SetActive(true);
            m_FightObj.SetActive(true);

            BossBloodCurrent.SetActive(false);
            m_ProtectObj.SetActive(false);
        }
        else
        {
            HuiHe.SetActive(false);
            m_FightObj.SetActive(false);

            BossBloodCurrent.SetActive(true);
            for (int i = 0; i < m_BossList.Count; i++)
			{
				m_BossList[i].SetActive(false);
			}
            this.ProtectActor();
		}
    }
    /// <summary>
    /// Example: m_maxTime 90 and m_leftTime 20 give 0.22, so one star goes; with a fallen ally as
    /// well, the result is 1. Unlike CountStars, it ignores the result, the avoid list and the
    /// battle type.
    /// </summary>
    public short starCount
    {
        get
        {
            short star = 3;
            if (!BattleScene.Active.AllMyselfActorAlive())
                star--;

            if (m_leftTime / m_maxTime < 0.33f)
                star--;

            return star;
        }
    }

    /// <summary>
    /// Sends the trial result with CountStars. Each numeric field passes through Global.XorInt32
    /// before it goes into the request, as the other senders do with their result fields.
    /// </summary>
    public void SendChangeTrialData()
    {
        CXTrialFightResult req = new CXTrialFightResult();
        req.m_TrialID = Global.XorInt32(ClientDataManager.CurrNewPlayerData.m_markTrialID);//试炼随机ID
        req.m_TypeID = Global.XorInt32(ClientDataManager.CurrNewPlayerData.m_markTrialTypeID);//试炼编号
        req.m_Star = Global.XorInt32(CountStars());//通关星级
        req.FillRoleObjID();
        req.SetHeaderData();
        ClientDataManager.SendGamePacket(req);
    }
    /// <summary>
    /// Reports damage per enemy formation slot, looping over the length of m_nMonConsumedHP in the
    /// cached boss fight info. Slot i is matched to Book_Mine.mineEnemies[i] and to the enemy whose
    /// formation index is i. Any result except Lost is sent as 1.
    /// </summary>
    public void SendWarComeing()
    {
        CXMjlmEndServerBoss req = new CXMjlmEndServerBoss();
        short star = 1;
        if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            star = 0;
        }
        req.FightResult = Global.XorInt16(star);//战斗结果 0：失败 1：胜利
        req.DungeonIndex = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex;//副本序号 在客户端缓存


        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmBossFightInfo.m_nMonConsumedHP.Count; i++)
        {
            // Empty slots report 0 damage.
            if (Book_Mine.mineEnemies[i] == null)
            {
                req.m_nMonConsumedHP[i] = Global.XorInt32(0);
            }
            else
            {
                // A dead or missing enemy reports its whole max HP, read from attribute 0 of the
                // cached role data.
                Actor enemyBattleActor = BattleScene.Active.getEnemyActorByIndexInFormation(i);
                if (enemyBattleActor == null || enemyBattleActor.IsDead())
                {
                    ClientDefine.S_Role data = Book_Mine.mineEnemies[i];
                    int maxHp = (int)data.m_attrList[0];
                    req.m_nMonConsumedHP[i] = Global.XorInt32(maxHp);
                }
                else
                {
                    // E.g. max 1000 and current 640 report 360.
                    int consumedHp = (int)(enemyBattleActor.m_roleData.m_rData.m_maxHp - enemyBattleActor.m_roleData.m_rData.m_currHp);
                    req.m_nMonConsumedHP[i] = Global.XorInt32(consumedHp);
                }
            }
        }
        req.SetHeaderData();
        ClientDataManager.SendGamePacket(req);
    }
    /// <summary>
    /// Like SendWarComeing, but it also sends each monster ID in slot order, and a dead or missing
    /// enemy is reported as -1 instead of its max HP.
    /// </summary>
    public void SendMineFight()
    {
        CXMjlmClimbTowerFightResult request = new CXMjlmClimbTowerFightResult();
        short star = 1;
        if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            star = 0;
        }
        request.IsWin = Global.XorInt16(star); // 是否胜利 1--成功，否则失败 

        request.FloorNum = Global.XorInt16((short)ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nFloorNum); //本次挑战的层数 次层 
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterTID.Count; ++i)
        {
            request.m_nMonsterTID[i] = Global.XorInt32(ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonsterTID[i]); //怪物ID 序号一一对应 已挑战累积出手次数 
            if (Book_Mine.mineEnemies[i] == null)
            {
                request.m_nMonConsumedHP[i] = Global.XorInt32(0);
            }
            else
            {
                Actor enemyBattleActor = BattleScene.Active.getEnemyActorByIndexInFormation(i);
                if (enemyBattleActor == null || enemyBattleActor.IsDead())
                {
                    request.m_nMonConsumedHP[i] = Global.XorInt32(-1);
                }
                else
                {
                    request.m_nMonConsumedHP[i] = Global.XorInt32((int)(enemyBattleActor.m_roleData.m_rData.m_maxHp - enemyBattleActor.m_roleData.m_rData.m_currHp));//怪物减少的血量 序号一一对应 
                }
            }
        }
        request.m_IsClear = 0;//1表示扫荡
        request.SetHeaderData();
        ClientDataManager.SendGamePacket(request);
    }
    /// <summary>
    /// Sends the win flag with the occupied point and the opposing player cached in player data
    /// before the fight.
    /// </summary>
    public void SendWarExpedition()
    {
        CXMjlmExpeditionEnd request = new CXMjlmExpeditionEnd();
        short star = 1;
        if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            star = 0;
        }
        request.FightResult = Global.XorInt16(star);//战斗结果 0：失败 1：胜利
        request.PointID = ClientDataManager.CurrNewPlayerData.m_WarExpeditionPointId;//占领点编号
        request.PlayerID = ClientDataManager.CurrNewPlayerData.m_WarExpeditionPlayerId;//攻守方玩家
        request.SetHeaderData();
        ClientDataManager.SendGamePacket(request);
    }
    /// <summary>
    /// Sends the win flag with the guild fight type, index and ID cached in player data.
    /// </summary>
    public void SendGuildWarEnd()
    {
        CXMJLMCOMPETFIGHTEND request = new CXMJLMCOMPETFIGHTEND();
        short star = 1;
        if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            star = 0;
        }
        request.m_FightRes = Global.XorInt16(star);
        request.m_FightType = ClientDataManager.CurrNewPlayerData.m_GuildFightType;
        request.m_FightIndex = ClientDataManager.CurrNewPlayerData.m_GuildFightIndex;
        request.m_FightGuid = ClientDataManager.CurrNewPlayerData.m_GuildFightId;
        request.SetHeaderData();
        ClientDataManager.SendGamePacket(request);
    }

    public void SendCrossFightEnd()
    {
        CXMjlmCrossFightEnd req = new CXMjlmCrossFightEnd();
        short star = 1;
        if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            star = 0;
        }
        req.m_FightIndex = ClientDataManager.CurrNewPlayerData.m_CrossFightIndex;
        req.m_PlayerId = ClientDataManager.CurrNewPlayerData.m_CrossFightPlayerId;
        // Unlike the other senders, the result is stored as a plain short.
        req.m_FightResult = star;
        req.SetHeaderData();
        ClientDataManager.SendGamePacket(req);
    }


    /// <summary>
    /// Fallback sender. Arena fights report through ArenaInfo as a guild, professional or ordinary
    /// opponent fight, and mine fights through Book_Mine. Discovery scenes reached from the
    /// Discovery map send the same packet as Back. Everything else reports the instance ID with
    /// CountStars.
    /// </summary>
    public void SendChangeInstanceData()
    {
        if (BattleScene.Active is BattleSceneArena)
        {
            if (ClientDataManager.CurrNewPlayerData.m_guildMemberChallage)
            {
                ArenaInfo.GuildFightResult(BattleScene.Active.m_result == BattleScene.Result.Win);
                return;
            }
            else if (ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage)
            {
                ArenaInfo.FightResult(BattleScene.Active.m_result == BattleScene.Result.Win);
                return;
            }
        }
        // Any arena fight not caught above is an ordinary opponent fight, identified by
        // ArenaOpponents.currentOpponentIndex.
        if (BattleScene.Active is BattleSceneArena)
        {
            ArenaInfo.fightResult(ArenaOpponents.currentOpponentIndex, BattleScene.Active.m_result == BattleScene.Result.Win);
            return;
        }
        if (BattleScene.Active is BattleSceneMine)
        {
            Book_Mine.PvEFightResultRequest(BattleScene.Active.m_result == BattleScene.Result.Win);
            return;
        }
        if (Application.loadedLevelName.Contains("Discovery") && ClientDataManager.CurrNewPlayerData.m_isFromDiscoveryScene)
        {
            CXDiscoveryFight req = new CXDiscoveryFight();
            if (BattleScene.Active.m_result == BattleScene.Result.Win)
            {
                req.m_Win = 0;//胜利
            }
            else
            {
                req.m_Win = 1;//失败
            }
            req.m_ID = ClientDataManager.CurrNewPlayerData.m_currDiscoveryID;
            req.m_Pos = ClientDataManager.CurrNewPlayerData.m_currFightPos;
            req.SetHeaderData();
            ClientDataManager.SendGamePacket(req);
        }
        else
        {
            CXChangeInstanceData req = new CXChangeInstanceData();
            req.m_InstanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
            req.m_Star = Global.XorInt16(CountStars()); // 成绩	
            req.FillRoleObjID();
            req.SetHeaderData();
            ClientDataManager.SendGamePacket(req);
        }
    }
    /// <summary>
    /// A win starts at 3, a loss gives 0, and any other result returns 3 unchanged. On a win,
    /// instances in m_AvoidInstanceIDList and dungeons with m_Type 4 skip the two deductions.
    /// GoldPoint dungeons then replace the count with 1, 2 or 3 by comparing scene.GoldPoint with
    /// m_ValueList[2] and [3]. A DungeonID below 200 or an m_GMLevel of 1 or more forces 3 last.
    /// </summary>
    public short CountStars()
    {
        short star = 3;
        if (BattleScene.Active.m_result == BattleScene.Result.Win)
        {
            //判断是否要检查3星评价
            bool IsAvoidMelee = false;          //是否因为题目要求免除3星判定
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AvoidInstanceIDList.Count; i++)
            {
                int tempInstance = ClientDataManager.CurrNewPlayerData.m_AvoidInstanceIDList[i];
                if (tempInstance == ClientDataManager.CurrNewPlayerData.InstanceID)
                {
                    IsAvoidMelee = true;
                    break;
                }
            }
            DungeonsData dData = DataTables.GetDungeonsData(BattleScene.Active.DungeonID);
            if (IsAvoidMelee == false && dData.m_Type != 4)
            {
                if (!BattleScene.Active.AllMyselfActorAlive())
                    star--;

                // Example: 20 of 90 seconds left is 0.22, so one star goes.
                if (m_leftTime / m_maxTime < 0.33f)
                    star--;
            }
            
            // Example with m_ValueList [x, 40, 70, 100]: 85 points reach 70 but not 100, giving 2;
            // 30 points still give 1.
            if (DataTables.GetDungeonsData(BattleScene.Active.DungeonID).m_BattleType == ClientDefine.BattleType.GoldPoint)
            {
                DungeonsData tempDungeons = DataTables.GetDungeonsData(BattleScene.Active.DungeonID);
                BattleSceneGoblin scene = BattleScene.Active as BattleSceneGoblin;
                star = 1;
                if (scene.GoldPoint >= tempDungeons.m_ValueList[3])
                {
                    star = 3;
                }
                else if (scene.GoldPoint >= tempDungeons.m_ValueList[2])
                {
                    star = 2;
                }
            }
            // This override runs last, so it beats both the deductions and the gold-point count.
            if (BattleScene.Active.DungeonID < 200 || ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GMLevel >= 1)
            {
                star = 3;
            }
        }
        else if (BattleScene.Active.m_result == BattleScene.Result.Lost)
        {
            star = 0;
        }
        return star;
    }




	//刷新UI界面
	private void RefreshUI()
	{
        //战场为空 return
		if (BattleScene.Active == null)
		{
			return;
		}
		// For each slot: hides slots past the party size or held by skill-spawned actors, tints
		// dead slots red, eases the HP bar and tints it by HP, and refreshes the battle-type
		// panel. It also runs the skill-button state, where CanChangeRotation false means cooling,
		// and the group 0 tween plus SkillReady mark the end of a cooldown.
		for (int i = 0; i < m_attriList.Count; ++i) 
		{
            SimpleAttribute tempPlayerAttri = m_attriList[i];
            // Equals i unless the same SimpleAttribute object is listed twice; then its first
            // position is used.
            int index = m_attriList.IndexOf(tempPlayerAttri);
            // 列孔大了，引起越界
            if (index >= BattleScene.Active.m_myselfActorList.Count)
            {
                // More slots than party members: the extra panels are hidden.
                tempPlayerAttri.panel.SetActive(false);
                continue;
            }
            // 排除子物体角色
            if (BattleScene.Active.m_myselfActorList[index].m_creatBySkill)
            {
                tempPlayerAttri.panel.SetActive(false);
                continue;
            }
            tempPlayerAttri.panel.SetActive(true);
				
            Actor myselfActor = BattleScene.Active.m_myselfActorList[index];
            tempPlayerAttri.skill.panel.SetActive(true);
			//赋值
			ClientDefine.S_Role role = myselfActor.m_roleData;
            //已死亡
			if (myselfActor == null || myselfActor.IsDead ()) 
			{
				// Dead slot: red head and skill icon, an empty HP bar and no ready marker. The
				// cooldown overlay texture is cleared, so it is reloaded if the slot is drawn
				// alive again.
				tempPlayerAttri.headIcon.color = Color.red;
                tempPlayerAttri.SkillReady.SetActive(false);
				if (tempPlayerAttri.HpIcon.fillAmount > 0)
				{
					tempPlayerAttri.HpIcon.fillAmount = 0f;
				}
                // The icon coroutine starts only when the shown texture's name differs from the
                // skill's icon name, so a loaded icon is not fetched again every frame.
                if (!(tempPlayerAttri.skill.SkillIcon.mainTexture != null && tempPlayerAttri.skill.SkillIcon.mainTexture.name == role.m_mainSkillData.m_data.m_IconName))
                {
                    ABLoader asyncLoader = new ABLoader();
                    StartCoroutine(asyncLoader.loadSkillIcon(role.m_mainSkillData.m_data.m_IconName, delegate(ABLoader asyncLoaderIn, UITexture tex)
                    {
                        tex.mainTexture = asyncLoaderIn.loadedTexture;
                    }, tempPlayerAttri.skill.SkillIcon));
                }
				tempPlayerAttri.skill.SkillIcon.color = Color.red;
				tempPlayerAttri.skill.frontCD.mainTexture = null;
				
			}
			else 
			{
				// E.g. 750 of 1000 HP gives 0.75.
				tempPlayerAttri.fillAmountCurrent = (float)(role.m_rData.m_currHp) / (float)(role.m_rData.m_maxHp);

                // At full HP the bar snaps to full and fades to green. Front is synced, so no
                // easing follows.
                if (tempPlayerAttri.fillAmountCurrent == 1f)
                {
                    tempPlayerAttri.fillAmountFront = tempPlayerAttri.fillAmountCurrent;
					tempPlayerAttri.HpIcon.fillAmount = (float)(role.m_rData.m_currHp) / (float)(role.m_rData.m_maxHp);
					TweenColor.Begin(tempPlayerAttri.Blood, 0.4f, new Color(0f, 1f, 0f, 0.8f));
                }
				else 
				{
                    // Each frame the bar moves one twentieth of the gap between Front (the last
                    // target) and Current. From 1.0 to 0.75 the step is 0.0125 down. Once the bar
                    // drops below 0.75, Front is set to 0.75 and the gap becomes 0, so the bar can
                    // settle up to one step past the target. A negative gap (healing) moves the
                    // bar up the same way.
                    fillAmount = tempPlayerAttri.fillAmountFront - tempPlayerAttri.fillAmountCurrent;
					
                    if (fillAmount > 0)
                    {
                        if (tempPlayerAttri.HpIcon.fillAmount >= tempPlayerAttri.fillAmountCurrent)
                        {
                            tempPlayerAttri.HpIcon.fillAmount -= fillAmount / 20f;
                        }
                        else
                        {
                            tempPlayerAttri.fillAmountFront = tempPlayerAttri.fillAmountCurrent;
                        }
                    }
                    else if (fillAmount < 0)
                    {
                        if (tempPlayerAttri.HpIcon.fillAmount < tempPlayerAttri.fillAmountCurrent)
                        {
                            tempPlayerAttri.HpIcon.fillAmount -= fillAmount / 20f;
                        }
                        else
                        {
                            tempPlayerAttri.fillAmountFront = tempPlayerAttri.fillAmountCurrent;
                        }
                    }

					// Tint by HP rate. At 50% or more, red rises from 0 at full HP to 1 at half.
					// Between 20% and 50%, red is 1 and green falls from 235/255 to 0. Below 20%
					// the bar is pure red. A rate of exactly 0.2 matches no branch and keeps the
					// last tint.
					float curHpRate = (float)(role.m_rData.m_currHp) / (float)(role.m_rData.m_maxHp);
					float thresholdHpRate50 = 0.5f;
					float thresholdHpRate20 = 0.2f;
					if (curHpRate >= thresholdHpRate50)
					{
						// E.g. 75% HP gives 0.5, so the color is about (0.5, 0.96, 0.008).
						float grayLerpSrcRate = (1-curHpRate) / (1-thresholdHpRate50);
						float g = 1.0f - grayLerpSrcRate * (20f / 255f);
						float b = (4f / 255f) * grayLerpSrcRate;
						TweenColor.Begin(tempPlayerAttri.Blood, 0.2f, new Color(grayLerpSrcRate, g, b, 0.8f));
					}
					else if (curHpRate > thresholdHpRate20 && curHpRate < thresholdHpRate50)
					{
						// E.g. 35% HP gives (0.35 - 0.2) / 0.3 = 0.5, so green is about 0.46.
						float grayLerpSrcRate = (235f / 255f) * (curHpRate-thresholdHpRate20)/(thresholdHpRate50 - thresholdHpRate20);
						float b = (4f / 255f) * (curHpRate-thresholdHpRate20)/(thresholdHpRate50 - thresholdHpRate20);
						TweenColor.Begin(tempPlayerAttri.Blood, 0.2f, new Color(1, grayLerpSrcRate, b, 0.8f));
					}
					else if (curHpRate < thresholdHpRate20)
					{
						TweenColor.Begin(tempPlayerAttri.Blood, 0.2f, new Color(1, 0, 0, 0.8f));
					}
				}

                //刷新Boss信息
                if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.PVE ||
                                                DungeonsInfo.m_BattleType == ClientDefine.BattleType.Boss ||
                                                DungeonsInfo.m_BattleType == ClientDefine.BattleType.WorldBoss ||
                                                BattleScene.Active is BattleSceneTutorial)
                {
                    // This sits inside the slot loop, so the boss or escort panel is refreshed
                    // once per living party slot each frame.
                    BossBloodAnimation();
                }
                else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Normal)
                {
                    // As in InitUIMountain, only the first enemy group decides whether a Normal
                    // dungeon shows the boss bar.
                    EnemyGroupData enemyGupInfo = DataTables.GetEnemyGroupData((int)DungeonsInfo.m_EnemyGroupList[0]);
                    if (enemyGupInfo.m_BossPos >= 0)
                    {
                        BossBloodAnimation();
                    }
                }
                else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Assist)
                {
                    ActorAnimation(m_protectActor);
                }
                else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.Tower)
                {
                    ActorAnimation(m_baseActor);
                }
                else if (DungeonsInfo.m_BattleType == ClientDefine.BattleType.GoldPoint)
                {
                    SetGoblinInfo();
                }

                // A missing m_skillManager counts as out of range.
                RangeEnough = myselfActor.m_skillManager != null && myselfActor.m_skillManager.GetManualSkillRangeEnough();

				if (myselfActor.m_skillManager != null)
				{
                    // SleepTime is rebuilt each frame from the cooldown rate minus this frame's
                    // deltaTime, so it reaches zero once the rate is no more than one frame's
                    // deltaTime. The ready flip plays only when both SleepTime and the rate are
                    // zero or less and the slot was marked cooling.
                    tempPlayerAttri.skill.SleepTime = myselfActor.m_skillManager.GetManualSkillCDTimeRate();
                    tempPlayerAttri.skill.SleepTime -= Time.deltaTime;
                    if (tempPlayerAttri.skill.SleepTime <= 0 && myselfActor.m_skillManager.GetManualSkillCDTimeRate() <= 0 && tempPlayerAttri.skill.CanChangeRotation == false)
					{
						// Group 0 tweens restart from their beginning. Setting IsCanClickSkill to
						// true lets CanRotaionSkill act on this slot again.
						foreach (TweenRotation tr in m_attriTweenRotation[i])
						{
							if (tr.tweenGroup == 0)
							{
                                tempPlayerAttri.skill.IsCanClickSkill = true;
                                tr.enabled = true;
								tr.ResetToBeginning();
								tr.PlayForward();
                                tempPlayerAttri.SkillReady.SetActive(true);
							}
						}	
                        tempPlayerAttri.skill.CanChangeRotation = true;
					}

                    // SkillReady shows only for a ready skill whose target is in range.
                    if (tempPlayerAttri.skill.CanChangeRotation)
                    {
                        if (RangeEnough)
                        {
                            tempPlayerAttri.SkillReady.SetActive(true);
                        }
                        else
                        {
                            tempPlayerAttri.SkillReady.SetActive(false);
                        }
                    }
                    else
                    {
                        tempPlayerAttri.SkillReady.SetActive(false);
                    }

					if (myselfActor.m_skillManager != null)
					{
						// The overlay shows the portrait in proportion to the cooldown done, e.g.
						// a rate of 0.3 fills 70%.
						tempPlayerAttri.skill.frontCD.fillAmount = 1f - myselfActor.m_skillManager.GetManualSkillCDTimeRate();

                        if (!(tempPlayerAttri.skill.SkillIcon.mainTexture != null && tempPlayerAttri.skill.SkillIcon.mainTexture.name == role.m_mainSkillData.m_data.m_IconName))
                        {
                            ABLoader asyncLoader = new ABLoader();
                            StartCoroutine(asyncLoader.loadSkillIcon(role.m_mainSkillData.m_data.m_IconName, delegate(ABLoader asyncLoaderIn, UITexture tex)
                            {
                                tex.mainTexture = asyncLoaderIn.loadedTexture;
                            }, tempPlayerAttri.skill.SkillIcon));
                        }
                        // Portraits reload only when the texture name differs, the same check as
                        // for the skill icon.
                        if (!(tempPlayerAttri.BackHeadIcon.mainTexture != null && tempPlayerAttri.BackHeadIcon.mainTexture.name == role.m_data.m_HeadIcon))
                        {
                            ABLoader.setPortrait(tempPlayerAttri.BackHeadIcon, role.m_data.m_HeadIcon);
                        }
                        
						
						if (tempPlayerAttri.skill.frontCD.mainTexture == null || tempPlayerAttri.skill.frontCD.mainTexture.name != role.m_data.m_HeadIcon)
						{
							ABLoader.setPortrait(tempPlayerAttri.skill.frontCD, role.m_data.m_HeadIcon);
						}

                        // Any cooldown left marks the slot as cooling, which arms the ready flip
                        // for when the cooldown reaches zero.
                        if (tempPlayerAttri.skill.frontCD.fillAmount < 1 || myselfActor.m_skillManager.GetManualSkillCDTimeRate() > 0)
						{

                            if (tempPlayerAttri.skill.CanChangeRotation)
							{
                                tempPlayerAttri.skill.CanChangeRotation = false;
							}

						}
                        // A negative rate after SleepTime has run out also marks the slot as
                        // cooling.
                        if (tempPlayerAttri.skill.CanChangeRotation && myselfActor.m_skillManager.GetManualSkillCDTimeRate() < 0 && tempPlayerAttri.skill.SleepTime <= 0)
						{
                            tempPlayerAttri.skill.CanChangeRotation = false;
						}
					}
				}
			}
		}
        
        // Pushes m_autoUseSkill back into the toggle on every call, so a toggle click rejected by
        // ClickAutoFight shows its old state again on the next refresh.
        if (this.m_AutoFight != null)
        {
            NGUITools.SetActive(this.m_AutoFight.gameObject, true);
            this.m_AutoFight.value = this.m_autoUseSkill;
            this.m_AutoFight.transform.GetComponentInChildren<UILabel>().text = Global.GetErrorString("AutoFight");
        }
	}
    //点击自动战斗按钮
    public void ClickAutoFight(GameObject clickObj)
    {
        // Needs the team level and VIP level given in game info; when they are not met, the
        // toggle's new value is not stored.
        if (!Global.LevelAndVip(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmFightAutoTeamLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmFightAutoVipLevel))
        {
            return;
        }

        // Stored as 1 or 0 under the per-server, per-account key that Start reads.
        this.m_autoUseSkill = this.m_AutoFight.value;
        ObscuredPrefs.SetInt(ClientDataManager.CurrNewPlayerData.m_serverID.ToString() + m_autoSkillKey + ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount, this.m_autoUseSkill ? 1 : 0);
    }
    //自动释放技能
    private bool m_autoUseSkill = false;
    /// <summary>
    /// Shared throttle for all three auto-cast passes: after any auto cast, no other auto cast
    /// starts for one scaled second.
    /// </summary>
    private float AutoUseFrameInterval = 0;
    //省一次获取的性能消耗
    private Actor refreshUI_actorB = null;
    /// <summary>
    /// The protect actor's name is read only when the actor changes. A name containing "TowerBase"
    /// is never auto-cast.
    /// </summary>
    private string refreshUI_actorB_name = string.Empty;
    /// <summary>
    /// At most one actor gets an auto cast per frame. The order is: a ready own actor when
    /// auto-fight is on, then an enemy whose data has m_AutoSkill 1, then the protected actor.
    /// Ready means a main-skill cooldown of at most 0.01 and GetManualSkillRangeEnough true. Actors
    /// with m_baseHeroID of 0 or more, or with a frozen mesh, are skipped.
    /// </summary>
    public void AutoUseManualSkill()
    {
        if (this.AutoUseFrameInterval > 0)
        {
            AutoUseFrameInterval -= Time.deltaTime;
        }

        //处理我方
        if (m_autoUseSkill && AutoUseFrameInterval <= 0)
        {
            for (int i = 0; i < BattleScene.Active.m_myselfActorList.Count; i++)
            {
                Actor actor = BattleScene.Active.m_myselfActorList[i];

                if (actor == null || actor.IsDead() || actor.m_roleData == null || actor.m_baseHeroID >= 0 || actor.m_meshRenderManager.IsFrezz())
                {
                    continue;
                }

                float cdTime = actor.m_skillManager.GetSkillCDTime((int)actor.m_roleData.m_mainSkillData.m_data.m_ID);
                if (cdTime <= 0.01f && actor.m_skillManager.GetManualSkillRangeEnough())
                {
                    AutoUseFrameInterval = 1f;
                    // An own actor whose list index has no HUD slot still starts the throttle and
                    // ends the loop, but is not cast.
                    int indexInMyServerActorList = BattleScene.Active.m_myselfActorList.IndexOf(actor);
                    if (indexInMyServerActorList < m_attriList.Count)
                    {
                        StartCoroutine(DelayUseManualSkill(actor, indexInMyServerActorList));
                    }
                    break;
                }
            }
        }

        //处理敌方
        if (AutoUseFrameInterval <= 0)
        {
            // Runs whether or not auto-fight is on, so enemies flagged for auto skills cast on
            // their own.
            for (int i = 0; i < BattleScene.Active.m_enemyActorList.Count; i++)
            {
                Actor enemyActor = BattleScene.Active.m_enemyActorList[i];
                if (enemyActor == null || enemyActor.m_roleData.m_mainSkillData == null
                    || enemyActor.m_skillManager == null || enemyActor.IsDead() 
                    || enemyActor.m_roleData == null || enemyActor.m_baseHeroID >= 0
                    || enemyActor.m_meshRenderManager.IsFrezz())
                {
                    continue;
                }

                float cdTime = enemyActor.m_skillManager.GetSkillCDTime((int)enemyActor.m_roleData.m_mainSkillData.m_data.m_ID);
                int autoSkill = enemyActor.m_roleData.m_data.m_AutoSkill;
                if (cdTime <= 0.01f && enemyActor.m_skillManager.GetManualSkillRangeEnough()
                    && autoSkill == 1)
                {
                    AutoUseFrameInterval = 1f;
                    StartCoroutine(DelayUseManualSkill(enemyActor, -1));
                    break;
                }
            }
        }

        if (refreshUI_actorB != BattleScene.Active.m_ProtectActor)
        {
            refreshUI_actorB = BattleScene.Active.m_ProtectActor;
            refreshUI_actorB_name = refreshUI_actorB.name;
        }

        //处理被保护武将
        Actor protectActor = BattleScene.Active.m_ProtectActor;
        if (protectActor == null || refreshUI_actorB_name.Contains("TowerBase")
            || protectActor.m_skillManager == null || protectActor.IsDead()
            || protectActor.m_roleData == null || protectActor.m_baseHeroID >= 0
            || protectActor.m_meshRenderManager.IsFrezz())
        {
            return;
        }

        float cdTimeOfProtectActor = protectActor.m_skillManager.GetSkillCDTime((int)protectActor.m_roleData.m_mainSkillData.m_data.m_ID);
        if (AutoUseFrameInterval <= 0 && cdTimeOfProtectActor <= 0.01f
            && protectActor.m_skillManager.GetManualSkillRangeEnough())
        {
            AutoUseFrameInterval = 1f;
            StartCoroutine(DelayUseManualSkill(protectActor, -1));
        }
    }

    /// <summary>
    /// After a 0.01 s delay, records the slot index and sends UseManualSkill through the player
    /// team's AI for whichever actor was passed. Enemy and protect-actor casts pass -1, so
    /// CanRotaionSkill does nothing for them.
    /// </summary>
    private IEnumerator DelayUseManualSkill(Actor acotr, int index)
    {
        yield return new WaitForSeconds(0.01f);
        CanRotaionSkillIndex = index;
        BattleScene.Active.m_myselfTeamAI.ExecutiveCommand(acotr, TeamCommand.UseManualSkill);
    }

    /// <summary>
    /// Toggles between 1 and the player's GameSpeed (10 when m_GMLevel is 1 or more), then sets
    /// Time.timeScale and saves the value. Until Global.IsPassLevel(1,104) passes, it only shows a
    /// message.
    /// </summary>
    private void SpeedGame(GameObject clickObj)
    {
        if (!Global.IsPassLevel(1,104))
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28572"));
            return;
        }
        UILabel tempLabel = clickObj.GetComponentInChildren<UILabel>();
        if (m_GameSpeed == 1)
        {
            m_GameSpeed = ClientDataManager.CurrNewPlayerData.GameSpeed;
            if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GMLevel >= 1)
            {
                m_GameSpeed = 10f;
            }
            tempLabel.text = Global.GetErrorString("28586");
        }
        else 
        {
            m_GameSpeed = 1;
            tempLabel.text = Global.GetErrorString("28587");
        }
        Time.timeScale = m_GameSpeed;
        ObscuredPrefs.SetFloat(ClientDataManager.CurrNewPlayerData.m_serverID.ToString() + m_GameSpeedKey + ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount, m_GameSpeed);
    }

    //点击使用相应的技能
    private void UseActorSkill(GameObject clickObj)
    {        
        // Panel names have the form "Skill N". N indexes m_myselfActorList directly, and int.Parse
        // throws on any other form.
        string temp = clickObj.name.Replace("Skill ", string.Empty);
		int attriIndex = int.Parse(temp);

		Actor myselfActor = BattleScene.Active.m_myselfActorList[attriIndex];
        // Ignored for a missing actor or role, the main skill with ID 70210, an actor in HURT
        // state, or a frozen one.
        if (myselfActor == null || myselfActor.m_roleData == null || 
            myselfActor.m_roleData.m_mainSkillData.m_data.m_ID == 70210 ||  
            myselfActor.ActorState == Actor.Actor_State.HURT ||
            myselfActor.m_meshRenderManager.IsFrezz())
        {
            return;
        }
        float cdTime = myselfActor.m_skillManager.GetSkillCDTime((int)myselfActor.m_roleData.m_mainSkillData.m_data.m_ID);
        if (cdTime <= 0.01f)
        {
            // In the tutorial, each of the two tutorial skills is blocked at status 0. At status 1
            // it finishes its tutorial step: time scale restored, a paused scene resumed, status
            // moved to 2. At status 2 it casts normally.
            if (BattleScene.Active is BattleSceneTutorial)
            {
                BattleSceneTutorial scene = BattleScene.Active as BattleSceneTutorial;
                if (myselfActor.m_roleData.m_mainSkillData.m_data.m_ID == scene.skill1ID)
                {
                    if (scene.skill1Status == 0)
                    {
                        Debug.Log("use skill should after tutorial...");
                        return;
                    }
                    if (scene.skill1Status == 1)
                    {
                        //在施放完成技能之后,恢复时间
                        Time.timeScale = UIMountain.m_GameBaseSpeed;
                        if (scene.m_currStatus == BattleScene.Status.Pause)
                        {
                            scene.resume();
                        }
        
                        TutorialManager.finishStep();
                        scene.skill1Status = 2;
                    }
                }
                else if (myselfActor.m_roleData.m_mainSkillData.m_data.m_ID == scene.skill2ID)
                {
                    if (scene.skill2Status == 0)
                    {
                        Debug.Log("use skill should after tutorial...");
                        return;
                    }
                    if (scene.skill2Status == 1)
                    {
                        //在施放完成技能之后,恢复时间
                        Time.timeScale = UIMountain.m_GameBaseSpeed;
                        if (scene.m_currStatus == BattleScene.Status.Pause)
                        {
                            scene.resume();
                        }
        
                        TutorialManager.finishStep(2);  //过掉教程
                        scene.skill2Status = 2;
                    }
                }
            }

            StartCoroutine(DelayUseManualSkill(myselfActor, attriIndex));
        }
    }
    //技能自动转圈
    public void CanRotaionSkill()
    {
        //死了之后没法玩了
        bool isbossDead = true;
        // Plays the used flip (tweenGroup 1) on the slot stored by DelayUseManualSkill, shows
        // SkillUse for the 2 seconds that CloseAnimation counts, and hides SkillReady. It stops
        // when every enemy is dead, RangeEnough is false, no slot is stored, or IsCanClickSkill is
        // already false. So each cooldown plays it at most once until RefreshUI sets the flag
        // again.
        for (int j = 0; j < BattleScene.Active.m_enemyActorList.Count; j++)
        {
            Actor enemy = BattleScene.Active.m_enemyActorList[j];
            if (enemy.ActorState != Actor.Actor_State.DIE)
            {
                isbossDead = false;
            }
        }
        if (isbossDead)
        {
            return;
        }

        if(!RangeEnough)
            return;

        if (CanRotaionSkillIndex < 0)
            return;

        Actor myselfActor = BattleScene.Active.m_myselfActorList[CanRotaionSkillIndex];

		if (CanRotaionSkillIndex >= m_attriList.Count)
			return;
		
		SimpleAttribute tempPlayerAttri = m_attriList[CanRotaionSkillIndex];
        if (tempPlayerAttri == null)
        {
            return;
        }

        if (!tempPlayerAttri.skill.IsCanClickSkill)
        {
            return;
        }
        tempPlayerAttri.skill.IsCanClickSkill = false;
		foreach (TweenRotation tw in m_attriTweenRotation[CanRotaionSkillIndex])
		{
			if (tw.tweenGroup == 1)
			{
                tw.enabled = true;
				tw.ResetToBeginning();
				tw.PlayForward();
                tempPlayerAttri.SkillUse.SetActive(true);
                tempPlayerAttri.skill.CanCloseSkillAnimationTime = 2.0f;
                tempPlayerAttri.SkillReady.SetActive(false);
			}
		}
        tempPlayerAttri.skill.SleepTime = 0;
    }

    /// <summary>
    /// For each living slot still cooling (rate above 0), starts the used flip if the panel still
    /// faces the ready side, unless a tweenGroup 1 tween is already running. The face test compares
    /// quaternion y: Euler(0,150,0) has y = sin 75°, about 0.966, and a pure Y rotation exceeds
    /// that only between 150° and 210°.
    /// </summary>
    private void TryToRoteSkillButton()
    {        
        for (int index = 0; index < m_attriList.Count; index++)
        {
            if (index < BattleScene.Active.m_myselfActorList.Count && !BattleScene.Active.m_myselfActorList[index].IsDead() && BattleScene.Active.m_myselfActorList[index].m_skillManager != null && BattleScene.Active.m_myselfActorList[index].m_skillManager.GetManualSkillCDTimeRate() > 0)
            {
                if (m_attriList[index].skill.panel.transform.rotation.y > (Quaternion.Euler(0, 150, 0)).y)
                {
                    SimpleAttribute tempPlayerAttri = m_attriList[index];

                    foreach (TweenRotation tw in m_attriTweenRotation[index])
                    {
                        if (tw.tweenGroup == 1 && !tw.enabled)
                        {
                            tw.enabled = true;
                            tw.ResetToBeginning();
                            tw.PlayForward();
                            tempPlayerAttri.SkillReady.SetActive(false);
                        }
                    }
                }
            }
        }
		
       
    }

    //刷新时间
    private void RefreshTime()
    {
        // End and EndShow freeze the clock; Pause, or canPause being false, only stops the
        // countdown.
        if (BattleScene.Active.m_currStatus == BattleScene.Status.End ||
            BattleScene.Active.m_currStatus == BattleScene.Status.EndShow)
        {
            return;
        }

        if (this.canPause == true && 
            BattleScene.Active.m_currStatus != BattleScene.Status.Pause)
        {
            TempTime -= Time.deltaTime;
            if (TempTime <= 0)
            {
                if ((int)TimeTotal > 0)
                {
                    TimeTotal--;
                    // Example: a 90-second fight with 29 seconds left gives 0.32, so the clock
                    // turns red.
                    if (TimeTotal / m_maxTime < 0.33f)
                    {
                        this.FenBossFightCDTime.text = "[FF0000]";
                        this.MiaoBossFightCDTime.text = "[FF0000]";
                        this.MaoHaoFightCDTime.text = "[FF0000]:[-]";
                    }
                    else
                    {
                        this.FenBossFightCDTime.text = "[FFFFFF]";
                        this.MiaoBossFightCDTime.text = "[FFFFFF]";
                        this.MaoHaoFightCDTime.text = "[FFFFFF]:[-]";
                    }
                    // E.g. 125 seconds left gives "02" and "05", wrapped as "[FFFFFF]02[-]" and
                    // "[FFFFFF]05[-]" by NGUI color tags.
                    if (TimeTotal / 60 < 10)
                    {
                        
                        this.FenBossFightCDTime.text += string.Format("0{0}[-]", (TimeTotal / 60).ToString());
                    }
                    else
                    {
                        this.FenBossFightCDTime.text += string.Format("{0}[-]", (TimeTotal / 60).ToString());
                    }
                    if (TimeTotal % 60 < 10)
                    {
                        
                        MiaoBossFightCDTime.text += string.Format("0{0}[-]", (TimeTotal % 60).ToString());
                    }
                    else
                    {
                        MiaoBossFightCDTime.text += string.Format("{0}[-]", (TimeTotal % 60).ToString());
                    }
                }
                else
                {
                    // At zero both labels show "00" without color; the separator label keeps its
                    // last text.
                    FenBossFightCDTime.text = "00";
                    MiaoBossFightCDTime.text = "00";
                }

                // The labels are redrawn only when a second elapses, so the first value appears
                // one second after the clock starts.
                TempTime = 1f;
            }
        }
    }

    /// <summary>
    /// Sets both the remaining time and the full length. Call it before the clock runs, since the
    /// red check and the star counts divide by m_maxTime.
    /// </summary>
    public void SetFightTime(int seconds)
    {
        TimeTotal = seconds;
        m_maxTime = (int)seconds;
    }

    public bool IsTimeOver()
    {
        if ((int)TimeTotal <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Discovery scenes show a box and return without pausing, and result screens ignore the click.
    /// Otherwise the HUD is hidden and Time.timeScale is set to 0 before the pause box shows.
    /// </summary>
    private void PauseClick(GameObject pauseBtn)
    {
        if (Application.loadedLevelName.Contains("Discovery"))
        {
            MsgBox.Active.getMsgBox("1000001", MsgBox.MsgBoxType.DiscoveryFighting);
            return;
        }
        if (BattleScene.Active.m_currStatus == BattleScene.Status.Result ||
		    BattleScene.Active.m_currStatus == BattleScene.Status.EndShow)
        {
            return;
        }

        if (Active != null)
        {
            Active.gameObject.SetActive(false);
        }
        // With a time scale of 0, every deltaTime-based timer in this class stops too: the clock,
        // the SkillUse timer and the auto-cast throttle.
        Time.timeScale = 0;
        if (Application.loadedLevelName.Contains("FirstBattle"))
        {
            MsgBox.Active.getMsgBox("28573",MsgBox.MsgBoxType.Fighting);
        }
        else
        {
            MsgBox.Active.getMsgBox("1000001", MsgBox.MsgBoxType.Fighting);
        }
        
    }

    /// <summary>
    /// Last portrait name set by BossBloodAnimation, so the portrait is not reloaded every frame.
    /// </summary>
    private string bossIconName = string.Empty;

    /// <summary>
    /// Shows the boss HP as five stacked segments: the label counts the full segments below the
    /// current one, and the bars show the fill of the current one. With MAX_HP 1000 each segment is
    /// 200. HP 530 gives a remainder of 130, label "x2" and fill 0.65. HP 400 falls on a boundary,
    /// giving "x1" and a full bar. HP 1000 gives "x4" and a full bar.
    /// </summary>
    private void BossBloodAnimation()
    {
        if (DungeonsInfo != null && BattleScene.Active.m_enemyActorList.Count > 0)
        {
            EnemyGoupInfo = DataTables.GetEnemyGroupData((int)DungeonsInfo.m_EnemyGroupList[(BattleScene.Active.m_nowBattleIndex - 1)]);
            if (EnemyGoupInfo.m_BossPos > -1)
            {
                if (BattleScene.Active.m_enemyActorList.Count <= 0)
                    return;
                bool isbossDead = true;
                for (int j = 0; j < BattleScene.Active.m_enemyActorList.Count; j++)
                {
                    Actor enemy = BattleScene.Active.m_enemyActorList[j];
                    if (enemy.ActorState != Actor.Actor_State.DIE)
                    {
                        isbossDead = false;
                    }
                }
                // All enemies dead: the bar empties and the label reads "x0", which
                // RefreshBossFight reads as its stop signal.
                if (isbossDead)
                {
                    foregroundProgressBar0.value = 0;
                    BossBloodNum.text = "x0";
                    return;
                }
                
                if (actor1 == null)
                {
                    for (int i = 0; i < BattleScene.Active.m_enemyActorList.Count; ++i)
                    {
                        Actor enemy = BattleScene.Active.m_enemyActorList[i];
                        if (enemy.m_indexInFormation == EnemyGoupInfo.m_BossPos)
                        {
                            actor1 = enemy;
                            break;
                        }
                    }

                    if (actor1 == null)
                    {
                        return;
                    }
                }

                BossSingleHp = actor1.MAX_HP / 5f;
                int phaseNum = (int)(actor1.HP / BossSingleHp);

                ClientDefine.S_Role role = actor1.m_roleData;
                if (this.BossHeadIcon.mainTexture == null || bossIconName != role.m_data.m_HeadIcon || !this.BossHeadIcon.mainTexture.name.Equals(role.m_data.m_HeadIcon))
                {
                    ABLoader.setPortrait(this.BossHeadIcon, role.m_data.m_HeadIcon);
                    bossIconName = role.m_data.m_HeadIcon;
                }
                this.BossLevel.text = role.m_level.ToString();
                this.BossName.text = Global.GetString(role.m_data.m_Name);

                // The remainder is taken on values scaled by 1000 and then scaled back, giving the
                // HP inside the current segment.
                BossSingleCurrentHp = actor1.HP * 1000 % (BossSingleHp * 1000);
                BossSingleCurrentHp = BossSingleCurrentHp / 1000;

                // The top segment, above four fifths of HP or exactly full, always shows "x4".
                if ((actor1.HP / BossSingleHp) > 4 && BossSingleCurrentHp > 0.0f || (actor1.HP / BossSingleHp) == 5)
                {
                    this.BossBloodNum.text = "x4";
                    this.BossBloodNum.alpha = 1.0f;
                }
                else if ((int)(actor1.HP % BossSingleHp) == 0 && actor1.HP / BossSingleHp >= 0 && actor1.HP > 0)
                {
                    // On an exact boundary the current segment counts as full, so one fewer
                    // segment is listed below it.
                    int bossBlood = (int)(actor1.HP / BossSingleHp) - 1;
                    this.BossBloodNum.text = "x" + bossBlood.ToString();
                }
                else if (actor1.HP / BossSingleHp >= 0 && actor1.HP > 0)
                {
                    int bossBlood = (int)(actor1.HP / BossSingleHp);
                    this.BossBloodNum.text = "x" + bossBlood.ToString();
                }
                else
                {
                    // HP of 0 or below gives "x0", and the label is hidden through alpha 0.
                    this.BossBloodNum.text = "x0";
                    this.BossBloodNum.alpha = 0.0f;
                }
                
                // A zero remainder with HP left means a full segment, not an empty one.
                if (BossSingleCurrentHp == 0.0f || BossSingleCurrentHp < 0.001f)
                {
                    if (actor1.HP > 0)
                    {
                        BossSingleCurrentHp = BossSingleHp;
                    }
                }
                m_BossfillAmountCurrent = BossSingleCurrentHp / BossSingleHp;

                this.foregroundProgressBar1.value = this.m_BossfillAmountCurrent;
                this.foregroundProgressBar0.value = this.m_BossfillAmountCurrent;

                int temp = (int)(actor1.HP / BossSingleHp);
                if (temp == 5)
                {
                    this.m_BossfillAmountCurrent = 1.0f;
                    this.foregroundProgressBar0.value = this.m_BossfillAmountCurrent;
                }

                // A full segment hides the trailing bar; a change below full shows it for 0.1 s.
                if (this.m_BossfillAmountCurrent == 1.0f)
                {
                    this.m_BossfillAmountFront = this.m_BossfillAmountCurrent;
                    this.foregroundProgressBar1.gameObject.SetActive(false);
                }
                else
                {
                    if (this.m_BossfillAmountFront != this.m_BossfillAmountCurrent)
                    {
                        this.foregroundProgressBar1.gameObject.SetActive(true);
                        this.m_BossfillAmountFront = this.m_BossfillAmountCurrent;
                        StartCoroutine(beginTweenAlpha(0.1f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the trailing bar after the delay; overlapping calls just hide it again.
    /// </summary>
    private IEnumerator beginTweenAlpha(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.foregroundProgressBar1.gameObject.SetActive(false);
    }
	
    /// <summary>
    /// Same five-segment display as BossBloodAnimation for the escorted or defended actor. Here the
    /// remainder is taken directly, there is no all-enemies-dead check, and the portrait is
    /// compared by texture name only.
    /// </summary>
    private void ActorAnimation(Actor actor)
    {
        if (DungeonsInfo != null)
        {
			ClientDefine.S_Role role = actor.m_roleData;
            if (!(this.BossHeadIcon.mainTexture != null && this.BossHeadIcon.mainTexture.name.Equals(role.m_data.m_HeadIcon)))
            {
                ABLoader.setPortrait(this.BossHeadIcon, role.m_data.m_HeadIcon);
            }
            this.BossLevel.text = role.m_level.ToString();
            this.BossName.text = Global.GetString(role.m_data.m_Name);

            BossSingleHp = actor.MAX_HP / 5f;
            BossSingleCurrentHp = actor.HP % BossSingleHp;

            if ((actor.HP / BossSingleHp) > 4 && BossSingleCurrentHp > 0.0f || (actor.HP / BossSingleHp) == 5)
            {
                this.BossBloodNum.text = "x4";
                this.BossBloodNum.alpha = 1.0f;
            }
            else if ((int)(actor.HP % BossSingleHp) == 0 && actor.HP / BossSingleHp >= 0 && actor.HP > 0)
            {
                int bossBlood = (int)(actor.HP / BossSingleHp) - 1;
                this.BossBloodNum.text = "x" + bossBlood.ToString();
            }
            else if (actor.HP / BossSingleHp >= 0 && actor.HP > 0)
            {
                int bossBlood = (int)(actor.HP / BossSingleHp);
                this.BossBloodNum.text = "x" + bossBlood.ToString();
            }
            else
            {
                this.BossBloodNum.text = "x0";
                this.BossBloodNum.alpha = 0.0f;
            }
        
            if (BossSingleCurrentHp == 0.0f || BossSingleCurrentHp < 0.001f)
            {
                if (actor.HP > 0)
                {
                    BossSingleCurrentHp = BossSingleHp;
                }
            }
            m_BossfillAmountCurrent = BossSingleCurrentHp / BossSingleHp;

            this.foregroundProgressBar1.value = this.m_BossfillAmountCurrent;
            this.foregroundProgressBar0.value = this.m_BossfillAmountCurrent;

            int temp = (int)(actor.HP / BossSingleHp);
            if (temp == 5)
            {
                this.m_BossfillAmountCurrent = 1.0f;
                this.foregroundProgressBar0.value = this.m_BossfillAmountCurrent;
            }

            if (this.m_BossfillAmountCurrent == 1.0f)
            {
                this.m_BossfillAmountFront = this.m_BossfillAmountCurrent;
                this.foregroundProgressBar1.gameObject.SetActive(false);
            }
            else
            {
                if (this.m_BossfillAmountFront != this.m_BossfillAmountCurrent)
                {
                    this.foregroundProgressBar1.gameObject.SetActive(true);
                    this.m_BossfillAmountFront = this.m_BossfillAmountCurrent;
                    StartCoroutine(beginTweenAlpha(0.1f));
                }
            }
        }
    }
    #region 技能

    [Serializable]
    public class ManualSkill
    {
        public GameObject panel;
        public UITexture frontCD;
        public UITexture SkillIcon;
        /// <summary>
        /// True while the button shows, or is about to show, the ready side. RefreshUI sets it
        /// false while a cooldown remains and back to true when the ready flip plays.
        /// </summary>
        public bool CanChangeRotation;
        /// <summary>
        /// Rebuilt each frame in RefreshUI from the cooldown rate; CanRotaionSkill sets it to zero.
        /// </summary>
        public float SleepTime;
        /// <summary>
        /// One-shot gate: set true when the ready flip plays and false when CanRotaionSkill plays
        /// the used flip. CloseAnimation counts down only while it is false.
        /// </summary>
        public bool IsCanClickSkill;
        /// <summary>
        /// Seconds that SkillUse stays visible after a used flip.
        /// </summary>
        public float CanCloseSkillAnimationTime = 2.0f;
    }
    #endregion

    #region actor属性
    /// <summary>
    /// Per-slot HUD widgets plus the HP easing state that RefreshUI reads and writes every frame.
    /// </summary>
    [Serializable]
    public class SimpleAttribute
    {
        public GameObject panel;
        public UITexture headIcon;
        public UISprite HpIcon;
        public ManualSkill skill;
        public UITexture BackHeadIcon;
        /// <summary>
        /// Target of TweenColor for the HP tint.
        /// </summary>
        public GameObject Blood;
        public GameObject SkillReady;
        public GameObject SkillUse;

        //虽然血量最多有20w多，但是精确到了小数点后6位，足够了
        public float fillAmountFront = 1.0f,
                    fillAmountCurrent = 1.0f;
    }
    #endregion

    public BattleEnemyPropertiesDisplay EnemyDisplay;
    /// <summary>
    /// Actor whose properties EnemyDisplay shows. OnEnemyActorDied hides the display only when this
    /// actor dies.
    /// </summary>
    private Actor currentTarget = null;
    public void ShowPropertiesOfActor(Actor target)
    {
        this.EnemyDisplay.gameObject.SetActive(true);
        this.EnemyDisplay.ShowPropertiesOfActor(target);
        this.currentTarget = target;
    }

    public void OnEnemyActorDied(Actor target)
    {
        if (this.currentTarget == target)
        {
            this.HidePropertiesOfActor();
            this.currentTarget = null;
        }
    }

    public void HidePropertiesOfActor()
    {
        this.EnemyDisplay.gameObject.SetActive(false);
    }
}
