/*
 * NPC that alternates between standing idle for a random time (5 to 10 seconds by default) and
 * playing an idle_2 action; its MOVE state only issues StayIdle and never sets a destination.
 * Every state update it also refreshes an icon above its head from the player's quest list.
 * TalkBegine opens a 3D quest-and-talk UI for it, picking the talk group from the first type 0
 * quest whose status and NPC index match the scene's current NPC. m_NormalTalkID starts at -1,
 * which TalkBegine treats as having no talk, until something such as NpcTalkArenaText or
 * NpcTalkShopText sets it.
 */
using UnityEngine;

public class NpcNormal : NpcBase
{
    public float m_timer = 0;
    /// <summary>
    /// Random stand time rolled on each entry into MOVE; when m_timer reaches it the NPC enters
    /// IDLE_2.
    /// </summary>
    public float m_moveDelayTime = 0.0f;
    public float MinMoveDelayTime = 5.0f;
    public float MaxMoveDelayTime = 10.0f;
    public string Idle2ActionName = "idle_2";

    //TopIcon 处理
    public enum TopIconIndex
    {
        NONE ,
        GanTanHao ,
        WenHao ,
    }
    public GameObject m_TopIconPrefab;
    /// <summary>
    /// Records which icon prefab is loaded, so the refresh can leave an icon of the same kind in
    /// place instead of re-creating it.
    /// </summary>
    private TopIconIndex m_TopIconPrefabIndex = TopIconIndex.NONE;
    /// <summary>
    /// The icon instance parented under this NPC; the quest refresh destroys and replaces it.
    /// </summary>
    protected GameObject m_TopIconObj;

    //每个NPC 单击事件
    private GameObject m_TalkUIObj;
    /// <summary>
    /// Compared with the NPCObj entries of UIMainCity's m_NPCTalk list to decide whether a quest
    /// belongs to this NPC.
    /// </summary>
    public GameObject m_GameNpcObject;
    /// <summary>
    /// Must be above zero for TalkBegine to open the talk UI.
    /// </summary>
    public int m_NormalTalkID = -1;
    public string m_BeClickedSound = null;
    private const int ARENA_TALK_ID = -5;

    //<单例>
    public static NpcNormal Active = null;
    /// <summary>
    /// Only the first NpcNormal to wake becomes Active; later ones leave it as it is.
    /// </summary>
    void Awake()
    {
        if (Active == null)
            Active = this;
    }

    public override void BeginState(Npc_State state)
    {
        //生成NPC头上标识
        if (m_currState == Npc_State.BORN && m_TopIconPrefab != null)
        {
            m_TopIconObj = Instantiate(m_TopIconPrefab) as GameObject;
            m_TopIconObj.transform.parent = transform;
            // Example: agent height 1.8 and a prefab local y of 0.5 put the icon at local (0, 2.3,
            // 0).
            m_TopIconObj.transform.localPosition = new Vector3(0, m_navMeshAgent.height + m_TopIconPrefab.transform.localPosition.y, 0);
        }

        if (m_currState == Npc_State.MOVE)
        {
            // Mirrors the base pattern: leaving MOVE suspends the movement manager and entering
            // MOVE resumes it.
            m_movementManager.Suspend();
        }
        if (state == Npc_State.BORN)
        {
            m_timer = 0.0f;
        }
        else if (state == Npc_State.MOVE)
        {
            m_timer = 0.0f;
            if (m_movementManager.m_isSuspended)
            {
                m_movementManager.Resume();
            }
            // Float Random.Range includes both ends; with the defaults the NPC stands 5 to 10
            // seconds before IDLE_2.
            m_moveDelayTime = Random.Range(MinMoveDelayTime, MaxMoveDelayTime);
            // MOVE in this class only stands idle; nothing here issues a move to a point.
            StayIdle();
        }
        else if (state == Npc_State.IDLE_2)
        {
            // The action manager's m_isPlaying is watched in UpdateState to return to MOVE once
            // this action ends.
            m_actionManager.CrossFade(Idle2ActionName);
        }
        m_currState = state;
    }


