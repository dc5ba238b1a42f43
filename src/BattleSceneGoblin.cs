/*
 * Runs a timed goblin battle: goblins appear one by one on lanes, walk from a start point to an
 * end point, and the result depends on whether GoldPoint reaches a threshold from the dungeon
 * data. PreLoadAllModleInDungeon preloads one enemy model per KillGoblinData row in row order, and
 * NormalModeInit later fetches each model by that same row index, records it in a GoblinInfo and
 * schedules its appearance through nested delayedFunction coroutines. SpecialBattleUpdate sends
 * each visible goblin toward its end point once. BeginStatus and UpdateStatus drive the shared
 * status machine, and CameraMove re-enters NormalModeInit for each further enemy group.
 * GoblinCount is shared between the spawn callbacks and the Fighting check, so the battle can only
 * end early after every scheduled goblin has joined the enemy list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Procedure;
using DataCenter;
using static ClientDefine;

/// <summary>
/// Per-goblin record built in NormalModeInit: the actor, its lane, its end point, its gold value,
/// its own ThrowGold instance and flags.
/// </summary>
public class GoblinInfo
{
    public Actor Goblin;
    /// <summary>
    /// Copied from GoblinEndPosList at LineIndex when the record is built, so it is fixed even if
    /// the end transforms move later.
    /// </summary>
    public Vector3 EndPos;
    public int GoldPoint;
    public GameObject ThrowGold;
    public int LineIndex;
    public bool FinishPath;
    public bool IsDead;
    /// <summary>
    /// Set by SpecialBattleUpdate the first time it orders this goblin to move, so
    /// MoveToAnimationPoint is issued once rather than every frame.
    /// </summary>
    public bool BegineMove;
}
public class BattleSceneGoblin : BattleScene {
    /// <summary>
    /// Indexed by lane: a goblin on lane n appears at element n's position and rotation, and walks
    /// to GoblinEndPosList[n].
    /// </summary>
    public List<Transform> GoblinStartPosList = new List<Transform>();
    public List<Transform> GoblinEndPosList = new List<Transform>();
    public List<GoblinInfo> GoblinInfoList = new List<GoblinInfo>();
    /// <summary>
    /// Compared with DungeonsInfo.m_ValueList[1] when Fighting ends: equal or greater gives Win,
    /// anything below gives Lost.
    /// </summary>
    public int GoldPoint;
    /// <summary>
    /// Goblins scheduled in NormalModeInit but not yet added to the enemy lists; it is incremented
    /// per record and decremented in the delayed registration callback.
    /// </summary>
    [HideInInspector]
    public int GoblinCount;

    /// <summary>
    /// Builds one battle group: the player team on the first group only, then every goblin of the
    /// group, then the team AI and the opening status.
    /// </summary>
    public override void NormalModeInit()
    {
        // Damage counts are fully cleared only on the first group, so later groups keep adding to
        // the same tally.
        GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);

        int nNewbie = 0;
        // The fight time limit goes to the UI, which Fighting later asks through IsTimeOver.
        nNewbie = GetFightSeconds();

        m_BattleUI.GetComponent<UIMountain>().SetFightTime(nNewbie);

        TestDataInit();

        GameObject playerRoleObj;
        Actor playerRoleActor;
        GameObject roleObj;
        Actor roleActor;
        ClientDefine.S_Instance tmpInstance;

        ClearSelectEnemyData();
        // Player actors are only created for the first group; later groups reuse the survivors,
        // which CameraMove walks forward.
        if (m_nowBattleIndex == 1)
        {
            if (!m_isDebugModel)
            {
                // Null formation slots still advance index, so each role keeps its slot number as
                // battle position. For slots [A, null, B], A stands on point 0 and B on point 2.
                ClientDefine.S_Formation playerArmy = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
                if (playerArmy != null)
                {
                    int index = 0;
                    foreach (var val in playerArmy.unitMap.Values)
                    {
                        if (val == null)
                        {
                            index++;
                            continue;
                        }
                        ClientDataManager.CurrNewPlayerData.CalRoleRunTime(val);
                        val.m_rData.m_battlePos = index;

                        playerRoleObj = GetMyselfModleObjInPreload((int)val.m_tableID);
                        // Warp places the agent directly on the formation point; with
                        // SelfEnterScence it is then pushed back m_runDistance along z so the Move
                        // status can walk it in.
                        playerRoleObj.GetComponent<NavMeshAgent>().Warp(m_battleSelfPosList[index].transform.position);
                        if (SelfEnterScence)
                        {
                            playerRoleObj.GetComponent<NavMeshAgent>().Warp(new Vector3(playerRoleObj.transform.position.x, playerRoleObj.transform.position.y, playerRoleObj.transform.position.z - m_runDistance));
                        }
                        playerRoleObj.transform.rotation = m_battleSelfPosList[index].transform.rotation;

                        GlobalFunction.SetAllLayer(playerRoleObj, Global.LAYER_MYSELF);
                        playerRoleObj.tag = "Myself";
                        playerRoleActor = playerRoleObj.GetComponent<Actor>();
                        m_myselfObjList.Add(playerRoleObj);
                        playerRoleActor.Init(val);
                        playerRoleActor.m_indexInFormation = index;
                        // Storage index is the actor's position in m_myselfObjList, which it was
                        // just appended to.
                        playerRoleActor.m_indexInStorage = m_myselfObjList.IndexOf(playerRoleObj);

                        m_myselfActorList.Add(playerRoleActor);
                        playerRoleActor.initManagers();
                        index++;
                    }
                }
            }
            else
            {
                // Debug roles are created at level 20 from m_myselfIdList. A null role is skipped
                // without reusing its index, so positions always follow list order.
                for (int i = 0; i < m_myselfIdList.Count; i++)
                {
                    ClientDefine.S_Role myself = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], 20, false);
                    if (myself == null)
                        continue;
                    ClientDataManager.CurrNewPlayerData.CalRoleRunTime(myself);
                    myself.m_rData.m_battlePos = i;

                    roleObj = GetMyselfModleObjInPreload((int)myself.m_tableID);
                    // This branch positions the object through its transform instead of Warp.
                    if (SelfEnterScence)
                    {
                        roleObj.transform.position = m_battleSelfPosList[i].transform.position;
                        roleObj.transform.position = new Vector3(roleObj.transform.position.x, roleObj.transform.position.y, roleObj.transform.position.z - m_runDistance);
                    }
                    else
                    {
                        roleObj.transform.position = m_battleSelfPosList[i].transform.position;
                    }
                    
                    roleObj.transform.rotation = m_battleSelfPosList[i].transform.rotation;

                    GlobalFunction.SetAllLayer(roleObj, Global.LAYER_MYSELF);
                    roleObj.tag = "Myself";
                    roleActor = roleObj.GetComponent<Actor>();
                    m_myselfObjList.Add(roleObj);
                    roleActor.Init(myself);
                    roleActor.m_indexInFormation = i;
                    roleActor.m_indexInStorage = m_myselfObjList.IndexOf(roleObj);

                    m_myselfActorList.Add(roleActor);
                    roleActor.initManagers();
                    
                    // Switching the agent off and on makes it bind to the nav mesh again at the
                    // transform position just set, instead of keeping its previous place.
                    roleActor.GetComponent<NavMeshAgent>().enabled = false;
                    roleActor.GetComponent<NavMeshAgent>().enabled = true;
                }
            }
        }

        // Each later group starts with fresh enemy lists, so the survivor checks in UpdateStatus
        // only see this group's goblins.
        if (m_nowBattleIndex > 1)
        {
            m_enemyObjList = new List<GameObject>();
            m_enemyActorList = new List<Actor>();
        }

        // Uses the same first entry of m_EnemyGroupList as PreLoadAllModleInDungeon, so the rows
        // and their preloaded models line up by index.
        List<KillGoblinData> gID = DataTables.GetKillGoblinData((int)DungeonsInfo.m_EnemyGroupList[0]);
        if(gID != null)
        {
            // Loaded once here; each goblin gets its own instantiated copy below.
            GameObject GoldPrefab = Resources.Load<GameObject>("UI/Trial/ThrowGold");
            for (int i = 0; i < gID.Count; i++)
            {
                KillGoblinData data = gID[i];
                if (data == null ) continue;
                // Rows with no monster are skipped here, and preload gave them a null model slot,
                // so the indices of later rows still match.
                if ((int)data.m_MonsterID <= 0) continue;

                ClientDefine.S_Role enemyRoleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(
                    (int)data.m_MonsterID, (short)(int)data.m_Level, true);
                if (enemyRoleData == null)
                    continue;
                // The row's position in gID is the slot its model was preloaded into.
                GameObject enemyObj = GetEnemyModleObjInPreload(gID.IndexOf(data));
                Actor enemyActor = enemyObj.GetComponent<Actor>();
                GoblinInfo GI = new GoblinInfo();

                GI.Goblin = enemyActor;
                GI.GoldPoint = (int)data.m_GoldPoint;
                GI.LineIndex = (int)data.m_LineIndex;
                // LineIndex must be a valid index into GoblinEndPosList, and later into
                // GoblinStartPosList as well.
                GI.EndPos = GoblinEndPosList[(int)data.m_LineIndex].position;
                GI.ThrowGold = Instantiate(GoldPrefab) as GameObject;
                GoblinInfoList.Add(GI);
                // Counted now, at scheduling time, although the goblin only joins the enemy lists
                // seconds later.
                GoblinCount++;
                // The goblin appears after the row's m_Time seconds. enemyObj, enemyActor and
                // enemyRoleData are declared inside the loop, so each callback captures its own
                // goblin.
                StartCoroutine(delayedFunction((int)data.m_Time, delegate 
                {
                    //Create Goblin 依照路線決定誰出怪物
                    
                    int lineIndex = 0;
                    // The lane is found by matching this actor in GoblinInfoList. If no entry
                    // matches, lane 0 is used.
                    for (int j = 0 ; j < GoblinInfoList.Count; j++)
                    {
                        GoblinInfo Goblin = GoblinInfoList[j];
                        if(Goblin.Goblin != null && enemyActor == Goblin.Goblin)
                        {
                            lineIndex = Goblin.LineIndex;
                            break;
                        }  
                    }
                    // SpecialBattleUpdate needs both this activation and a non-null movement
                    // manager before it starts the walk.
                    enemyObj.SetActive(true);
                    enemyObj.transform.rotation = GoblinStartPosList[lineIndex].rotation;
                    enemyObj.name = enemyObj.name  + "_Enemy";
                    enemyObj.GetComponent<NavMeshAgent>().Warp(GoblinStartPosList[lineIndex].position);
                    GlobalFunction.SetAllLayer(enemyObj, Global.LAYER_ENEMY);
                    enemyObj.tag = "Enemy";
                    enemyActor.Init(enemyRoleData);
                    enemyActor.m_indexInFormation = lineIndex;
                    // Kinematic and without gravity, the body takes part in collisions and
                    // triggers without physics moving it, leaving motion to the agent.
                    Rigidbody rigidbody = enemyObj.AddComponent<Rigidbody>();
                    rigidbody.useGravity = false;
                    rigidbody.isKinematic = true;
                    // Three seconds after appearing, the goblin is registered as an enemy. Only
                    // then is it counted by the Fighting survivor check and chosen as a target by
                    // the player team AI.
                    StartCoroutine(delayedFunction(3.0f, delegate {
                        m_enemyObjList.Add(enemyObj);
                        enemyActor.m_indexInStorage = m_enemyObjList.IndexOf(enemyObj);
                        enemyActor.initManagers();
                        m_enemyActorList.Add(enemyActor);
                        m_myselfTeamAI.ResetAllMemberTarget();
                        GoblinCount--;
                        // Range(0, 30) on ints yields 0 to 29, so random runs from 15 down to -14
                        // and the skill delay from 4.5 s down to 1.6 s. For example, a roll of 5
                        // gives random 10 and a 4.0 s delay.
                        int random = 15 - UnityEngine.Random.Range(0, 30);
                        StartCoroutine(delayedFunction(3.0f + 0.1f * random, delegate {
                            if (!enemyActor.IsDead())
                            {
                                // Each living goblin casts its main skill once on itself, with the
                                // goblin as the target.
                                enemyActor.ForceUseSkill((int)enemyActor.MainSkillData.m_ID, enemyActor);
                            }
                        }));
                    }));
                    
                }));
                
            }
        }

        // The enemy team AI object is created once. Each group re-initialises it with the current
        // enemy list, which holds none of this call's goblins yet because they register later in
        // coroutines.
        if (m_nowBattleIndex == 1)
        {
            GameObject teamAIObj = GameObject.Instantiate(TeamAIPrefab) as GameObject;
            teamAIObj.transform.parent = transform;
            teamAIObj.tag = "Enemy";
            m_enemyTeamAI = teamAIObj.GetComponent<TeamAIManager>();
        }
        m_enemyTeamAI.InitMemberList(m_enemyObjList);

        if (m_nowBattleIndex == 1)
        {
            GameObject teamAIObj = GameObject.Instantiate(TeamAIPrefab) as GameObject;
            teamAIObj.transform.parent = transform;
            teamAIObj.tag = "Myself";
            m_myselfTeamAI = teamAIObj.GetComponent<TeamAIManager>();
            m_myselfTeamAI.InitMemberList(m_myselfObjList);
            tmpInstance = ClientDataManager.CurrNewPlayerData.GetCurrInstance();
            // The intro video plays only when a scene animation exists and the instance has no
            // record or zero stars. Otherwise the team starts walking in immediately.
            if (SceneAnimation != null
                && (tmpInstance == null || (tmpInstance != null && tmpInstance.m_stars == 0)))
            {
                BeginStatus(BattleScene.Status.Video);
            }
            else
            {
                BeginStatus(BattleScene.Status.Move);
            }
        }

        // Later groups only reset the team skill cast list, since the team AI objects already
        // exist.
        if (m_nowBattleIndex > 1)
        {
            m_myselfTeamAI.ResetTeamSkillCastList();
        }

        ActorDamageInfoCount();
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delays follow Time.timeScale, including the game
    /// speed set in Move.
    /// </summary>
    IEnumerator delayedFunction(float delay, GoblinEnterBattleScene function)
    {
        yield return new WaitForSeconds(delay);

        function();
    }

    delegate void GoblinEnterBattleScene();

    /// <summary>
    /// Preloads the goblin models for the dungeon's first enemy group into one list indexed by row,
    /// plus the models of the player roles.
    /// </summary>
    protected override IEnumerator PreLoadAllModleInDungeon()
    {
        FxPool.enteredBattle(-1);
        Preloader preloader = new Preloader();
        List<GameObject> ModleList = new List<GameObject>();
        // The row order here defines the model indices that NormalModeInit reads back with
        // GetEnemyModleObjInPreload.
        List<KillGoblinData> EnemyGroupInfo = DataTables.GetKillGoblinData((int)DungeonsInfo.m_EnemyGroupList[0]);
        if (EnemyGroupInfo != null)
        {
            for (int i = 0; i < EnemyGroupInfo.Count; ++i )
            {
                KillGoblinData GoblinData = EnemyGroupInfo[i];
                if (GoblinData == null) continue;
                if ((int)GoblinData.m_MonsterID <= 0)
                {
                    // A null placeholder keeps the slot for a row without a monster, so later rows
                    // keep their indices.
                    ModleList.Add(null);
                    continue;
                }

                BaseAttributeData bData = DataTables.GetBaseAttributeData((int)GoblinData.m_MonsterID);
                // Slot i is reserved as null first, and the wrapper is given the list together
                // with i.
                ModleList.Add(null);
                PreloadEnemyWrapper(preloader, (int)GoblinData.m_MonsterID, bData.m_Prefab, ModleList, i);
            }
        }
        // The whole per-row list is appended as one group entry.
        PreloadModelGameObjectGroup.EnemyModelList.Add(ModleList);   

        int firstEmptyPos = -1;
        if (m_isDebugModel)
        {
            for (int i = 0; i < m_myselfIdList.Count; ++i)
            {
                BaseAttributeData bData = DataTables.GetBaseAttributeData(m_myselfIdList[i]);
                PreloadSelfMapWrapper(preloader, m_myselfIdList[i], bData.m_Prefab, bData.m_ID);
            }
            firstEmptyPos = m_myselfIdList.Count;
        }
        else
        {
            ClientDefine.S_Formation playerArmy = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
            if (playerArmy != null)
            {
                foreach (var val in playerArmy.unitMap)
                {
                    ClientDefine.S_Role roleData = val.Value;
                    if (roleData == null)
                    {
                        if (firstEmptyPos < 0)
                        {
                            firstEmptyPos = val.Key;
                        }
                    }
                    else
                    {
                        // Only occupied formation slots get a model preloaded.
                        PreloadSelfMapWrapper(preloader, roleData.m_data.m_ID, roleData.m_data.m_Prefab, (int)roleData.m_tableID);
                    }
                }
            }
        }

        // The coroutine finishes only after the preloader reports that every queued load is done.
        yield return StartCoroutine(preloader.wait());
    }
    /// <summary>
    /// Runs every frame. It starts a goblin's walk only once the goblin is active and has a
    /// movement manager, and BegineMove keeps the order from being repeated.
    /// </summary>
    protected override void SpecialBattleUpdate() 
    {
        for (int i = 0; i < GoblinInfoList.Count; i++)
        {
            if (GoblinInfoList[i].Goblin != null && GoblinInfoList[i].Goblin.gameObject.activeSelf &&
                GoblinInfoList[i].Goblin.m_movementManager != null && !GoblinInfoList[i].BegineMove)
            {
                GoblinInfoList[i].BegineMove = true;
                GoblinInfoList[i].Goblin.MoveToAnimationPoint(GoblinInfoList[i].EndPos);
            }
        }
    }

    /// <summary>
    /// Enters a status: a pending dialogue can veto the change, leaving Pause resumes the scene,
    /// and the status-specific setup runs before m_currStatus is set.
    /// </summary>
    public override void BeginStatus(BattleScene.Status status)
    {
        // When checkDialogue returns true, nothing changes and m_currStatus keeps its old value.
        if (checkDialogue(status))
        {
            return;
        }
        // Any change away from Pause resumes the scene and lets role cooldowns tick again.
        if(m_currStatus == BattleScene.Status.Pause)
        {
            TryResume();
            Actor.shouldReduceRoleCD = true;
        }
        if (status == BattleScene.Status.Video)
        {
            m_videoOver = false;
            if (SceneAnimation != null && !SceneAnimation.activeSelf)
            {
                SceneAnimation.SetActive(true);
                Actor.shouldReduceRoleCD = false;
            }
        }
        else if (status == BattleScene.Status.Move)
        {
            // Restores the player's chosen game speed.
            Time.timeScale = UIMountain.m_GameSpeed;
        }
        else if (status == BattleScene.Status.ShowTime)
        {
            // ShowTime counts m_timer up to m_beginWaitTime before fighting starts.
            m_timer = 0;
        }
        else if (status == BattleScene.Status.Fighting)
        {
        }
        else if (status == BattleScene.Status.Pause)
        {
            Suspend();
            Actor.shouldReduceRoleCD = false;
        }
        else if (status == BattleScene.Status.End)
        {
            // Living actors on both sides stop and idle. The End branch of UpdateStatus then times
            // the fade-out and the next step from m_timer.
            m_timer = 0;
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                Actor tmpActor = m_myselfActorList[i];
                if (!tmpActor.IsDead())
                {
                    tmpActor.StayIdle();
                }
            }
            for (int i = 0; i < m_enemyActorList.Count; i++)
            {
                Actor tmpActor = m_enemyActorList[i];
                if (!tmpActor.IsDead())
                {
                    tmpActor.StayIdle();
                }
            }
        }
        else if (status == BattleScene.Status.EndShow)
        {
            m_timer = 0;
            if (m_result == BattleScene.Result.Win)
            {
                // The opening treasure box and its effect appear only in normal-type dungeons.
                if (DungeonsInfo != null && DungeonsInfo.m_Type == (int)DungeonsType.DungeonsType_Normal)
                {
                    m_boxObj.GetComponent<Animation>().Play("Open");
                    GameObject m_boxEffect = (GameObject)GameObject.Instantiate(m_boxEffectPrefab);
                    m_boxEffect.transform.position = m_boxObj.transform.position;
                }

                GlobalFunction.GetSoundManager().PlaySoundEffect("SoundWin");
                for (int i = 0; i < m_myselfActorList.Count; i++)
                {
                    Actor tmpActor = m_myselfActorList[i];
                    if (!tmpActor.IsDead())
                    {
                        tmpActor.StayWin();
                    }
                }
                
            }
            else
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("SoundLost");
                for (int i = 0; i < m_enemyActorList.Count; i++)
                {
                    Actor tmpActor = m_enemyActorList[i];
                    if (!tmpActor.IsDead())
                    {
                        tmpActor.StayWin();
                    }
                }
            }
        }
        else if (status == BattleScene.Status.Result)
        {
            if(m_result == BattleScene.Result.Win)
            {
                GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Win", 1.0F, 0.5F, false);
            }
            else
            {
                GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Lost", 1.0F, 0.5F, false);
            }
        }
        else if (status == BattleScene.Status.CameraMove)
        {
            // Advances to the next group. Unless the battle type is Grave, both sides' formation
            // points move forward m_battleDistance along z. Because m_nowBattleIndex is now above
            // 1, NormalModeInit creates no new players or team AI and does not call BeginStatus,
            // so the status ends as CameraMove.
            m_timer = 0;
            Flag = false;
            m_nowBattleIndex++;
            
            if (DungeonsInfo.m_BattleType != (int)BattleType.Grave)
            {
                for (int i = 0; i < m_battleEnemyPosList.Count; i++)
                {
                    m_battleEnemyPosList[i].transform.position = new Vector3(m_battleEnemyPosList[i].transform.position.x, m_battleEnemyPosList[i].transform.position.y, m_battleEnemyPosList[i].transform.position.z + m_battleDistance);
                }
                for (int i = 0; i < m_battleSelfPosList.Count; i++)
                {
                    m_battleSelfPosList[i].transform.position = new Vector3(m_battleSelfPosList[i].transform.position.x, m_battleSelfPosList[i].transform.position.y, m_battleSelfPosList[i].transform.position.z + m_battleDistance);
                }
            }

            DeleteSkillMonster();
            NormalModeInit();
        }
        else if (status == BattleScene.Status.EnemyMove)
        {
            // Flag is cleared so EnemyMove issues its move orders once.
            m_timer = 0;
            Flag = false;
        }
        // Set last, so the setup above still sees the previous status, such as the Pause check.
        m_currStatus = status;
    }

    /// <summary>
    /// Per-frame driver: each branch advances m_timer or checks actor movement, then calls
    /// BeginStatus for the next status.
    /// </summary>
    public override void UpdateStatus()
    {
        if (m_currStatus == BattleScene.Status.Video)
        {
            // m_videoOver is cleared when Video begins and is expected to be set when the
            // animation finishes.
            if (m_videoOver)
            {
                BeginStatus(BattleScene.Status.Move);
                m_BattleUI.SetActive(true);
                SceneAnimation.SetActive(false);
                Actor.shouldReduceRoleCD = true;
            }
        }
        else if (m_currStatus == BattleScene.Status.Move)
        {
            m_timer += Time.deltaTime;

            // Half a second into Move, the move orders are issued once, guarded by Flag.
            if (m_timer >= 0.5f && !Flag)
            {
                Flag = true;
                if (SelfEnterScence)
                {
                    for (int i = 0; i < m_myselfActorList.Count; i++ )
                    {
                        // The destination comes from the battle position stored at creation, so
                        // formation gaps are kept.
                        int index = (int)m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                        Vector3 dest = m_battleSelfPosList[index].transform.position;
                        m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                        m_myselfActorList[i].MoveToBattleSelfPoint(dest, m_myselfActorList[i]);
                    }
                }

                if (m_ProtectActor != null && !m_ProtectActor.IsDead())
                {
                    Vector3 dest = m_ProtectPos.transform.position;
                    m_ProtectActor.m_navMeshAgent.stoppingDistance = 0.2f;
                    m_ProtectActor.MoveToBattleSelfPoint(dest, m_ProtectActor);
                }

                if (EnemyEnterScence)
                {
                    for (int i = 0; i < m_enemyActorList.Count; i++)
                    {
                        // For goblins, m_indexInFormation holds the lane index set at spawn.
                        Vector3 dest = m_battleEnemyPosList[m_enemyActorList[i].m_indexInFormation].transform.position;
                        m_enemyActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                        m_enemyActorList[i].MoveToBattleSelfPoint(dest, m_enemyActorList[i]);
                    }
                }
            }

            // Stays true only if every player actor has finished moving. Finished actors not yet
            // idle are set to idle on the way.
            SelfStatusFlag = true;
            if (SelfEnterScence)
            {
                for (int i = 0; i < m_myselfActorList.Count; i++)
                {
                    if (m_myselfActorList[i].m_movementManager.IsFinishedMove())
                    {
                        if (!m_myselfActorList[i].m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
                        {
                            m_myselfActorList[i].StayIdle();
                        }
                    }
                    else
                    {
                        SelfStatusFlag = false;
                    }
                }
            }
            

            if (m_ProtectActor != null && !m_ProtectActor.IsDead() && m_ProtectActor.m_movementManager.IsFinishedMove() && 
                !m_ProtectActor.m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
            {
                m_ProtectActor.StayIdle();
            }

            EnemyStatusFlag = true;
            if (EnemyEnterScence)
            {
                // Counts m_enemyObjList while indexing m_enemyActorList. Both lists are appended
                // together in the registration callback, so their lengths match.
                for (int i = 0; i < m_enemyObjList.Count; i++)
                {
                    if (m_enemyActorList[i] != null && m_enemyActorList[i].m_movementManager != null && m_enemyActorList[i].m_movementManager.IsFinishedMove())
                    {
                        if (!m_enemyActorList[i].m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
                        {
                            m_enemyActorList[i].StayIdle();
                        }
                    }
                    else
                    {
                        EnemyStatusFlag = false;
                    }
                }
            }
            

            // The countdown starts only when both sides have arrived.
            if (SelfStatusFlag && EnemyStatusFlag)
            {
                BeginStatus(BattleScene.Status.ShowTime);
            }

        }
        else if (m_currStatus == BattleScene.Status.ShowTime)
        {
            m_timer += Time.deltaTime;

            if (m_timer >= m_beginWaitTime)
            {
                BeginStatus(BattleScene.Status.Fighting);
            }
        }
        else if (m_currStatus == BattleScene.Status.Fighting)
        {
            // An empty enemy list counts as all dead. The early end below therefore also needs
            // GoblinCount at zero, so it waits until every scheduled goblin has registered.
            bool isAllActorDead = true;
            for (int i = 0; i < m_enemyActorList.Count; i++)
            {
                Actor tmpActor = m_enemyActorList[i];
                if (!tmpActor.IsDead())
                {
                    isAllActorDead = false;
                    break;
                }
            }

			// The fight ends when the timer runs out or when every goblin has spawned and died.
			// For example, with a threshold of 100, GoldPoint 120 wins and 80 loses.
			if (m_BattleUI.GetComponent<UIMountain>().IsTimeOver() || (GoblinCount <= 0 && isAllActorDead)) {
                if(GoldPoint >= (int)DungeonsInfo.m_ValueList[1])
                {
                    m_result = BattleScene.Result.Win;
                }
                else
                {
                    m_result = BattleScene.Result.Lost;
                }
                BeginStatus(BattleScene.Status.End);
                return;
            }
        }
        else if (m_currStatus == BattleScene.Status.Pause)
        {
            return;
        }
        else if (m_currStatus == BattleScene.Status.End)
        {
            m_timer += Time.deltaTime;
            // When a won group is followed by more groups, dead enemies start fading once
            // m_DeadEnemyFadeOutTime passes. FadeOutBegin keeps this from repeating.
            if (m_timer >= m_DeadEnemyFadeOutTime && !FadeOutBegin && m_result == BattleScene.Result.Win && (m_nowBattleIndex < DungeonsInfo.m_GroupCount))
            {
                for (int i = (m_enemyActorList.Count - 1); i >= 0; i--)
                {
                    if (m_enemyActorList[i] != null)
                    {
                        m_enemyActorList[i].ActorDieFadeOut();
                    }
                }
                FadeOutBegin = true;
            }
            // After m_endWaitTime, a won group with more groups left moves on to the next ground.
            // A loss or the last group goes to the end show.
            if (m_timer >= m_endWaitTime)
            {
                if (m_result == BattleScene.Result.Win && (m_nowBattleIndex < DungeonsInfo.m_GroupCount))
                {
                    BeginStatus(BattleScene.Status.CameraMove);
                }
                else
                {
                    BeginStatus(BattleScene.Status.EndShow);
                }
            }
        }
        else if (m_currStatus == BattleScene.Status.EndShow)
        {
            m_timer += Time.deltaTime;
            // The result screen's music starts after m_endShowWaitTime.
            if (m_timer >= m_endShowWaitTime)
            {
                BeginStatus(BattleScene.Status.Result);
            }
        }
        else if (m_currStatus == BattleScene.Status.Result)
        {

        }
        else if (m_currStatus == BattleScene.Status.CameraMove)
        {
            m_timer += Time.deltaTime;

            // On the first frame the camera moves (except in Grave battles) and every living
            // player actor is sent to its shifted formation point.
            if (!Flag)
            {
                if (DungeonsInfo.m_BattleType != (int)BattleType.Grave)
                {
                    CameraControl.Active.MovetoNextBattleGround(m_nowBattleIndex);
                }
                    Flag = true;
                    for (int i = 0; i < m_myselfActorList.Count; i++)
                    {
                        if (!m_myselfActorList[i].IsDead())
                        {
                            int index = (int)m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                            Vector3 dest = m_battleSelfPosList[index].transform.position;
                            m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                            m_myselfActorList[i].MoveToBattleSelfPoint(dest, m_myselfActorList[i]);
                        }
                    }

                    if (m_ProtectActor != null && !m_ProtectActor.IsDead())
                    {
                        Vector3 dest = m_ProtectPos.transform.position;
                        m_ProtectActor.m_navMeshAgent.stoppingDistance = 0.2f;
                        m_ProtectActor.MoveToBattleSelfPoint(dest, m_ProtectActor);
                    }
            }

            // Rebuilt every frame. Dead actors neither move nor hold back SelfStatusFlag.
            List<bool> myselfMoveFinish = new List<bool>();
            SelfStatusFlag = true;
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                myselfMoveFinish.Add(false);
                if (!m_myselfActorList[i].IsDead())
                {
                    if (m_myselfActorList[i].m_movementManager.IsFinishedMove())
                    {
                        if (!myselfMoveFinish[i])
                        {
                            myselfMoveFinish[i] = true;
                            m_myselfActorList[i].transform.rotation = m_battleSelfPosList[i].transform.rotation;
                            m_myselfActorList[i].StayIdle();
                        }
                    }
                    else
                    {
                        SelfStatusFlag = false;
                    }
                }
                
            }

            if (m_ProtectActor != null && !m_ProtectActor.IsDead())
            {
                if (m_ProtectActor.m_movementManager.IsFinishedMove())
                {
                    m_ProtectActor.transform.rotation = m_ProtectPos.transform.rotation;
                    m_ProtectActor.StayIdle();
                }
                else
                {
                    SelfStatusFlag = false;
                }
            }

            // Once every living player actor and the protected actor have arrived, the enemies
            // move.
            if (SelfStatusFlag)
            {
                BeginStatus(BattleScene.Status.EnemyMove);
            }
        }
        else if (m_currStatus == BattleScene.Status.EnemyMove)
        {
            // Without an enemy entrance, the team AIs are reset and the countdown starts at once.
            if (!EnemyEnterScence)
            {
                m_myselfTeamAI.ResetWhenNewBattle();
                m_enemyTeamAI.ResetWhenNewBattle();
                BeginStatus(BattleScene.Status.ShowTime);
                return;
            }
            m_timer += Time.deltaTime;

            if (!Flag)
            {
                Flag = true;
                // Enemies here are sent to formation points by their list position.
                for (int i = 0; i < m_enemyActorList.Count; i++)
                {
                    m_enemyActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                    Vector3 dest = m_battleEnemyPosList[i].transform.position;
                    m_enemyActorList[i].MoveToBattleSelfPoint(dest, m_enemyActorList[i]);
                }
            }



            List<bool> enemyMoveFinish = new List<bool>();
            EnemyStatusFlag = true;
            for (int i = 0; i < m_enemyActorList.Count; i++)
            {
                enemyMoveFinish.Add(false);
                if (m_enemyActorList[i].m_movementManager.IsFinishedMove())
                {
                    if (!enemyMoveFinish[i])
                    {
                        enemyMoveFinish[i] = true;
                        m_enemyActorList[i].StayIdle();
                    }
                }
                else
                {
                    EnemyStatusFlag = false;
                }
            }

            // Player actors are re-checked so that any still walking hold back the start.
            SelfStatusFlag = true;
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                if (!m_myselfActorList[i].IsDead())
                {
                    if (m_myselfActorList[i].m_movementManager.IsFinishedMove())
                    {
                        m_myselfActorList[i].transform.rotation = m_battleSelfPosList[i].transform.rotation;
                        m_myselfActorList[i].StayIdle();
                    }
                    else
                    {
                        SelfStatusFlag = false;
                    }
                }
            }

            if (m_ProtectActor != null && !m_ProtectActor.IsDead())
            {
                if (m_ProtectActor.m_movementManager.IsFinishedMove() || m_ProtectActor.IsDead())
                {
                    m_ProtectActor.transform.rotation = m_ProtectPos.transform.rotation;
                    m_ProtectActor.StayIdle();
                }
                else
                {
                    SelfStatusFlag = false;
                }
            }

            // Both team AIs reset their state for the new group before the countdown.
            if (EnemyStatusFlag && SelfStatusFlag)
            {
                m_myselfTeamAI.ResetWhenNewBattle();
                m_enemyTeamAI.ResetWhenNewBattle();
                BeginStatus(BattleScene.Status.ShowTime);
            }
        }
    }
    /// <summary>
    /// Only the player team AI is told about a death.
    /// </summary>
    public override void ResetWhenActorDie(Actor deadActor)
    {
        m_myselfTeamAI.ResetWhenActorDie(deadActor);
    }
}
