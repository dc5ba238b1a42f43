/*
 * Runs an NPC dialogue panel that steps through the talk entries of one talk group. When the group
 * ends, it looks at the player's type-0 quests and either shows an accept or completion reward
 * view, sends the mission packet, or closes. Six UITweeners do the visuals, and their finished
 * callbacks, chosen by m_State, start the next tween, so opening and closing are chains of
 * callbacks rather than straight-line code. The creator is expected to call SetTalkGroupData
 * before the second Update, when StartSetUIInfo first reads the group; Update then starts the
 * opening chain on frame 4. Function buttons use their sprite name as an action key to open
 * panels, shops or a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using C2S;

public class QuestAndTalk : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. TalkBackGroundFinished, IsCanDestryQuestAndTalk and several
    /// ClickFunctionButton branches set it back to null when they destroy the panel. The shop
    /// branches that only destroy the object, and SpecialCloseQueatAndTalk, leave it set; Unity
    /// then compares the destroyed component equal to null.
    /// </summary>
    public static QuestAndTalk Active;

    private enum TalkType   //对话类型
    {
        Normal,
        Accept,
        Complet
    }

    /// <summary>
    /// Each tween finished callback switches on this state to pick its next action. It is Open
    /// while the entry chain runs and Show from the first time the text group finishes forward. It
    /// becomes Close once any close path sets it, and after that the background's reverse finish
    /// destroys the panel.
    /// </summary>
    private enum TalkUIState    //UI状态
    {
        Open,
        Show,
        Close
    }

    /// <summary>
    /// Awake gives each GameObject here BtnClick as its click handler. BtnClick tells them apart
    /// only by GameObject name, so the names RightButton, MiddleButton, LeftButton and
    /// TalkBackGround must match exactly.
    /// </summary>
    public List<GameObject> m_BtnList;
    private NpcNormal m_NPC;
    private TalkGroupData m_GroupData;
    /// <summary>
    /// Index into m_GroupData.m_TalkDataIDList. SetTalkGroupData resets it to 0 and NextStep
    /// increments it. After the last entry it keeps growing past the list count on every further
    /// end click, and the range checks in StartSetUIInfo, SetTextGroupWhenNextStep and
    /// SetHeroPicWhenNextStep allow for that.
    /// </summary>
    private int NowStep;//当前执行步骤
    /// <summary>
    /// Role by index, as wired in Update: 0 top black bar, 1 bottom black bar, 2 talk background, 3
    /// text group, 4 left portrait, 5 right portrait. Code reaches entries up to index 5 directly,
    /// so the list needs at least six tweeners in that order.
    /// </summary>
    public List<UITweener> m_TweenerList;//对话淡入淡出
    /// <summary>
    /// Counts the first frames and stops at 5. Update uses the values 2 and 4 as one-time setup
    /// points and 5 as the steady state.
    /// </summary>
    private int m_Frame;//记帧数
    /// <summary>
    /// BtnClick ignores every click while this is false. TextGroupFinished sets it when the text
    /// group finishes playing forward; NextStep and the mission-packet path clear it.
    /// </summary>
    public bool m_IsButtonCanBeClick;//下一步按钮是否可以点击
    /// <summary>
    /// False while the current portrait fades out before a step change. The portrait finished
    /// callbacks then call SetHeroPicWhenNextStep, which sets it true again.
    /// </summary>
    private bool m_HeroPicForward = true;//角色立绘动画方向
    /// <summary>
    /// Tells TextGroupFinished which way the text group just played. Forward means unlock clicks;
    /// reverse means refill the text for the next step and possibly open the award view.
    /// </summary>
    public bool m_TextGroupForward = true;//对话文字动画方向
    private TalkUIState m_State;//对话阶段
    /// <summary>
    /// Picks which portrait tween is used (5 when true, 4 when false) and places the text group on
    /// the opposite anchor. StartSetUIInfo only sets it true, and ChangeStepAnimationBegin flips it
    /// when two consecutive entries differ in m_IsRight.
    /// </summary>
    private bool m_RightHeroPic;    //立绘是否在右边

    /// <summary>
    /// Indices 0, 1 and 2 go with ButtonTexture1/ButtonText1, ButtonTexture2/ButtonText2 and
    /// ButtonTexture3/ButtonText3. StartSetUIInfo and SetTextGroupWhenNextStep index all three, so
    /// the list needs at least three entries.
    /// </summary>
    public List<GameObject> m_FunctionButton = new List<GameObject>();

    /// <summary>
    /// Anchors for the text group: TalkTextLeft is used when the portrait is on the right, and
    /// TalkTextRight otherwise.
    /// </summary>
    public Transform TalkTextRight, TalkTextLeft;

    public UITexture RoleTextureRight,RoleTextureLeft;
    public UILabel RoleName;
    public UILabel TalkText;
    /// <summary>
    /// The spriteName of each texture doubles as an action key. BtnClick passes it to
    /// ClickFunctionButton, and the red point methods search it for substrings such as ArenaBattle,
    /// Trial and NewChallenge.
    /// </summary>
    public UISprite ButtonTexture1, ButtonTexture2, ButtonTexture3;
    public UILabel ButtonText1, ButtonText2, ButtonText3;

    /// <summary>
    /// setWarRedPoint drives the left point and the Trial branch of setTrialRedPoint drives the
    /// middle one. The right one is driven by both setArenaRedPoint and the NewChallenge branch of
    /// setTrialRedPoint. Each is skipped when left null.
    /// </summary>
    public GameObject m_leftRedPoint;
    public GameObject m_MiddleRedPoint;
    public GameObject m_rightRedPoint;

    TalkType NowTalkType = TalkType.Normal;

    /// <summary>
    /// BtnClick sets it from the quest whose accept NPC index matches the current NPC. When the
    /// panel finally closes, TalkBackGroundFinished compares it with fixed IDs to show a tutorial
    /// step. It stays 0 if no quest matched.
    /// </summary>
    int QuestID;//完成的QuestID

    /// <summary>
    /// Marked Serializable so the list below can be filled in the inspector.
    /// ChangeStepMissionAnimationBegin hides every entry while the award view shows, but
    /// SetTextGroupWhenNextStep re-enables only entries 0 and 1.
    /// </summary>
    [Serializable]
    public class VisiableObject
    {
        public GameObject VisObject;
    }
    public List<VisiableObject> m_VisiableObject = new List<VisiableObject>();//对话栏中会出现会消失的物体
    /// <summary>
    /// Root of the accept/completion view, filled and activated by ChangeStepMissionAnimationBegin
    /// and deactivated by every close sequence.
    /// </summary>
    public GameObject ReceiveAndAwards;
    public UILabel NameLabel, RenwuLabel, DesLabel, AwardsLabel, ExpLabel, DaojuLabel;
    /// <summary>
    /// Press recovers the slot index by removing "ItemAward" from the GameObject name and parsing
    /// the rest as an int. These objects must therefore be named ItemAward0 and ItemAward1; any
    /// other name makes int.Parse throw.
    /// </summary>
    public GameObject ItemAward0, ItemAward1;
    public UISprite ColorBack0;
    public UITexture ItemTextre0;
    public UISprite ColorFrame0;
    public UISprite ColorBack1;
    public UITexture ItemTextre1;
    public UISprite ColorFrame1;
    /// <summary>
    /// Links two end-of-group clicks. On the first one it is false, so BtnClick only shows the
    /// award view through ChangStepWenZi, and ChangeStepMissionAnimationBegin sets it true. On the
    /// next end click, a true value at the accept NPC makes BtnClick send the mission packet
    /// instead. Every close path and SetQuestAndTalkInfo reset it to false.
    /// </summary>
    private bool CanCloseLiucheng;//仍后系统是否可以关闭
    private GameObject m_TalkGameObject;

    /// <summary>
    /// Set by ChangStepWenZi and consumed once by TextGroupFinished after the reversed text group
    /// finishes, so the award view opens only after the old text has faded out.
    /// </summary>
    public bool b_IsCanShowAwardInfo;//是否可以显示打赏信息
    /// <summary>
    /// One-time delay after reaching frame 5. m_IsFirstEnterTime counts down from 0.4 seconds of
    /// frame time, and then the text group is played forward if clicks are still locked.
    /// </summary>
    bool m_IsFirstEnterQuest = true;
    float m_IsFirstEnterTime = 0.4f;
    /// <summary>
    /// Rebuilt on each end-of-group click with the m_Type of every type-0 quest found, so it only
    /// ever holds zeros. BtnClick reads just its Count to detect that no such quest exists.
    /// </summary>
    List<int> m_questdata = new List<int>();
    /// <summary>
    /// Runs once when the panel is instantiated: it registers the camera for render-to-texture,
    /// wires button and press handlers, and sets the two fixed labels from string-table keys. The
    /// group data arrives later through SetTalkGroupData, so most setup waits for Update.
    /// </summary>
    private void Awake()
    {
        Active = this;

        //使角色3D图片能加入总渲染
        RenderToTexture.cameraAdded(GetComponentInChildren<Camera>());

        //button注册事件
        foreach (GameObject btn in m_BtnList)
        {
            // onClick is assigned here, replacing any earlier handler on that listener, while the
            // award slots below add Press to onPress with +=.
            UIEventListener.Get(btn).onClick = BtnClick;
        }
        UIEventListener i0 = UIEventListener.Get(ItemAward0);
        i0.onPress += Press;
        UIEventListener i1 = UIEventListener.Get(ItemAward1);
        i1.onPress += Press;
        AwardsLabel.text = Global.GetErrorString("3000040");
        DaojuLabel.text = Global.GetErrorString("28460");

        //主角招募引导序列
        if (m_GroupData != null && m_GroupData.m_ID == 910007)
        {
            // If Awake runs before SetTalkGroupData, the group is still null and the outer check
            // skips this; Update repeats the same check at frame 4. For group 910007 the NPC
            // behind NpcTalkShopText gets normal talk 910003.
            if (NpcTalkShopText.Active)
            {
                NpcTalkShopText.Active.gameObject.GetComponent<NpcNormal>().m_NormalTalkID = 910003;
            }
        }
    }

    /// <summary>
    /// Drives setup by frame count. Frame 2 fills the UI and frame 4 starts the opening tweens.
    /// From frame 5 on it handles the entry delay, the click-lock retry and the delayed close.
    /// </summary>
    private void Update()
    {
        if (m_Frame < 5)
        {
            m_Frame++;
        }

        // Waiting until frame 2 gives the creator time to call SetTalkGroupData, because
        // StartSetUIInfo reads m_GroupData without a null check.
        if (m_Frame == 2)
        {
            StartSetUIInfo();
        }

        if (m_Frame == 4)
        {
            // Fixed tutorial step IDs requested once the panel is up; TutorialManager decides
            // whether each one applies.
            TutorialManager.showStep(202);
            TutorialManager.showStep(701);


            #region 主角招募引导序列
            //主角招募引导序列
            if (m_GroupData != null)
            {
                if (m_GroupData.m_ID == 910004)
                {
                    TutorialManager.showStep(1202);
                }
                if (m_GroupData.m_ID == 910007)
                {
                    if (NpcTalkShopText.Active)
                    {
                        NpcTalkShopText.Active.gameObject.GetComponent<NpcNormal>().m_NormalTalkID = 910003;
                    }
                }
            }
            #endregion

            // Turns on the blur on the main camera behind the dialogue. TalkBackGroundFinished and
            // SpecialCloseQueatAndTalk turn it off again.
            if (Camera.main != null)
            {
                PP_MenuOpenBlur blurcomponent = Camera.main.GetComponent<PP_MenuOpenBlur>();
                if (blurcomponent != null)
                {
                    blurcomponent._enabled = true;
                }
            }

            if (UIMainCity.Active != null)
            {
                UIMainCity.Active.HideButtonList();
            }

            // Frame 4 happens only once, so each finished callback is registered once. With fewer
            // than six tweeners, the later callbacks are simply not registered here.
            for (int i = 0; i < m_TweenerList.Count; i++)
            {
                if (i == 0)
                    m_TweenerList[i].AddOnFinished(BlackTopFinished);
                if (i == 1)
                    m_TweenerList[i].AddOnFinished(BlackBottomFinished);
                if (i == 2)
                    m_TweenerList[i].AddOnFinished(TalkBackGroundFinished);
                if (i == 3)
                    m_TweenerList[i].AddOnFinished(TextGroupFinished);
                if (i == 4)
                    m_TweenerList[i].AddOnFinished(LeftHeroPicFinished);
                if (i == 5)
                    m_TweenerList[i].AddOnFinished(RightHeroPicFinished);
            }

            // Only the two black bars start here, and the rest follows by chain. Bar 0 finishing
            // runs BlackTopFinished, which starts the background and one portrait. The background
            // finishing starts the text group, and the text group finishing sets m_State to Show
            // and unlocks clicks.
            for (int i = 0; i < m_TweenerList.Count; i++)
            {
                if (i == 0)
                    m_TweenerList[i].PlayForward();
                if (i == 1)
                    m_TweenerList[i].PlayForward();
            }

        }

        // Fallback in case the opening chain has not reached the text group 0.4 seconds into frame
        // 5: playing it forward lets TextGroupFinished unlock clicks. Example: at 60 frames per
        // second the 0.4 countdown ends after about 24 frames.
        if (m_Frame==5&&m_IsFirstEnterQuest)
        {
            m_IsFirstEnterTime -= Time.deltaTime;
            if (m_IsFirstEnterTime <= 0.0f)
            {
                if (!m_IsButtonCanBeClick)
                {
                    m_TweenerList[3].PlayForward();
                }
                m_IsFirstEnterQuest = false;
            }
        }

        // While clicks stay locked after the entry delay, this runs on every such frame. Each run
        // starts a WaitTime coroutine that plays the text group forward 0.4 seconds later.
        if (m_Frame == 5 && !m_IsFirstEnterQuest && !m_IsButtonCanBeClick)
        {
            StartCoroutine(WaitTime(0.4f));
        }


        // Once any path sets m_State to Close, each frame starts a Destroy coroutine that reverses
        // the background half a second later. The background's reverse finish runs
        // TalkBackGroundFinished, which destroys the panel.
        if (m_Frame == 5 && m_State == TalkUIState.Close&&gameObject!=null)
        {
            StartCoroutine(Destroy(0.5f));
        }
    }

    /// <summary>
    /// Plays the text group forward after the given delay; Update uses it while clicks stay locked.
    /// </summary>
    IEnumerator WaitTime( float time)
    {
        yield return new WaitForSeconds(time);
        m_TweenerList[3].PlayForward();
    }

    /// <summary>
    /// Overloads the inherited Destroy by argument type: a float argument starts this coroutine,
    /// while Destroy(gameObject) elsewhere calls UnityEngine.Object.Destroy. It only reverses the
    /// background tween, so the actual destruction happens in TalkBackGroundFinished.
    /// </summary>
    IEnumerator Destroy(float time)
    {
        yield return new WaitForSeconds(time);
        m_TweenerList[2].PlayReverse();
    }

    //可以点击执行下一步或者结束

    private void BtnClick(GameObject button)
    {
        // All clicks are dropped until TextGroupFinished unlocks them. NextStep locks them again
        // at once, so a fast second click cannot skip an entry.
        if (m_IsButtonCanBeClick == true)
        {
            // Each function button forwards its texture's current sprite name, set by
            // StartSetUIInfo or SetTextGroupWhenNextStep from the talk entry. RightButton uses
            // ButtonTexture1, MiddleButton uses ButtonTexture2 and LeftButton uses ButtonTexture3.
            if (button.name == "RightButton")
            {
                ClickFunctionButton(ButtonTexture1.spriteName);
            }
            else if (button.name == "MiddleButton")
            {
                ClickFunctionButton(ButtonTexture2.spriteName);
            }
            else if (button.name == "LeftButton")
            {
                ClickFunctionButton(ButtonTexture3.spriteName);
            }
            else if (button.name == "TalkBackGround")
            {
                // True means another entry exists, so the step-change animation runs. False means
                // the group has ended, and the rest of this branch decides between closing,
                // sending the mission packet and showing the award view.
                if (NextStep() == true)
                {
                    ChangeStepAnimationBegin();
                }
                else
                {
                    // Outside the main city scene the panel starts closing here, though the quest
                    // checks below still run.
                    if (MainCityScene.Active == null)
                    {
                        CanCloseLiucheng = false;
                        m_TweenerList[3].PlayReverse();
                        m_State = TalkUIState.Close;
                        m_TweenerList[4].PlayReverse();
                        m_TweenerList[5].PlayReverse();
                        m_TweenerList[2].PlayReverse();
                        ReceiveAndAwards.SetActive(false);
                    }

                    BattleDialogue.Instance.talkComplete();

                    // With no quest records at all the panel closes, the loop below does nothing,
                    // and m_questdata stays empty.
                    if (ClientDataManager.CurrNewPlayerData.m_sQuestData.Count <= 0)
                    {
                        CanCloseLiucheng = false;
                        m_TweenerList[3].PlayReverse();
                        m_State = TalkUIState.Close;
                        m_TweenerList[4].PlayReverse();
                        m_TweenerList[5].PlayReverse();
                        m_TweenerList[2].PlayReverse();
                        ReceiveAndAwards.SetActive(false);
                    }
                    // First pass over the player's quests, counting only type-0 quests whose table
                    // entry exists. The scan ends at the first quest that closes the panel with a
                    // break or sends the packet; a completed quest at another NPC closes without
                    // ending it.
                    m_questdata.Clear();
                    for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
                    {
                        QuestData mQuestData = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                        if (mQuestData != null && mQuestData.m_Type == 0)
                        { 
                            m_questdata.Add(mQuestData.m_Type);
                        }
                        // A quest ID missing from the table is skipped, as in the line above.
                        if (mQuestData != null && mQuestData.m_Type == 0)
                        {
                            if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)TaskStatus.NOT_COMPLETED)
                            {
                                // A NOT_COMPLETED quest at an NPC other than its accept NPC closes
                                // the panel and stops the scan.
                                if (MainCityScene.Active != null && MainCityScene.Active.m_NpcIndex != mQuestData.m_AcceptNpcIndex)
                                {
                                    CanCloseLiucheng = false;
                                    m_TweenerList[3].PlayReverse();
                                    m_State = TalkUIState.Close;
                                    m_TweenerList[4].PlayReverse();
                                    m_TweenerList[5].PlayReverse();
                                    m_TweenerList[2].PlayReverse();
                                    ReceiveAndAwards.SetActive(false);
                                    break;
                                }
                                else if (MainCityScene.Active != null && MainCityScene.Active.m_NpcIndex == mQuestData.m_AcceptNpcIndex)
                                {
                                    // At the accept NPC the quest ID is kept for the tutorial
                                    // lookup on close. If the award view was already shown on the
                                    // previous end click, clicks are locked and the mission packet
                                    // is sent.
                                    QuestID = mQuestData.m_ID;
                                    if (CanCloseLiucheng == true)
                                    {
                                        m_IsButtonCanBeClick = false;
                                        UIMainCity.Active.SendMissionPacketMessage();
                                        break;
                                    }
                                }
                                else
                                {
                                    // Reached only when MainCityScene.Active is null. The scan
                                    // stops here without closing, but the earlier outside-city
                                    // check has already started the close.
                                    break;
                                }

                            }
                            else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)TaskStatus.COMPLETED)
                            {
                                // This branch expects MainCityScene.Active to exist, and it does
                                // not break after closing, so later quests are still examined.
                                if (MainCityScene.Active.m_NpcIndex != mQuestData.m_AcceptNpcIndex)//对话NPC不是完成时所在Npc
                                {
                                    CanCloseLiucheng = false;
                                    m_TweenerList[3].PlayReverse();
                                    m_State = TalkUIState.Close;
                                    m_TweenerList[4].PlayReverse();
                                    m_TweenerList[5].PlayReverse();
                                    m_TweenerList[2].PlayReverse();
                                    ReceiveAndAwards.SetActive(false);
                                }
                                else
                                {
                                    QuestID = mQuestData.m_ID;
                                    if (CanCloseLiucheng == true)
                                    {
                                        UIMainCity.Active.SendMissionPacketMessage();
                                        break;
                                    }
                                }
                            }

                            // FAILED or ABSENT on any type-0 quest closes the panel and ends the
                            // scan. It is checked after the two status branches in the same
                            // iteration.
                            if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)TaskStatus.FAILED
                            || ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)TaskStatus.ABSENT)
                            {
                                CanCloseLiucheng = false;
                                m_TweenerList[3].PlayReverse();
                                m_State = TalkUIState.Close;
                                m_TweenerList[4].PlayReverse();
                                m_TweenerList[5].PlayReverse();
                                m_TweenerList[2].PlayReverse();
                                ReceiveAndAwards.SetActive(false);
                                break;
                            }
                        }
                    }

                    // No type-0 quest with a table entry was found, so there is nothing to accept
                    // or hand in and the panel closes.
                    if (m_questdata.Count == 0)
                    {
                        CanCloseLiucheng = false;
                        m_TweenerList[3].PlayReverse();
                        m_State = TalkUIState.Close;
                        m_TweenerList[4].PlayReverse();
                        m_TweenerList[5].PlayReverse();
                        m_TweenerList[2].PlayReverse();
                        ReceiveAndAwards.SetActive(false);
                    }

                    // Any close above set m_State to Close, so the award path must not run; Update
                    // and the tween callbacks finish the close.
                    if (m_State == TalkUIState.Close)
                        return;
                    // Second pass, reached only while the panel stays open: if the award view has
                    // not been shown yet, each type-0 quest with raw status 1 or 3 triggers
                    // ChangStepWenZi. Example: a status-1 quest at its accept NPC sets QuestID in
                    // the first pass but sends no packet, because CanCloseLiucheng is false. The
                    // award view opens here, and the next end click then sends the packet.
                    for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
                    {
                        QuestData mQuestData = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                        if (null == mQuestData)
                            continue;
                        if (mQuestData.m_Type == 0)
                        {
                            if (CanCloseLiucheng != true)
                            {
                                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 1 ||
                                    ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 3)
                                {
                                    ChangStepWenZi();//打赏
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same sequence as Close: it clears CanCloseLiucheng, reverses the text group, both portraits
    /// and the background, marks Close and hides the award view. The background's reverse finish
    /// then destroys the panel.
    /// </summary>
    public void waitNetwork()
    {
        CanCloseLiucheng = false;
        m_TweenerList[3].PlayReverse();
        m_State = TalkUIState.Close;
        m_TweenerList[4].PlayReverse();
        m_TweenerList[5].PlayReverse();
        m_TweenerList[2].PlayReverse();
        ReceiveAndAwards.SetActive(false);
    }

    /// <summary>
    /// Starts the text fade-out and flags the award view. On the reverse finish, TextGroupFinished
    /// calls SetTextGroupWhenNextStep and then ChangeStepMissionAnimationBegin.
    /// </summary>
    void ChangStepWenZi()
    {
        m_TweenerList[3].PlayReverse();
        m_TextGroupForward = false;
        b_IsCanShowAwardInfo = true;
    }
    /// <summary>
    /// Fills the award view from the player's type-0 quests. Raw status 1 shows the accept NPC
    /// name, target text and rewards; status 3 shows the completion NPC name and rewards with an
    /// empty description. When several quests match, the last one written stays on screen. Setting
    /// CanCloseLiucheng turns the next end-of-group click into the mission packet send.
    /// </summary>
    private void ChangeStepMissionAnimationBegin()   //接任务和完成任务的表现
    {
        CanCloseLiucheng = true;
        for (int i = 0; i < m_VisiableObject.Count; i++)
        {
            m_VisiableObject[i].VisObject.SetActive(false);
        }
        ReceiveAndAwards.SetActive(true);
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            QuestData mQuestData = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            // An unknown quest ID is skipped.
            if (mQuestData != null && mQuestData.m_Type == 0)
            {
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 1)//任务条件满足
                {
                    NameLabel.text = Global.GetString(mQuestData.m_AcceptNpcName);
                    RenwuLabel.text = Global.GetErrorString("3000058");
                    DesLabel.text = Global.GetString(mQuestData.m_QusetTargetExplain);
                    // Example: an m_Exp_Award of 150 shows "+150".
                    ExpLabel.text = "+" + mQuestData.m_Exp_Award.ToString();
                    // An item reward ID of 0 or less hides that slot.
                    if (mQuestData.m_Item1_Award > 0)
                    {
                        ItemData mItemData = DataTables.GetItemData(mQuestData.m_Item1_Award);
                        ColorBack0.name = string.Empty;
                        ABLoader.setItemIcon(ItemTextre0, mItemData.m_Icon);
                        // The frame sprite depends on quality, class value and item type, and the
                        // back sprite on quality alone.
                        ColorFrame0.spriteName = MailCell.frameNameFromQuality(mItemData.m_Quality, mItemData.m_ClassValue1, mItemData.m_Type);
                        ColorBack0.spriteName = UIGlobal.BGNameFromQuality(mItemData.m_Quality);
                    }
                    else
                    {
                        ItemAward0.SetActive(false);
                    }
                    if (mQuestData.m_Item2_Award > 0)
                    {
                        ItemData mItemData = DataTables.GetItemData(mQuestData.m_Item2_Award);
                        ColorBack1.name = string.Empty;
                        ABLoader.setItemIcon(ItemTextre1, mItemData.m_Icon);
                        ColorFrame1.spriteName = MailCell.frameNameFromQuality(mItemData.m_Quality, mItemData.m_ClassValue1, mItemData.m_Type);
                        ColorBack1.spriteName = UIGlobal.BGNameFromQuality(mItemData.m_Quality);
                    }
                    else
                    {
                        ItemAward1.SetActive(false);
                    }
                }
                else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 3)//任务条件满足并提交
                {
                    NameLabel.text = Global.GetString(mQuestData.m_CompletNpcName);
                    RenwuLabel.text = Global.GetErrorString("3000059");
                    DesLabel.text = string.Empty;
                    ExpLabel.text = "+" + mQuestData.m_Exp_Award.ToString();
                    // This branch re-activates each slot that has a reward, since an earlier call
                    // may have hidden it.
                    if (mQuestData.m_Item1_Award > 0)
                    {
                        ItemAward0.SetActive(true);
                        ItemData mItemData = DataTables.GetItemData(mQuestData.m_Item1_Award);
                        ColorBack0.name = string.Empty;
                        ABLoader.setItemIcon(ItemTextre0, mItemData.m_Icon);
                        ColorFrame0.spriteName = MailCell.frameNameFromQuality(mItemData.m_Quality, mItemData.m_ClassValue1, mItemData.m_Type);
                        ColorBack0.spriteName = UIGlobal.BGNameFromQuality(mItemData.m_Quality);
                    }
                    else
                    {
                        ItemAward0.SetActive(false);
                    }
                    if (mQuestData.m_Item2_Award > 0)
                    {
                        ItemAward1.SetActive(true);
                        ItemData mItemData = DataTables.GetItemData(mQuestData.m_Item2_Award);
                        ColorBack1.name = string.Empty;
                        ABLoader.setItemIcon(ItemTextre1, mItemData.m_Icon);
                        ColorFrame1.spriteName = MailCell.frameNameFromQuality(mItemData.m_Quality, mItemData.m_ClassValue1, mItemData.m_Type);
                        ColorBack1.spriteName = UIGlobal.BGNameFromQuality(mItemData.m_Quality);
                    }
                    else
                    {
                        ItemAward1.SetActive(false);
                    }
                }
            }
        }
        // Playing the text group forward with m_TextGroupForward true makes TextGroupFinished
        // unlock clicks once the award view is in place.
        m_TweenerList[3].PlayForward();
        m_TextGroupForward = true;
    }

    /// <summary>
    /// Runs when the top bar tween finishes. Only the Open state acts: it starts the background and
    /// the portrait on the side chosen by m_RightHeroPic.
    /// </summary>
    private void BlackTopFinished()
    {
        switch (m_State)
        {
            case TalkUIState.Open:
                if (m_RightHeroPic == true)
                {
                    TweenPosition pos = m_TweenerList[2].gameObject.GetComponent<TweenPosition>();
                    // With the portrait on the right, the background's start x is mirrored so that
                    // from.x is not greater than to.x. Example: from.x 300 and to.x 0 become
                    // from.x -300, so the slide comes from the other side. The close paths apply a
                    // matching rule for each side.
                    if (pos.from.x > pos.to.x)
                    {
                        pos.from.x = -pos.from.x;
                    }
                    m_TweenerList[2].PlayForward();
                    m_TweenerList[5].PlayForward();
                }
                else
                {
                    m_TweenerList[4].PlayForward();
                    m_TweenerList[2].PlayForward();
                }
                break;
            case TalkUIState.Show:
                break;
            case TalkUIState.Close:
                break;
        }
    }
    /// <summary>
    /// Registered for the bottom bar but does nothing, so the chain continues from BlackTopFinished
    /// alone.
    /// </summary>
    private void BlackBottomFinished()
    {

    }
    /// <summary>
    /// In Open the background has slid in, so the text group starts. In Close the background has
    /// slid out, so the panel undoes its global effects and destroys itself.
    /// </summary>
    private void TalkBackGroundFinished()
    {
        switch (m_State)
        {
            case TalkUIState.Open:
                m_TweenerList[3].PlayForward();
                break;
            case TalkUIState.Show:
                break;
            case TalkUIState.Close:
                m_TweenerList[0].PlayReverse();
                m_TweenerList[1].PlayReverse();
                PP_MenuOpenBlur blurcomponent = Camera.main.GetComponent<PP_MenuOpenBlur>();
                if (blurcomponent != null)
                {
                    blurcomponent._enabled = false;
                }

                if (UIMainCity.Active != null)
                {
                    UIMainCity.Active.ShowButtonList();
                }

                // Maps the quest kept by BtnClick to a tutorial step shown after the dialogue
                // closes; each fixed ID is checked in turn.
                if (QuestID == 1)
                {
                    TutorialManager.showStep(215);
                }
                if (QuestID == 2)
                { 
                    TutorialManager.showStep(308);
                }
                if (QuestID == 3)
                {
                    TutorialManager.showStep(315);
                }
                if (QuestID == 901)
                {
                    TutorialManager.showStep(710);
                }
                if (QuestID == 6)
                {
                    TutorialManager.showStep(1000);
                }
                if (QuestID == 7)
                {
                    TutorialManager.showStep(1180);
                }
                if (QuestID == 902)
                {
                    // For quest 902 the tutorial is first moved to step 1201 when its current step
                    // is lower, and then that step is shown.
                    if (TutorialManager.currentStep < 1201)
                    {
                        TutorialManager.setStep(1201,true);
                    }
                    TutorialManager.showStep(1201);
                }
                // Unity removes the object at the end of the frame; clearing Active lets other
                // code see that no dialogue is open.
                Destroy(gameObject);
                Active = null;
                break;
        }
    }

    /// <summary>
    /// The hub of the chain. In Open, the first appearance has finished, so the state moves to Show
    /// and clicks unlock. In Show, a forward finish unlocks clicks, while a reverse finish refills
    /// the next entry and may open the award view. In Close, the background and the current
    /// portrait are sent back out.
    /// </summary>
    private void TextGroupFinished()
    {
        switch (m_State)
        {
            case TalkUIState.Open:
                m_State = TalkUIState.Show;
                m_IsButtonCanBeClick = true;
                break;
            case TalkUIState.Show:
                if (m_TextGroupForward)
                {
                    m_IsButtonCanBeClick = true;
                }
                if (m_TextGroupForward == false)
                {
                    SetTextGroupWhenNextStep();
                    if (b_IsCanShowAwardInfo)
                    {
                        ChangeStepMissionAnimationBegin();
                        b_IsCanShowAwardInfo = false;
                    }
                }
                break;
            case TalkUIState.Close:
                if (m_RightHeroPic == true)
                {
                    // A UITweener turns its own component off when it stops playing. The reverse
                    // therefore starts only on tweens that are idle, and a tween already running
                    // is left alone.
                    if (!m_TweenerList[2].enabled)
                    {
                        TweenPosition pos = m_TweenerList[2].gameObject.GetComponent<TweenPosition>();
                        // Right side: from.x is made not greater than to.x, the same rule
                        // BlackTopFinished uses.
                        if (pos.from.x > pos.to.x)
                        {
                            pos.from.x = -pos.from.x;
                        }
                        m_TweenerList[2].PlayReverse();
                    }
                    if (!m_TweenerList[5].enabled)
                    {
                        m_TweenerList[5].PlayReverse();
                    }
                }
                else
                {
                    if (!m_TweenerList[2].enabled)
                    {
                        TweenPosition pos = m_TweenerList[2].gameObject.GetComponent<TweenPosition>();
                        // Left side: from.x is made not less than to.x, the opposite of the
                        // right-side rule.
                        if (pos.from.x < pos.to.x)
                        {
                            pos.from.x = -pos.from.x;
                        }
                        m_TweenerList[2].PlayReverse();
                    }
                    if (!m_TweenerList[4].enabled)
                    {
                        m_TweenerList[4].PlayReverse();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Only in Show and only after the portrait faded out for a step change (m_HeroPicForward
    /// false) is the next portrait loaded; forward finishes change nothing.
    /// </summary>
    private void LeftHeroPicFinished()
    {
        switch (m_State)
        {
            case TalkUIState.Open:
                break;
            case TalkUIState.Show:
                if (m_HeroPicForward == false)
                {
                    SetHeroPicWhenNextStep();
                }
                break;
            case TalkUIState.Close:
                break;
        }
    }
    /// <summary>
    /// Same rule as LeftHeroPicFinished, for the right portrait tween.
    /// </summary>
    private void RightHeroPicFinished()
    {
        switch (m_State)
        {
            case TalkUIState.Open:
                break;
            case TalkUIState.Show:
                if (m_HeroPicForward == false)
                {
                    SetHeroPicWhenNextStep();
                }
                break;
            case TalkUIState.Close:
                break;
        }
    }

    //用于创建时设置所属NPC
    public void SetNpc(NpcNormal Npc)
    {
        // A null NPC is ignored and the previous value stays.
        if (Npc != null)
        {
            m_NPC = Npc;
        }
    }

    //用于创建时设置TalkGroup对象信息
    public void SetTalkGroupData(TalkGroupData GroupData)      //开始
    {
        // Hides the tutorial camera while the dialogue is up.
        if (TutorialManager.isActive)
        {
            TutorialManager.Instance.tutorialCam.gameObject.SetActive(false);
        }

        // These checks read GroupData.m_ID before the null test below, so the argument must not be
        // null. Each fixed group ID finishes one tutorial step when that group is opened.
        if (GroupData.m_ID == 10011)
        {
            TutorialManager.finishStep(200,false);
        }

        if (GroupData.m_ID == 910002)
        {
            TutorialManager.finishStep(201,false);
        }

        if (GroupData.m_ID == 10019)
        {
            TutorialManager.finishStep(304, false);
        }
        if (GroupData.m_ID == 10021)
        {
            TutorialManager.finishStep(307, false);
        }
        if (GroupData.m_ID == 10039)
        {
            TutorialManager.finishStep(700, false);
        }
        if (GroupData.m_ID == 910001)
        {
            TutorialManager.finishStep(710, false);
        }
        if (GroupData.m_ID == 19019)
        {
            TutorialManager.finishStep(805, false);
        }
        if (GroupData.m_ID == 10049)
        {
            TutorialManager.finishStep(906, false);
        }
        if (GroupData.m_ID == 10059)
        {
            TutorialManager.finishStep(1050, false);
        }
        if (GroupData.m_ID == 10069)
        {
            TutorialManager.finishStep(1100, false);
        }
        if (GroupData.m_ID == 10079)
        {
            TutorialManager.finishStep(1200, false);
        }
        if (GroupData.m_ID == 910004)
        {
            TutorialManager.finishStep(1201, false);
        }


        if (GroupData != null)
        {
            m_GroupData = GroupData;
        }
        // The step resets even when no group was stored, so the next fill starts at the first
        // entry.
        NowStep = 0;
    }

    //用于点击button或者创建时的状态改变
    public void StartSetUIInfo()          
    {
        // When NowStep is out of range, for example with an empty list, only the red points below
        // are refreshed.
        if (m_GroupData.m_TalkDataIDList.Count > NowStep)
        {
            TalkDataData mtalk = DataTables.GetTalkDataData(m_GroupData.m_TalkDataIDList[NowStep]);

            // The portrait loads asynchronously into RoleTextureRight, and the callback then
            // copies that texture to RoleTextureLeft. Both sides hold the same picture, and
            // SetHeroPicWhenNextStep chooses which UITexture is enabled.
            if (mtalk.m_Pic != null)
            {
                ABLoader task = new ABLoader();
                StartCoroutine(task.loadRolePic(mtalk.m_Pic, (ABLoader l, UITexture tex) =>
                {
                    tex.mainTexture = l.loadedTexture;
                    RoleTextureLeft.mainTexture = RoleTextureRight.mainTexture;
                }
                , RoleTextureRight));
            }

            RoleName.gameObject.SetActive(true);
            RoleName.text = Global.GetString(mtalk.m_Name);
            TalkText.gameObject.SetActive(true);
            TalkText.text = Global.GetString(mtalk.m_Dialogue);

            // A button shows only when the entry has both a name ID above 0 and a sprite name. The
            // sprite name goes to the UIButton's normal sprite and to ButtonTexture1, which
            // BtnClick later uses as the action key.
            if (mtalk.m_ButtonName1 > 0 && mtalk.m_ButtonPic1 != null)
            {
                m_FunctionButton[0].SetActive(true);
                m_FunctionButton[0].GetComponent<UIButton>().normalSprite = mtalk.m_ButtonPic1;
                ButtonTexture1.spriteName = mtalk.m_ButtonPic1;
                ButtonText1.text = Global.GetString(mtalk.m_ButtonName1);
            }
            else
            {
                if (m_FunctionButton[0] != null)
                {
                    m_FunctionButton[0].SetActive(false);
                }
            }

            if (mtalk.m_ButtonName2 > 0 && mtalk.m_ButtonPic2 != null)
            {
                m_FunctionButton[1].SetActive(true);
                m_FunctionButton[1].GetComponent<UIButton>().normalSprite = mtalk.m_ButtonPic2;
                ButtonTexture2.spriteName = mtalk.m_ButtonPic2;
                ButtonText2.text = Global.GetString(mtalk.m_ButtonName2);
            }
            else
            {
                if (m_FunctionButton[1] != null)
                {
                    m_FunctionButton[1].SetActive(false);
                }
            }

            if (mtalk.m_ButtonName3 > 0 && mtalk.m_ButtonPic3 != null)
            {
                m_FunctionButton[2].SetActive(true);
                m_FunctionButton[2].GetComponent<UIButton>().normalSprite = mtalk.m_ButtonPic3;
                ButtonTexture3.spriteName = mtalk.m_ButtonPic3;
                ButtonText3.text = Global.GetString(mtalk.m_ButtonName3);
            }
            else
            {
                if (m_FunctionButton[2] != null)
                {
                    m_FunctionButton[2].SetActive(false);
                }
            }

            // A zero m_IsRight leaves the current side unchanged.
            if (mtalk.m_IsRight > 0)
            {
                m_RightHeroPic = true;
            }

            // The text goes to the side opposite the portrait.
            if (m_RightHeroPic)
            {
                m_TweenerList[3].gameObject.transform.position = TalkTextLeft.position;
            }
            else
            {
                m_TweenerList[3].gameObject.transform.position = TalkTextRight.position;
            }
        }

        // These run even when NowStep is out of range; each one checks which sprite names are
        // shown before touching a red point.
        setTrialRedPoint();
        setArenaRedPoint();
        setWarRedPoint();
    }
    /// <summary>
    /// Returns at once when Global.LevelAndPassNoMsg returns false for the arena open level and
    /// pass. Otherwise it lights the right point only while ButtonTexture1 shows an ArenaBattle
    /// sprite and fights remain.
    /// </summary>
    void setArenaRedPoint()
    {
        if (!Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenPass))
        {
            return;
        }

        if (ButtonTexture1.spriteName.Contains("ArenaBattle"))
        {
            bool isRedPoint = false;
            // Uses Arena.info while an Arena instance exists, and the player record otherwise.
            // Example: 3 fights remaining lights the right point, and 0 turns it off.
            if (Arena.Instance != null)
            {
                if (Arena.info.fightsRemaining > 0)
                {
                    isRedPoint = true;
                }
            }
            else
            {
                ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                if (player.m_fightsRemaining > 0)
                {
                    isRedPoint = true;
                }
            }

            if (m_rightRedPoint != null)
                m_rightRedPoint.SetActive(isRedPoint);
        }
    }
    /// <summary>
    /// Acts only when ButtonTexture1 contains Trial. It tries each condition in order and skips the
    /// rest once one lights the left point: the first login flag with no expedition finished,
    /// remaining expedition runs, an unclaimed box, then the boss fight.
    /// </summary>
    public void setWarRedPoint()
    {
        if (ButtonTexture1.spriteName.Contains("Trial"))
        {
            ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            bool isRedPoint = false;

            int expeditionLoginRedPoint = player.m_ExpeditionLoginRedPointState;
            int expeditionFinishCount = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionFinishCount;
            if (expeditionFinishCount == 0 && expeditionLoginRedPoint == 1)
                isRedPoint = true;

            if (expeditionFinishCount > 0 && !isRedPoint)
            {
                if (player != null && player.m_teamLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionOpenLevel)
                {
                    // Example: a max of 3, 1 bought and 2 finished gives 3 + 1 - 2 = 2 runs left,
                    // so the point lights.
                    if (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes - ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionFinishCount > 0)
                    {
                        isRedPoint = true;
                    }

                    if (!isRedPoint)
                    {
                        List<short> status = WarExpedition.m_WarExpeditionInfo.m_nBoxStatus;
                        // The box status list must hold at least RESPECTIVELYBOX_COUNT entries.
                        for (int i = 0; i < (int)UIGlobal.WarExpeditionConsatns.RESPECTIVELYBOX_COUNT; i++)
                        {
                            if (status[i] == (short)(UIGlobal.WarExpeditionConsatns.RESPECTIVELYBOX_NOTRECEIVE))
                            {
                                isRedPoint = true;
                                break;
                            }
                        }
                    }
                }
            }


            if (!isRedPoint)
            {
                //遮天之战
                if (player.m_teamLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BossFightOpenLevel)
                {
                    short bosstype = ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Type;
                    int bossparams = ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Params;
                    // Boss type 1 with params 1 lights the point, as does any type 2, or type 0
                    // while the server boss is open with attacks left.
                    if ((bosstype == 1 && bossparams == 1) || bosstype == 2)
                    {
                        isRedPoint = true;
                    }
                    else if (bosstype == 0 && ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_isOpen == 1 && ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes > 0)
                        isRedPoint = true;
                }

            }

            if (m_leftRedPoint != null)
                m_leftRedPoint.SetActive(isRedPoint);
        }
    }
    /// <summary>
    /// Two checks, one per sprite. NewChallenge on ButtonTexture1 looks at trial types with typeID
    /// 10000 or above and drives the right point. Trial on ButtonTexture2 looks at types below
    /// 10000 and drives the middle point.
    /// </summary>
    void setTrialRedPoint()
    {
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;

        if (ButtonTexture1.spriteName.Contains("NewChallenge"))
        {
            // Returning here also skips the ButtonTexture2 check below.
            if (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengeLevel> player.m_teamLevel)
            {
                return;
            }

            bool isRedPoint = false;
            for (int typeIndex = 0; typeIndex < ClientDataManager.CurrNewPlayerData.m_sAllTrail.Count; ++typeIndex)
            {
                for (int levelIndex = 0; levelIndex < ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList.Count; levelIndex++)
                {
                    // A type below 10000 breaks out on its first level, so the whole type is
                    // skipped. The second check splits on the same value the other way.
                    if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].typeID < 10000)
                    {
                        break;
                    }
                    // A level counts only with openStatus 2, a level limit not above the team
                    // level, and todayTime above 0. The first such level lights the point and ends
                    // both loops.
                    if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList[levelIndex].openStatus != 2)
                    {
                        continue;
                    }

                    if ((int)ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList[levelIndex].tableData.m_LevelLimit>player.m_teamLevel)
                    {
                        continue;
                    }

                    int todayTime = 0;
                    todayTime = ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList[levelIndex].todayTime;
                    if (todayTime > 0)
                    {
                        isRedPoint = true;
                        break;
                    }

                }
                if (isRedPoint)
                {
                    break;
                }
            }

            if (m_rightRedPoint != null)
                m_rightRedPoint.SetActive(isRedPoint);
        }

        // Same level rules as above, applied to types below 10000 and shown on the middle point.
        if (ButtonTexture2.spriteName.Contains("Trial"))
        {
            if (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialLevel> player.m_teamLevel)
            {
                return;
            }

            bool isRedPoint = false;
            for (int typeIndex = 0; typeIndex < ClientDataManager.CurrNewPlayerData.m_sAllTrail.Count; ++typeIndex)
            {
                for (int levelIndex = 0; levelIndex < ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList.Count; levelIndex++)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].typeID >= 10000)
                    {
                        break;
                    }
                    if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList[levelIndex].openStatus != 2)
                    {
                        continue;
                    }

                    if ((int)ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList[levelIndex].tableData.m_LevelLimit > player.m_teamLevel)
                    {
                        continue;
                    }
                    int todayTime = 0;
                    todayTime = ClientDataManager.CurrNewPlayerData.m_sAllTrail[typeIndex].trialDataList[levelIndex].todayTime;
                    if (todayTime > 0)
                    {
                        isRedPoint = true;
                        break;
                    }

                }
                if (isRedPoint)
                {
                    break;
                }
            }

            if (m_MiddleRedPoint != null)
                m_MiddleRedPoint.SetActive(isRedPoint);
        }
    }

    //当点击下一步按钮的时候根据情况改变对话状态
    public bool NextStep()           //下一步
    {
        // Clicks are locked first so only one step change runs at a time. Example: with three
        // entries and NowStep 2, NowStep becomes 3 and the result is false, which BtnClick treats
        // as the end of the group.
        m_IsButtonCanBeClick = false;
        NowStep++;
        if (m_GroupData.m_TalkDataIDList.Count > NowStep)
        {
            return true;
        }

        return false;
    }
    public void ChangeStepAnimationBegin()  //改变动画（可复用动画）
    {
        // NowStep is at least 1 here because NextStep has just returned true.
        int NowTalkID = (int)m_GroupData.m_TalkDataIDList[NowStep];
        int BefTalkID = (int)m_GroupData.m_TalkDataIDList[NowStep-1];
        TalkDataData mNowTalk = DataTables.GetTalkDataData(NowTalkID);
        TalkDataData mBefTalk = DataTables.GetTalkDataData(BefTalkID);

        // The portrait fades out only when the new entry has a picture and is a different entry
        // object from the previous one. Its finished callback then loads the new picture.
        if (mNowTalk.m_Pic != null && mBefTalk != null && mNowTalk!=mBefTalk)
        {
            m_HeroPicForward = false;
            if (m_RightHeroPic)
            {
                m_TweenerList[5].PlayReverse();
            }
            else
            {
                m_TweenerList[4].PlayReverse();
            }
        }
        // The side flips when the two entries disagree on m_IsRight, so the text position and
        // portrait chosen later follow the new speaker.
        if (mNowTalk.m_IsRight != mBefTalk.m_IsRight)
        {
            if (m_RightHeroPic)
            {
                m_RightHeroPic = false;
            }
            else
            {
                m_RightHeroPic = true;
            }
        }
        // Fades the text out; TextGroupFinished then refills it through SetTextGroupWhenNextStep.
        m_TweenerList[3].PlayReverse();//文字组淡入淡出
        m_TextGroupForward = false;
    }

    public void SetTextGroupWhenNextStep()   //下一步按钮点击之后重置下一步信息
    {
        // In range, it re-shows objects and refills name, text and buttons before fading the text
        // in. Out of range, as on the award path after the last entry, it only repositions and
        // fades the text group in, so the award view appears on the same tween.
        if (NowStep < m_GroupData.m_TalkDataIDList.Count)
        {
            // Only the first two entries come back, so the list needs at least two.
            for (int i = 0; i < 2; i++)
            {
                m_VisiableObject[i].VisObject.SetActive(true);

            }
            TalkDataData mtalk = DataTables.GetTalkDataData(m_GroupData.m_TalkDataIDList[NowStep]);

            RoleName.text = Global.GetString(mtalk.m_Name);
            TalkText.text = Global.GetString(mtalk.m_Dialogue);

            if (mtalk.m_ButtonName1 > 0 && mtalk.m_ButtonPic1 != null)
            {
                m_FunctionButton[0].SetActive(true);
                m_FunctionButton[0].GetComponent<UIButton>().normalSprite = mtalk.m_ButtonPic1;
                ButtonTexture1.spriteName = mtalk.m_ButtonPic1;
                ButtonText1.text = Global.GetString(mtalk.m_ButtonName1);
            }
            else
            {
                if (m_FunctionButton[0] != null)
                {
                    m_FunctionButton[0].SetActive(false);
                }
            }

            if (mtalk.m_ButtonName2 > 0 && mtalk.m_ButtonPic2 != null)
            {
                m_FunctionButton[1].SetActive(true);
                m_FunctionButton[1].GetComponent<UIButton>().normalSprite = mtalk.m_ButtonPic2;
                ButtonTexture2.spriteName = mtalk.m_ButtonPic2;
                ButtonText2.text = Global.GetString(mtalk.m_ButtonName2);
            }
            else
            {
                if (m_FunctionButton[1] != null)
                {
                    m_FunctionButton[1].SetActive(false);
                }
            }

            if (mtalk.m_ButtonName3 > 0 && mtalk.m_ButtonPic3 != null)
            {
                m_FunctionButton[2].SetActive(true);
                m_FunctionButton[2].GetComponent<UIButton>().normalSprite = mtalk.m_ButtonPic3;
                ButtonTexture3.spriteName = mtalk.m_ButtonPic3;
                ButtonText3.text = Global.GetString(mtalk.m_ButtonName3);
            }
            else
            {
                if (m_FunctionButton[2] != null)
                {
                    m_FunctionButton[2].SetActive(false);
                }
            }

            if (m_RightHeroPic)
            {
                m_TweenerList[3].gameObject.transform.position = TalkTextLeft.position;
            }
            else
            {
                m_TweenerList[3].gameObject.transform.position = TalkTextRight.position;
            }
            m_TweenerList[3].PlayForward();
            m_TextGroupForward = true;
        }
        else
        {
            if (m_RightHeroPic)
            {
                m_TweenerList[3].gameObject.transform.position = TalkTextLeft.position;
            }
            else
            {
                m_TweenerList[3].gameObject.transform.position = TalkTextRight.position;
            }
            m_TweenerList[3].PlayForward();
            m_TextGroupForward = true;
        }
    }
    public void SetHeroPicWhenNextStep()     //下一步按钮前立绘的改变
    {
        // Out of range, the portraits are left as they are.
        if (NowStep < m_GroupData.m_TalkDataIDList.Count)
        {
            TalkDataData mtalk = DataTables.GetTalkDataData(m_GroupData.m_TalkDataIDList[NowStep]);
            if (mtalk.m_Pic != null)
            {
                ABLoader task = new ABLoader();
                StartCoroutine(task.loadRolePic(mtalk.m_Pic, (ABLoader l, UITexture tex) =>
                {
                    tex.mainTexture = l.loadedTexture;
                    RoleTextureLeft.mainTexture = RoleTextureRight.mainTexture;
                }
                , RoleTextureRight));
            }

            m_HeroPicForward = true;
            // The side comes from this entry's own m_IsRight, not from m_RightHeroPic. The other
            // portrait's UITexture is disabled so only one shows.
            if (mtalk.m_IsRight > 0)
            {
                m_TweenerList[4].gameObject.GetComponent<UITexture>().enabled = false;
                m_TweenerList[5].gameObject.GetComponent<UITexture>().enabled = true;
                m_TweenerList[5].PlayForward();
            }
            else
            {
                m_TweenerList[5].gameObject.GetComponent<UITexture>().enabled = false;
                m_TweenerList[4].gameObject.GetComponent<UITexture>().enabled = true;
                m_TweenerList[4].PlayForward();
            }
        }
    }

    /// <summary>
    /// Dispatches on a sprite name, and a name with no branch does nothing. Most branches first
    /// call Global.LevelAndPass and return without changing the panel when it returns true;
    /// DiamondShop and HeroShop instead return when Global.LevelAndVip or Global.LevelPass returns
    /// false. A branch that passes reverses the text group, removes the panel and opens its target.
    /// </summary>
    private void ClickFunctionButton(string name)
    {
        if (name == "Recruit")
        {
            // Recruit marks Close so that Update runs the delayed close. It also needs
            // MainCityScene.Active to store the return position before loading RecruitScene.
            TutorialManager.finishStep(202, false);
            m_TweenerList[3].PlayReverse();
            m_State = TalkUIState.Close;
            MainCityScene.Active.MarkLastPosition();
            LoadScene.GotoScene("RecruitScene", false);
        }
        else if (name == "War")
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TalentPass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            // Destroying here removes the panel without the closing chain. The close work in
            // TalkBackGroundFinished (blur off, button list, tutorial steps) is not run from this
            // branch.
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.OpenPanel((int)UIPanelType.TribulationPanel, true, false);
            }
        }
        else if (name == "Trial")
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialPass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.OpenPanel((int)UIPanelType.TrialPanel, true, false);
            }
        }
        else if (name == "NewChallenge")
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengeLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengePass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.OpenPanel((int)UIPanelType.ChallengePanel, true, false);
            }
        }
        else if (name == "EquipCompose")
        {
            TutorialManager.finishStep(701, true);
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_equipStrengthLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_equipStrengthPass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.OpenPanel((int)UIPanelType.EquipCompositionPanel, true, false);
                if (SecretShop.Active != null)
                {
                    // Sets the shop's flag, which IsCanDestryQuestAndTalk clears again.
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                if (!Application.loadedLevelName.Contains("Dynamic"))
                {
                    UIMainCity.Active.HideButtonList();
                }
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "BaseShop")
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenPass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            // BaseShop closes through SpecialCloseQueatAndTalk, which also turns off the blur.
            SpecialCloseQueatAndTalk();

            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.createPanel((int)UIPanelType.SecretShopPanel);
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                // The shop type is stored on the panel and then sent in the shop info request.
                SecretShop.Active.m_ShopType = (int)C2S.ShopType.BASE_SHOP;

                CXMjlmShopInfo send = new CXMjlmShopInfo();
                send.m_ShopType = SecretShop.Active.m_ShopType;
                send.SetHeaderData();
                ClientDataManager.SendGamePacket(send);

                // When the ShopTopIcon preference is missing or 1, it is set to 0 and the top icon
                // is recalculated without its animation; a stored 0 changes nothing.
                if (PlayerPrefs.HasKey("ShopTopIcon"))
                {
                    if (PlayerPrefs.GetInt("ShopTopIcon") == 1)
                    {
                        PlayerPrefs.SetInt("ShopTopIcon", 0);
                        TopIconScaleGoods.IsShowingAnimate = false;
                        TopIconScaleGoods.recalculateTopIcon();
                    }
                }
                else
                {
                    TopIconScaleGoods.IsShowingAnimate = false;
                    TopIconScaleGoods.recalculateTopIcon();
                    PlayerPrefs.SetInt("ShopTopIcon", 0);
                }
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "ArenaBattle")
        {
            // ArenaBattle has no unlock check here. It finishes tutorial step 1204 and requests
            // arena info.
            TutorialManager.finishStep(1204, true);

            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                ArenaInfo.infoRequest(true);
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                if (!Application.loadedLevelName.Contains("Dynamic"))
                {
                    UIMainCity.Active.HideButtonList();
                }
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "ArenaLadder")
        {
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                // The button list is hidden when the ranking panel opens. The flags below leave
                // only the arena message flag true, and the arena tab is selected before the
                // ranking request.
                if (UIPanelManager.Active.OpenPanel((int)UIPanelType.PlayerRankingPanel, true, false))
                {
                    UIMainCity.Active.HideButtonList();
                }
                Ranking.openPanelRequest = true;
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                if (!Application.loadedLevelName.Contains("Dynamic"))
                {
                    UIMainCity.Active.HideButtonList();
                }
                if (UIMainCity.Active != null)
                {
                    UIMainCity.Active.isArenaSendMsg = true;
                    UIMainCity.Active.isPlayerSendMsg = false;
                    UIMainCity.Active.isGuildSendMsg = false;
                    UIMainCity.Active.isRoleSendMsg = false;
                }
                if (Ranking.Instance != null)
                {
                    Ranking.Instance.m_ArenaButton.GetComponent<UIToggle>().value = true;
                    Ranking.Instance.m_MyCurrState = Ranking.RankPanelState.Arena;
                }
                Ranking.getRankRequest();
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "ArenaShop")
        {
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.createPanel((int)UIPanelType.SecretShopPanel);
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                SecretShop.Active.m_ShopType = (int)C2S.ShopType.ARENA;

                CXMjlmShopInfo send = new CXMjlmShopInfo();
                send.m_ShopType = SecretShop.Active.m_ShopType;
                send.SetHeaderData();
                ClientDataManager.SendGamePacket(send);
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "NewFuMo___")
        {
            // "NewFuMo___" is a separate key from "NewFuMo": this one opens the shop panel in
            // MICROELEMENT mode behind the shop unlock check, while the other opens
            // FamilyIkePanel.
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenPass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.createPanel((int)UIPanelType.SecretShopPanel);
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                SecretShop.Active.m_ShopType = (int)C2S.ShopType.MICROELEMENT;

                CXMjlmShopInfo send = new CXMjlmShopInfo();
                send.m_ShopType = SecretShop.Active.m_ShopType;
                send.SetHeaderData();
                ClientDataManager.SendGamePacket(send);
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "DiamondShop")
        {
            // The gate here checks team level and VIP level together through Global.LevelAndVip.
            if (!Global.LevelAndVip(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopTeamLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopVipLevel))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.createPanel((int)UIPanelType.SecretShopPanel);
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                SecretShop.Active.m_ShopType = (int)C2S.ShopType.DIAMOND;

                CXMjlmShopInfo send = new CXMjlmShopInfo();
                send.m_ShopType = SecretShop.Active.m_ShopType;
                send.SetHeaderData();
                ClientDataManager.SendGamePacket(send);
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "NewFuMo")
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefineLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefinePass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.OpenPanel((int)UIPanelType.FamilyIkePanel, true, false);

                if (!Application.loadedLevelName.Contains("Dynamic"))
                {
                    UIMainCity.Active.HideButtonList();
                }
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "Artifact")
        {
            if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ArtifactLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ArtifactPass))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            Active = null;
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.OpenPanel((int)UIPanelType.ArtifactPanel, true, false);

                if (!Application.loadedLevelName.Contains("Dynamic"))
                {
                    UIMainCity.Active.HideButtonList();
                }
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
        else if (name == "HeroShop")
        {
            // The gate checks only m_HeroDebrisLevel through Global.LevelPass.
            if (!Global.LevelPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_HeroDebrisLevel))
            {
                return;
            }
            m_TweenerList[3].PlayReverse();
            Destroy(gameObject);
            if (UIPanelManager.Active)
            {
                UIPanelManager.Active.createPanel((int)UIPanelType.SecretShopPanel);
                if (SecretShop.Active != null)
                {
                    SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                }
                SecretShop.Active.m_ShopType = (int)C2S.ShopType.HERO_SHOP;

                CXMjlmShopInfo send = new CXMjlmShopInfo();
                send.m_ShopType = SecretShop.Active.m_ShopType;
                send.SetHeaderData();
                ClientDataManager.SendGamePacket(send);
            }
            else
            {
                Debug.Log("this panel is not exist!");
            }
        }
    }

    //根据Quest设置任务状态
    public void SetQuestAndTalkInfo()
    {
        // Restarts the dialogue with the accept talk group of the first type-0 quest whose status
        // is NOT_COMPLETED. If there is none, nothing changes. Resetting CanCloseLiucheng below
        // means the next end of group shows the award view again before any packet is sent.
        TalkGroupData mTalkGroupData=null;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            QuestData mQuestData = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
            if (mQuestData == null)
            {
                continue;
            }
            if (mQuestData.m_Type == 0)
            {
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == (int)TaskStatus.NOT_COMPLETED)
                {
                    mTalkGroupData = DataTables.GetTalkGroupData(mQuestData.m_AcceptTalkGroup);
                    break;
                }
            }
        }

        if (mTalkGroupData == null)
        {
            return;
        }

        SetTalkGroupData(mTalkGroupData);
        StartSetUIInfo();
        // StartSetUIInfo only fills widgets, so the text group is faded in here; its finish
        // unlocks clicks.
        m_TweenerList[3].PlayForward();
        m_TextGroupForward = true;
        CanCloseLiucheng = false;
    }



    /// <summary>
    /// Destroys the panel at once without any tweens and clears the shop's flag. SecretShop.Active
    /// must exist, since its flag is written without a check.
    /// </summary>
    public void IsCanDestryQuestAndTalk()
    {
        m_State = TalkUIState.Close;
        Active = null;
        SecretShop.Active.b_IsCanDestryQuestAndTalk = false;
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Starts the reverse tweens and turns off the blur, but destroys the object in the same call.
    /// Unity removes it at the end of the frame, so the tweens do not finish,
    /// TalkBackGroundFinished does not run, and Active is left as it is.
    /// </summary>
    private void SpecialCloseQueatAndTalk()
    {
        m_TweenerList[0].PlayReverse();
        m_TweenerList[1].PlayReverse();
        PP_MenuOpenBlur blurcomponent = Camera.main.GetComponent<PP_MenuOpenBlur>();
        if (blurcomponent != null)
        {
            blurcomponent._enabled = false;
        }
        // The chosen portrait is reversed here and again in the block below; both calls target the
        // same tween.
        if (m_RightHeroPic == true)
        {
            m_TweenerList[5].PlayReverse();
        }
        else
        {
            m_TweenerList[4].PlayReverse();
        }
        if (m_RightHeroPic == true)
        {
            TweenPosition pos = m_TweenerList[2].gameObject.GetComponent<TweenPosition>();
            if (pos.from.x > pos.to.x)
            {
                pos.from.x = -pos.from.x;
            }
            m_TweenerList[2].PlayReverse();
            m_TweenerList[5].PlayReverse();
        }
        else
        {
            TweenPosition pos = m_TweenerList[2].gameObject.GetComponent<TweenPosition>();
            if (pos.from.x < pos.to.x)
            {
                pos.from.x = -pos.from.x;
            }
            m_TweenerList[2].PlayReverse();
            m_TweenerList[4].PlayReverse();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Public entry for closing. The background's reverse finish runs TalkBackGroundFinished, which
    /// destroys the panel, and Update also schedules the delayed background reverse while the state
    /// is Close.
    /// </summary>
    public void Close()
    {
        CanCloseLiucheng = false;
        m_TweenerList[3].PlayReverse();
        m_State = TalkUIState.Close;
        m_TweenerList[4].PlayReverse();
        m_TweenerList[5].PlayReverse();
        m_TweenerList[2].PlayReverse();
        ReceiveAndAwards.SetActive(false);
    }

    /// <summary>
    /// UIEventListener passes true on press and false on release. A press shows the reward tooltip
    /// and a release closes it.
    /// </summary>
    private void Press(GameObject ItemObj, bool IsOver)
    {
        // Example: "ItemAward1" becomes "1", so No is 1 and the second reward is used.
        int No = int.Parse(ItemObj.name.Replace("ItemAward", string.Empty));
        if (IsOver)
        {
            // Each type-0 quest whose reward in that slot has item data calls ShowTips again, so
            // with several matching quests the last one's tooltip stays.
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
            {
                QuestData mQuestData=DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                if (mQuestData.m_Type != 0)
                {
                    continue;
                }
                ItemData mItemData = null;
                if (No == 0)
                {
                    mItemData=DataTables.GetItemData(mQuestData.m_Item1_Award);
                }
                else if (No == 1)
                {
                    mItemData = DataTables.GetItemData(mQuestData.m_Item2_Award);
                }
                if (null == mItemData)
                    continue;
                ItemToolTips.Active.ShowTips(ItemObj, mItemData);
            }
        }
        else
            ItemToolTips.Active.Close();
    }
}