    public override void UpdateState()
    {
        if (m_currState == Npc_State.BORN)
        {
            // BeginState(MOVE) changes the state at once, so BORN lasts a single state update.
            BeginState(Npc_State.MOVE);
        }
        else if (m_currState == Npc_State.MOVE)
        {
            m_movementManager.MovementUpdate();

            if (m_movementManager.IsInMoveState(MovementManager.Movement.None) || m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
            {
                m_timer += Time.deltaTime;
                // m_timer is not reset here; the next BeginState(MOVE) clears it and rolls a new
                // wait.
                if (m_timer >= m_moveDelayTime)
                {
                    BeginState(Npc_State.IDLE_2);
                }
            }
        }
        else if (m_currState == Npc_State.IDLE_2)
        {
            //发呆结束继续移动
            if (!m_actionManager.m_isPlaying)
                BeginState(Npc_State.MOVE);
        }

        // Runs on every state update, whatever the state.
        NPCTopIconProfab();
    }

    //更新<TopIcon>
    private void NPCTopIconProfab()
    {
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
        {
            QuestData questdata = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);

            if (questdata == null)
                continue;


            bool isCurrNPC = false;
            if (questdata.m_Type == 0)
            {
                if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 1)  //接取
                {
                    // The upper-bound check keeps the index inside m_NPCTalk before its NPCObj is
                    // compared.
                    if (questdata.m_AcceptNpcIndex < UIMainCity.Active.m_NPCTalk.Count &&
                        UIMainCity.Active.m_NPCTalk[questdata.m_AcceptNpcIndex].NPCObj == m_GameNpcObject)
                    {
                        isCurrNPC = true;
                    }

                    if (isCurrNPC)
                    {
                        if (m_TopIconPrefab == null)
                        {
                            m_TopIconPrefab = (GameObject)Resources.Load("Effect/TopIcon/TopIcon_GanTanHao");
                            m_TopIconPrefabIndex = TopIconIndex.GanTanHao;
                            m_TopIconObj = Instantiate(m_TopIconPrefab) as GameObject;
                            m_TopIconObj.transform.parent = transform;
                            // Quest icons sit 0.2 higher than the icon placed by BeginState.
                            m_TopIconObj.transform.localPosition = new Vector3(0, m_navMeshAgent.height + m_TopIconPrefab.transform.localPosition.y + 0.2f, 0);
                        }
                        else
                        {
                            // GanTanHao is already shown, so nothing is replaced.
                            if (m_TopIconPrefabIndex == TopIconIndex.GanTanHao)
                                break;
                            // The old icon is destroyed before the new prefab is loaded and
                            // instantiated in its place.
                            DestroyImmediate(m_TopIconObj, true);
                            m_TopIconPrefab = (GameObject)Resources.Load("Effect/TopIcon/TopIcon_GanTanHao");
                            m_TopIconPrefabIndex = TopIconIndex.GanTanHao;
                            m_TopIconObj = Instantiate(m_TopIconPrefab) as GameObject;
                            m_TopIconObj.transform.parent = transform;
                            m_TopIconObj.transform.localPosition = new Vector3(0, m_navMeshAgent.height + m_TopIconPrefab.transform.localPosition.y + 0.2f, 0); 

                        }
                    }
                    // The first status 1 quest ends the scan whether or not it belongs to this
                    // NPC.
                    break;
                }
                else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 2) //追踪
                {

                    if (questdata.m_AcceptNpcIndex < UIMainCity.Active.m_NPCTalk.Count &&
                        UIMainCity.Active.m_NPCTalk[questdata.m_AcceptNpcIndex].NPCObj == m_GameNpcObject)
                    {
                        isCurrNPC = true;
                    }

                    if (isCurrNPC)
                    {
                        if (m_TopIconPrefab != null)
                        {
                            // The icon object is destroyed, but m_TopIconPrefab and
                            // m_TopIconPrefabIndex keep their values.
                            DestroyImmediate(m_TopIconObj, true);
                        }
                    }
                    else
                    {
                        // A status 2 quest of another NPC ends the scan.
                        break;
                    }
                }
                else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 3) //完成
                {
                    if (questdata.m_AcceptNpcIndex < UIMainCity.Active.m_NPCTalk.Count &&
                        UIMainCity.Active.m_NPCTalk[questdata.m_AcceptNpcIndex].NPCObj == m_GameNpcObject)
                    {
                        isCurrNPC = true;
                    }

                    if (isCurrNPC)
                    {
                        // Same handling as status 1, with the WenHao icon.
                        if (m_TopIconPrefab == null)
                        {
                            m_TopIconPrefab = (GameObject)Resources.Load("Effect/TopIcon/TopIcon_WenHao");
                            m_TopIconPrefabIndex = TopIconIndex.WenHao;
                            m_TopIconObj = Instantiate(m_TopIconPrefab) as GameObject;
                            m_TopIconObj.transform.parent = transform;
                            m_TopIconObj.transform.localPosition = new Vector3(0, m_navMeshAgent.height + m_TopIconPrefab.transform.localPosition.y + 0.2f, 0);
                        }
                        else
                        {
                            // WenHao is already shown, so nothing is replaced.
                            if (m_TopIconPrefabIndex == TopIconIndex.WenHao)
                                break;
                            DestroyImmediate(m_TopIconObj, true);
                            m_TopIconPrefab = (GameObject)Resources.Load("Effect/TopIcon/TopIcon_WenHao");
                            m_TopIconPrefabIndex = TopIconIndex.WenHao;
                            m_TopIconObj = Instantiate(m_TopIconPrefab) as GameObject;
                            m_TopIconObj.transform.parent = transform;
                            m_TopIconObj.transform.localPosition = new Vector3(0, m_navMeshAgent.height + m_TopIconPrefab.transform.localPosition.y + 0.2f, 0);
                        }
                    }
                    else
                    {
                        // A status 3 quest of another NPC ends the scan.
                        break;
                    }
                }
            }
        }
    }

    //<点击<NPC>等处理>
    //触发对话
    public void TalkBegine()
    {
        // Does nothing without a positive talk ID, or while a QuestAndTalk UI is already active,
        // so clicks during an open talk are ignored.
        if (m_NormalTalkID > 0 && QuestAndTalk.Active == null)
        {
            GameObject new_UI3D_talk_ui = (GameObject)Resources.Load("UI/UIRoot/UI Root QuestAndTalk (3D)");

            GameObject ui3d_talk = null;
            if (new_UI3D_talk_ui != null)
            {
                ui3d_talk = Instantiate(new_UI3D_talk_ui) as GameObject;
            }
            else
            {
                // If the UI prefab cannot be loaded, no talk opens.
                return;
            }

            // Moves the instantiated UI 1000 units along each axis from the prefab's own position.
            ui3d_talk.transform.position += new Vector3(1000.0f, 1000.0f, 1000.0f);
            //<设置NPC>
            if (ui3d_talk.GetComponent<QuestAndTalk>() != null)
            {
                ui3d_talk.GetComponent<QuestAndTalk>().SetNpc(this);
            }
            //<<对话显示相关>> //根据任务优先级取相应对话内容
            TalkGroupData talk_isgroup = DataTables.GetTalkGroupData(m_NormalTalkID);
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sQuestData.Count; i++)
            {
                QuestData questdata = DataTables.GetQuestData(ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nQuestID);
                if (questdata == null)
                    continue;
                if (questdata.m_Type == 0)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 1)  //接取
                    {
                        // For each status, MainCityScene.Active.m_NpcIndex is compared with the
                        // quest's NPC index; a match takes that quest's talk group and stops the
                        // scan, while a mismatch restores the default. Example: quests [A status 1
                        // with accept index 3, B status 3 with complete index 5] and m_NpcIndex 5
                        // give A no match, then B's m_CompleteTalkGroup.
                        if (MainCityScene.Active.m_NpcIndex != questdata.m_AcceptNpcIndex)
                        {
                            talk_isgroup = DataTables.GetTalkGroupData(m_NormalTalkID); ;
                        }
                        else
                        {
                            talk_isgroup = DataTables.GetTalkGroupData(questdata.m_AcceptTalkGroup);
                            break;
                        }
                    }
                    else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 2) //追踪
                    {
                        if (MainCityScene.Active.m_NpcIndex != questdata.m_TargetIndex)
                        {
                            talk_isgroup = DataTables.GetTalkGroupData(m_NormalTalkID); ;
                        }
                        else
                        {
                            talk_isgroup = DataTables.GetTalkGroupData(questdata.m_TrackingTalkGroup);
                            break;
                        }
                    }
                    else if (ClientDataManager.CurrNewPlayerData.m_sQuestData[i].m_nStatus == 3) //完成
                    {
                        if (MainCityScene.Active.m_NpcIndex != questdata.m_CompletNpcIndex)
                        {
                            talk_isgroup = DataTables.GetTalkGroupData(m_NormalTalkID); ;
                        }
                        else
                        {
                            talk_isgroup = DataTables.GetTalkGroupData(questdata.m_CompleteTalkGroup);
                            break;
                        }
                    }
                }
                else
                {
                    // Quests of other types restore the default group.
                    talk_isgroup = DataTables.GetTalkGroupData(m_NormalTalkID);
                }

            }
            if (ui3d_talk.GetComponent<QuestAndTalk>() != null)
            {
                ui3d_talk.GetComponent<QuestAndTalk>().SetTalkGroupData(talk_isgroup);
            }
            m_TalkUIObj = ui3d_talk;
            // The click sound only plays when Global.NeedVoice() is true.
            if (Global.NeedVoice())
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect(m_BeClickedSound);
            }
        }
    }
}
