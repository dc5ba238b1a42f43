/*
 * Runs a battle made of several enemy groups in a row, moving the fight to another scene module
 * between groups. Scene objects sit in a pool built from the module prefabs: one entry per
 * distinct prefab, plus one clone for any prefab listed more than once. Modules are checked in and
 * out of that pool by object reference. BeginStatus performs the entry work of a state, and
 * UpdateStatus polls each frame until that state's condition is met. The usual loop runs Video or
 * Move, then ShowTime, Fighting and End; a won fight with groups left goes on through ChangeScene,
 * EnterNextScene, EnemyMove and back to ShowTime, otherwise through EndShow to Result. During a
 * change the next module is drawn on its own layer by m_NextCamera, with both modules' lightmaps
 * joined into one array. ChangeSceneEffectEnd then keeps only the next module's lightmaps and
 * swaps the two camera positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleSceneDynamic : BattleScene {

    /// <summary>
    /// One pool entry: a scene object and whether a module slot currently holds it. Entries are
    /// matched by object reference in CheckInSceneObj and CheckOutSceneObj.
    /// </summary>
    [System.Serializable]
    public class SceneInfo{
        public GameObject sceneObj;
        public bool isUse;
    }

    /// <summary>
    /// Describes one module. prefab is the key into the pool, and obj is the instance checked out
    /// for the module. Offset_z moves the camera and spawner back along z. lightMap becomes the
    /// lightmapFar textures in list order, so the module's renderer lightmap indices count from the
    /// start of this list.
    /// </summary>
    [System.Serializable]
    public class SceneModule{
        public GameObject prefab;
        [HideInInspector]
        public GameObject obj;
        public float Offset_z;
        public List<Texture2D> lightMap = new List<Texture2D>();
    }
    /// <summary>
    /// When true, both the first module and each next module are chosen at random. When false, each
    /// enemy group's table entry supplies the module index.
    /// </summary>
    public bool m_IsRandModule;
    [HideInInspector]
    public List<SceneInfo> m_sceneMap = new List<SceneInfo>();    
    [HideInInspector]
    public List<SceneInfo> m_bakSceneMap = new List<SceneInfo>();    
    public List<SceneModule> m_SceneModuleList = new List<SceneModule>();
    /// <summary>
    /// Index into m_SceneModuleList of the module shown now. Set in InitPreLoadScene and replaced
    /// in ChangeSceneEffectEnd.
    /// </summary>
    private int m_currSceneIndex;
    /// <summary>
    /// Index into m_SceneModuleList of the module the next change moves to. Chosen by
    /// RandomNextScene.
    /// </summary>
    private int m_nextSceneIndex;
    /// <summary>
    /// Keyed by position in m_myselfActorList and used only during ChangeScene. A value of false
    /// means the actor is still walking out. A value of true means it has been moved to the next
    /// module's approach point. The map is cleared when the state ends.
    /// </summary>
    private Dictionary<int, bool> m_isOutSceenMap = new Dictionary<int, bool>();


    /// <summary>
    /// Renders the current module layer. Its camera position is swapped with m_NextCamera when a
    /// change finishes.
    /// </summary>
    public GameObject m_CurrCamera;
    /// <summary>
    /// Enabled during a change. Carries the transition effect and is placed using the next module's
    /// Offset_z.
    /// </summary>
    public GameObject m_NextCamera;

    /// <summary>
    /// True from ChangeNextSceneModule until ChangeSceneEffectEnd finishes.
    /// </summary>
    private bool m_isBeginChangeScene = false;


    /// <summary>
    /// Builds the pool. First it counts how often each prefab appears, then it adds the prefab
    /// object to m_sceneMap and adds one instantiated clone when the count is above one. Example:
    /// modules A, B, A give counts A=2 and B=1, so m_sceneMap holds A and B and m_bakSceneMap holds
    /// one clone of A. A prefab listed three times still gets only one clone.
    /// </summary>
    void InitSceneObj()
    {
        Dictionary<GameObject, int> useSceneCntMap = new Dictionary<GameObject, int>();
        for (int i = 0; i < m_SceneModuleList.Count; i++)
        {
            SceneModule sm =m_SceneModuleList[i];
            if (useSceneCntMap.ContainsKey(sm.prefab))
            { 
                useSceneCntMap[sm.prefab]++;
            }
            else
                useSceneCntMap[sm.prefab] = 1;
        }

        foreach (KeyValuePair<GameObject, int> kvpair in useSceneCntMap)
        {
            SceneInfo info = new SceneInfo();
            info.sceneObj = kvpair.Key;
            // Pool objects start on the hidden layer and only become visible when a module takes
            // them and changes their layer.
            GlobalFunction.SetAllLayer(info.sceneObj, Global.LAYER_HIDESCENE);
            info.isUse = false;
            m_sceneMap.Add(info);
            if (kvpair.Value>1)
            {
                SceneInfo bakInfo = new SceneInfo();
                bakInfo.sceneObj = (GameObject)Instantiate(kvpair.Key);
                // The clone is parented under this object. Only the clones are instantiated here.
                bakInfo.sceneObj.transform.parent = this.transform;
                GlobalFunction.SetAllLayer(bakInfo.sceneObj, Global.LAYER_HIDESCENE);
                bakInfo.isUse = false;
                m_bakSceneMap.Add(bakInfo);
            }
        }
    }

    /// <summary>
    /// Checks out the pool object for a module. If the primary entry is free, it is marked in use
    /// and the same object is returned. If the primary is already in use, the first clone whose
    /// name matches is marked in use and returned instead. If neither is found, an error is logged
    /// and null is returned.
    /// </summary>
    GameObject CheckInSceneObj(GameObject sceneObj)
    {
        int count = m_sceneMap.Count;
        for (int i = 0; i < count; i++)
        {
            if ((GameObject)m_sceneMap[i].sceneObj == sceneObj)
            {
                if (!m_sceneMap[i].isUse)
                {
                    m_sceneMap[i].isUse = true;
                    return sceneObj;
                }
                else
                {
                    //选取备用实例s
                    for (int j = 0; j < m_bakSceneMap.Count; j++)
                    {
                        // Unity adds "(Clone)" to the names of instantiated objects, so removing
                        // it gives the prefab object's name for the comparison.
                        string bakObjName = ((GameObject)m_bakSceneMap[j].sceneObj).name.Replace("(Clone)", string.Empty);
                        if (bakObjName == sceneObj.name)
                        {
                            m_bakSceneMap[j].isUse = true;
                            return m_bakSceneMap[j].sceneObj;
                        }
                    }
                    
                    Debug.LogError("Scene is not in bakSceneMap: " + sceneObj.name);
                    return null;
                }
            }
        }
        Debug.LogError("Scene is not in sceneMap and bakScenMap: " + sceneObj.name);
        return null;
    }

    /// <summary>
    /// Releases a pool object by reference, searching the primary list first and then the clones.
    /// An object that is in neither list is ignored without any message.
    /// </summary>
    void CheckOutSceneObj(GameObject sceneObj)
    {
        
        int count = m_sceneMap.Count;
        for (int i = 0; i < count; i++)
        {
            if ((GameObject)m_sceneMap[i].sceneObj == sceneObj)
            {
                m_sceneMap[i].isUse = false;
                return;
            }
            
        }

        count = m_bakSceneMap.Count;
        for (int i = 0; i < count; i++)
        {
            if ((GameObject)m_bakSceneMap[i].sceneObj == sceneObj)
            {
                m_bakSceneMap[i].isUse = false;
                return;
            }           
        }
    }
    /// <summary>
    /// Order matters here. The pool must exist before InitPreLoadScene checks out the first module.
    /// InitPreLoadScene must also set m_currSceneIndex before RandomNextScene compares its pick
    /// against it.
    /// </summary>
    public override IEnumerator InitBattleScene()
    {
        yield return StartCoroutine(base.InitBattleScene());
        InitSceneObj();
        InitPreLoadScene();
        RandomNextScene();
    }
    
    /// <summary>
    /// Called for every battle in the run. Battle 1 builds the player actors and both team AIs.
    /// Later battles keep the players, clear the enemy lists, rebuild the enemies and reset the
    /// existing AIs.
    /// </summary>
    public override void NormalModeInit()
    {
        // Damage counts are cleared with true only on the first battle of the run.
        GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1 ? true : false);

        int battleTime = 0;
        if (m_isDebugModel)
        {
            // Debug mode uses a fixed fight time. Otherwise the time is the first value in the
            // dungeon's value list, truncated to int.
            battleTime = 120;
        }
        else
        {
            battleTime = (int)DungeonsInfo.m_ValueList[0];
        }
        m_BattleUI.GetComponent<UIMountain>().SetFightTime(battleTime);
        TestDataInit();
        ClearSelectEnemyData();
        
        
        
        if (m_nowBattleIndex == 1)
        {
            #region 初始化BattleScene实例

            if (!m_isDebugModel)
            {
                // pos follows the order in which the formation's values are enumerated. pos also
                // advances for null slots, so an empty slot leaves its battle position unused.
                // Example: slots A, null, B put A at position 0 and B at position 2.
                ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
                if (formation != null)
                {
                    int pos = 0;
                    foreach (ClientDefine.S_Role role in formation.unitMap.Values)
                    {
                        if (role != null)
                        {
                            ClientDataManager.CurrNewPlayerData.CalRoleRunTime(role);
                            role.m_rData.m_battlePos = pos;
                            GameObject modleObj = GetMyselfModleObjInPreload((int)role.m_tableID);
                            // With an entry walk, the model starts m_runDistance behind its spot
                            // on z, and the Move state later walks it forward to the spot.
                            if (SelfEnterScence)
                            {
                                modleObj.transform.position = m_battleSelfPosList[pos].transform.position;
                                modleObj.transform.position = new Vector3(modleObj.transform.position.x, modleObj.transform.position.y, modleObj.transform.position.z - m_runDistance);
                            }
                            else
                            {
                                modleObj.transform.position = m_battleSelfPosList[pos].transform.position;
                            }
                            modleObj.transform.rotation = m_battleSelfPosList[pos].transform.rotation;
                            GlobalFunction.SetAllLayer(modleObj, Global.LAYER_MYSELF);
                            modleObj.tag = "Myself";
                            Actor actor = modleObj.GetComponent<Actor>();                        
                            m_myselfObjList.Add(modleObj);
                            actor.Init(role);
                            actor.m_indexInFormation = pos;
                            // The model was just appended, so its storage index is the last index
                            // of m_myselfObjList.
                            actor.m_indexInStorage = m_myselfObjList.IndexOf(modleObj);
                            m_myselfActorList.Add(actor);
                            actor.initManagers();
                        }
                        pos++;
                    }

                }
            }
            else
            {
                // In debug mode the roles come from m_myselfIdList. A role that fails to be
                // created is skipped, but its index i is still used as the battle position, which
                // can leave gaps.
                for (int i = 0; i < m_myselfIdList.Count; i++)
                {

                    ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], 5, false);
                    if (role == null)
                        continue;
                    ClientDataManager.CurrNewPlayerData.CalRoleRunTime(role);
                    role.m_rData.m_battlePos = i;
                    GameObject modleObj = GetMyselfModleObjInPreload((int)role.m_tableID);
                    if (SelfEnterScence)
                    {
                        modleObj.transform.position = m_battleSelfPosList[i].transform.position;
                        modleObj.transform.position = new Vector3(modleObj.transform.position.x, modleObj.transform.position.y, modleObj.transform.position.z - m_runDistance);
                    }
                    else
                    {
                        modleObj.transform.position = m_battleSelfPosList[i].transform.position;
                    }
                    modleObj.transform.rotation = m_battleSelfPosList[i].transform.rotation;
                    GlobalFunction.SetAllLayer(modleObj, Global.LAYER_MYSELF);
                    modleObj.tag = "Myself";
                    Actor actor = modleObj.GetComponent<Actor>();
                    m_myselfObjList.Add(modleObj);
                    actor.Init(role);
                    actor.m_indexInFormation = i;
                    actor.m_indexInStorage = m_myselfObjList.IndexOf(modleObj);
                    m_myselfActorList.Add(actor);
                    actor.initManagers();
                }
            }
            #endregion
        }
        else
        {
            // On later battles the enemy lists are emptied so the loop below can refill them for
            // the new group. The earlier enemy objects are not touched here.
            m_enemyObjList.Clear();
            m_enemyActorList.Clear();
        }
        #region 初始化DungeonsBattleScene实例
        for (int i = 0; i < m_enemyInfoList.Count; i++)
        {
            if (m_enemyInfoList[i] == null)
                continue;
            // Index i picks both the preloaded model and the spawn point. Null or failed entries
            // are skipped but keep their index, so the remaining enemies keep their assigned
            // spots.
            ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_enemyInfoList[i].id, m_enemyInfoList[i].level, true);
            if (role == null)
                continue;

            GameObject modleObj = GetEnemyModleObjInPreload(i);
            modleObj.SetActive(true);
            modleObj.name += "_Enemy";
            if (EnemyEnterScence)
            {
                modleObj.transform.position = m_battleEnemyPosList[i].transform.position;
                // Enemies that walk in start m_runDistance beyond their spot on +z, on the side
                // opposite the players.
                modleObj.transform.position = new Vector3(modleObj.transform.position.x, modleObj.transform.position.y, modleObj.transform.position.z + m_runDistance);
            }
            else
            {
                modleObj.transform.position = m_battleEnemyPosList[i].transform.position;
            }
            modleObj.transform.rotation = m_battleEnemyPosList[i].transform.rotation;
            GlobalFunction.SetAllLayer(modleObj, Global.LAYER_ENEMY);
            modleObj.tag = "Enemy";
            Actor actor = modleObj.GetComponent<Actor>();
            m_enemyObjList.Add(modleObj);
            actor.Init(role);
            actor.m_indexInFormation = i;
            actor.m_indexInStorage = m_enemyObjList.IndexOf(modleObj);
            m_enemyActorList.Add(actor);

        }

        // The enemy team AI is created only on the first battle. Later battles reuse it and pass
        // it the new enemy list.
        if (m_nowBattleIndex == 1)
        {
            GameObject enemyTeamAI = Instantiate(TeamAIPrefab) as GameObject;
            enemyTeamAI.transform.parent = this.transform;
            enemyTeamAI.tag = "Enemy";
            m_enemyTeamAI = enemyTeamAI.GetComponent<TeamAIManager>();
        }

        m_enemyTeamAI.InitMemberList(m_enemyObjList);

 
            // The player team AI gets its member list only once, because the players persist
            // across battles. Later battles only reset its skill cast list.
            if (m_nowBattleIndex == 1)
            {
                GameObject myselfTeamAI = Instantiate(TeamAIPrefab) as GameObject;
                myselfTeamAI.transform.parent = this.transform;
                myselfTeamAI.tag = "Myself";
                m_myselfTeamAI = myselfTeamAI.GetComponent<TeamAIManager>();
                m_myselfTeamAI.InitMemberList(m_myselfObjList);
            }
            else
            {
                m_myselfTeamAI.ResetTeamSkillCastList();
            }

            // Only the first battle starts the state machine from here. Later battles reach
            // NormalModeInit from inside the ChangeScene entry work, after m_nowBattleIndex has
            // already moved past 1.
            if (m_nowBattleIndex == 1)
            {
                if (SceneAnimation == null)
                    BeginStatus(Status.Move);
                else
                    BeginStatus(Status.Video);
            } 
        #endregion
    }

    /// <summary>
    /// Does the entry work for a state, then records that state in m_currStatus as the last step.
    /// If the dialogue check returns true, the whole transition is skipped and the status is not
    /// changed. Leaving Pause first calls TryResume.
    /// </summary>
    public override void BeginStatus(Status status)
    {
        if (checkDialogue(status))
            return;

        if (m_currStatus == Status.Pause)
        {
            TryResume();
        }
        if (status == Status.Video)
        {
            m_videoOver = false;
            if (!SceneAnimation.activeSelf)
                SceneAnimation.SetActive(true);
        }
        else if (status == Status.Move)
        {
            // The time scale is set to the speed chosen in the battle UI each time Move begins.
            Time.timeScale = UIMountain.m_GameSpeed;
            
        }
        else if (status == Status.ShowTime)
        {
            // Resets the timer that UpdateStatus compares with m_beginWaitTime before fighting
            // starts.
            m_timer = 0f;
        }
        else if (status == Status.Fighting)
        {

        }
        else if (status == Status.Pause)
        {
            Suspend();
        }
        else if (status == Status.End)
        {
            m_timer = 0f;
            // On End, every living actor on both sides is put into idle. The timer is reset for
            // the fade-out and end waits.
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                Actor myself = m_myselfActorList[i];
                if (!myself.IsDead())
                {
                    myself.StayIdle();
                }
            }

            for (int i = 0; i < m_enemyActorList.Count; i++)
            {
                Actor enemy = m_enemyActorList[i];
                if (!enemy.IsDead())
                {
                    enemy.StayIdle();
                }
            }
        }
        else if (status == Status.EndShow)
        {
            m_timer = 0f;
            // A win plays the win sound and the win pose for the living players. A loss does the
            // same for the living enemies.
            if (m_result == Result.Win)
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("SoundWin");
                for (int i = 0; i < m_myselfActorList.Count; i++)
                {
                    Actor myself = m_myselfActorList[i];
                    if (!myself.IsDead())
                    {
                        myself.StayWin();
                    }
                }
            }
            else
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("SoundLost");
                for (int i = 0; i < m_enemyActorList.Count; i++)
                {
                    Actor enemy = m_enemyActorList[i];
                    if (!enemy.IsDead())
                    {
                        enemy.StayWin();
                    }
                }
            }
        }
        else if (status == Status.Result)
        {
            // A loaded level whose name contains "StartBattle" goes straight back to MainCity. Any
            // other level plays the win or loss music.
            if (Application.loadedLevelName.Contains("StartBattle"))
                LoadScene.GotoScene("MainCity",false);
            else
            {
                if (m_result == Result.Win)
                {
                    GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Win", 1f, 0.5f, false);
                }
                else
                {
                    GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Lost", 1f, 0.5f, false);
                }

            }
        }
        else if (status == Status.ChangeScene)
        {
            // The battle index is advanced before NormalModeInit runs below, so that call treats
            // this as a later battle. Flag is cleared so the next state that uses it can issue its
            // one-time moves.
            m_timer = 0f;
            Flag = false;
            m_nowBattleIndex++;

            DeleteSkillMonster();

            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                int pos = m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                Vector3 selfPoint = m_battleSelfPosList[pos].transform.position;

                // Each player walks to its spot shifted by m_PosCDDistance on z. Example: a spot
                // at z 0 with a distance of 10 gives a target at z 10.
                selfPoint.z += m_PosCDDistance;

                m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                m_myselfActorList[i].MoveToBattleSelfPoint(selfPoint, m_myselfActorList[i]);
            }           
            
            // The next module, its camera position and the spawner position are set up before
            // NormalModeInit builds the enemies for the new group.
            ChangeNextSceneModule();
            NormalModeInit();
        }
        else if (status == Status.EnterNextScene)
        {
            Debug.Log("EnterNextScene " + m_currSceneIndex);
        }
        else if (status == Status.EnemyMove)
        {
            // Clears Flag so that EnemyMove sends the enemies toward their spots only once.
            m_timer = 0f;
            Flag = false;
        }
        m_currStatus = status;
    }

    /// <summary>
    /// Runs once per frame and polls the current state. Each branch checks its own finish condition
    /// and moves on through BeginStatus.
    /// </summary>
    public override void UpdateStatus()
    {
        if (m_currStatus == Status.Video)
        {
            if (m_videoOver)
            {
                BeginStatus(Status.Move);
                m_BattleUI.SetActive(true);
                SceneAnimation.SetActive(false);
            }
        }
        else if (m_currStatus == Status.Move)
        {
            // Move waits 0.5 seconds of scaled time. Flag then makes sure the walk orders are
            // issued only once.
            m_timer += Time.deltaTime;
            if (m_timer >=0.5f && !Flag)
            {
                Flag = true;


                if (SelfEnterScence)
                {
                    for (int i = 0; i < m_myselfActorList.Count; i++)
                    {
                        int pos = m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                        Vector3 selfPoint = m_battleSelfPosList[pos].transform.position;
                        m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;                      
                        m_myselfActorList[i].MoveToBattleSelfPoint(selfPoint, m_myselfActorList[i]); 
                    }
                }

                if (EnemyEnterScence)
                {
                    for (int i = 0; i < m_enemyActorList.Count; i++)
                    {
                        Vector3 enemyPoint = m_battleEnemyPosList[i].transform.position;
                        m_enemyActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                        m_enemyActorList[i].MoveToBattleSelfPoint(enemyPoint, m_enemyActorList[i]);
                    }
                }
            }

            // The flag stays true only if every entering player has finished moving. Finished
            // players that are not idle are set idle. When there is no player entry walk, the flag
            // is true at once.
            SelfStatusFlag = true;
            if (SelfEnterScence)
            {
                for (int i = 0; i < m_myselfActorList.Count; i++)
                {
                    if (m_myselfActorList[i].m_movementManager.IsFinishedMove())
                    {
                        if (
                            !m_myselfActorList[i].m_movementManager.IsInMoveState(MovementManager.Movement.Idle)
                            )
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

            EnemyStatusFlag = true;
            if (EnemyEnterScence)
            {
                // The loop is bounded by m_enemyObjList but indexes m_enemyActorList.
                // NormalModeInit appends to both lists together, so their counts match.
                for (int i = 0; i < m_enemyObjList.Count; i++)
                {
                    if (m_enemyActorList[i].m_movementManager.IsFinishedMove())
                    {
                        if (
                            !m_enemyActorList[i].m_movementManager.IsInMoveState(MovementManager.Movement.Idle)
                            )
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

            if (SelfStatusFlag && EnemyStatusFlag)
            {
                BeginStatus(Status.ShowTime);
            }
        }
        else if (m_currStatus == Status.ShowTime)
        {
            m_timer += Time.deltaTime;
            if (m_timer >= m_beginWaitTime)
            {
                BeginStatus(Status.Fighting);
            }
        }
        else if (m_currStatus == Status.Fighting)
        {
            bool isEnemyAllDead = true;
            bool isMyselfAllDead = true;

            // Each loop stops at the first living actor it finds. An empty list therefore counts
            // as all dead.
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                Actor myself = m_myselfActorList[i];
                if (!myself.IsDead())
                {
                    isMyselfAllDead = false;
                    break;
                }
            }

            for (int i = 0; i < m_enemyActorList.Count; i++)
            {
                Actor enemy = m_enemyActorList[i];
                if (!enemy.IsDead())
                {
                    isEnemyAllDead = false;
                    break;
                }
            }

            // A time-out sets the result to Lost and enters End. The all-dead check below still
            // runs in the same frame, so its result is the one kept if a side has also been wiped
            // out.
            if (m_BattleUI.GetComponent<UIMountain>().IsTimeOver())
            {
                m_result = Result.Lost;
                BeginStatus(Status.End);
            }

            if (isEnemyAllDead || isMyselfAllDead)
            {
                // While ActiveAllBornFightTimer returns true, the end of the fight is put off to a
                // later frame.
                if (ActiveAllBornFightTimer())
                {
                    return;
                }
                if (isEnemyAllDead)
                {
                    m_result = Result.Win;
                    // Clearing FadeOutBegin lets End fade out the dead enemies once after a win.
                    FadeOutBegin = false;
                }
                else
                {
                    m_result = Result.Lost;
                }

                BeginStatus(Status.End);
            }
        }
        else if (m_currStatus == Status.Pause)
        { }
        else if (m_currStatus == Status.End)
        {
            m_timer += Time.deltaTime;
            // After m_DeadEnemyFadeOutTime on a win with groups still left, every enemy fades out
            // once. FadeOutBegin keeps this from repeating.
            if (m_timer >= m_DeadEnemyFadeOutTime && !FadeOutBegin && m_result == Result.Win
                && m_nowBattleIndex < (int)DungeonsInfo.m_GroupCount
                )
            {
                    for (int i = m_enemyActorList.Count - 1; i >= 0; i--)
                    {
                        if (m_enemyActorList[i] != null)
                        {
                            m_enemyActorList[i].ActorDieFadeOut();
                        }
                    }

                FadeOutBegin = true;
            }
            
            // After m_endWaitTime the next state is chosen. Example: with a group count of 3, a
            // win in battle 2 goes to ChangeScene, or to CameraMove when this object is named
            // "BattleScene_Demo". A win in battle 3, or any loss, goes to EndShow.
            if (m_timer >= m_endWaitTime)
            {
                if (m_result == Result.Win && gameObject.name == "BattleScene_Demo"
                    && m_nowBattleIndex < (int)DungeonsInfo.m_GroupCount
                )
                {
                    BeginStatus(Status.CameraMove);
                }
                else if (m_result == Result.Win 
                          && m_nowBattleIndex < (int)DungeonsInfo.m_GroupCount
                    )
                {
                    BeginStatus(Status.ChangeScene);
                }
                else
                {
                    BeginStatus(Status.EndShow);
                }
            }
        }
        else if (m_currStatus == Status.EndShow)
        {
            m_timer += Time.deltaTime;
            if (m_timer >= m_endShowWaitTime)
            {                
                BeginStatus(Status.Result);
            }

            
        }
        else if (m_currStatus == Status.Result)
        { }
        else if (m_currStatus == Status.ChangeScene)
        {
            // On the first frame each actor only gets a false entry and is skipped. After that, an
            // actor that has finished walking out, or is dead, is marked true once. If it is
            // alive, it is placed m_PreCSDistance before its spot, sent walking to the spot, and
            // moved to the next-scene layer so the next camera shows it.
            SelfStatusFlag = true;
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                if (!m_isOutSceenMap.ContainsKey(i))
                { 
                    m_isOutSceenMap[i] = false;
                    continue;
                }
                
                if ((m_myselfActorList[i].m_movementManager.IsFinishedMove() && !m_isOutSceenMap[i]) || m_myselfActorList[i].IsDead())
                {
                    m_isOutSceenMap[i] = true;
                    if (!m_myselfActorList[i].IsDead())
                    {
                        int pos = m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                        GameObject modleObj = m_myselfObjList[i];
                        modleObj.transform.position = m_battleSelfPosList[pos].transform.position;
                        modleObj.transform.position = new Vector3(modleObj.transform.position.x, modleObj.transform.position.y, modleObj.transform.position.z - m_PreCSDistance);
                        Vector3 selfPoint = m_battleSelfPosList[pos].transform.position;

                        m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                        m_myselfActorList[i].MoveToBattleSelfPoint(selfPoint, m_myselfActorList[i]);
                        GlobalFunction.SetAllLayer(modleObj, Global.LAYER_NEXTSCENE);
                    }
                }
            }
                // The change is done only when every actor is marked. Marked actors that have
                // finished moving, or are dead, are set idle.
                foreach (KeyValuePair<int, bool> kvpair in m_isOutSceenMap)
                {
                    if (kvpair.Value)
                    {
                        if (m_myselfActorList[kvpair.Key].m_movementManager.IsFinishedMove()||m_myselfActorList[kvpair.Key].IsDead())
                        {
                            if (
                                (!m_myselfActorList[kvpair.Key].m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
                            )
                            {
                                m_myselfActorList[kvpair.Key].StayIdle();
                            }                            
                        }
                    }
                    else
                    {
                        SelfStatusFlag = false;  
                    }
                }

            // The map is cleared so the next module change starts with empty entries.
            if (SelfStatusFlag)
            {
                m_isOutSceenMap.Clear();
                BeginStatus(Status.EnterNextScene);
            }
        }
        else if (m_currStatus == Status.EnterNextScene)
        {
            // First waits until every player has finished moving or is dead. ResetMaterial then
            // runs on each such frame, and the state moves on only once the transition effect
            // reports that it has ended.
            SelfStatusFlag = true;
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                if (m_myselfActorList[i].m_movementManager.IsFinishedMove() || m_myselfActorList[i].IsDead())
                {
                    if (
                        !m_myselfActorList[i].m_movementManager.IsInMoveState(MovementManager.Movement.Idle)
                        
                        )
                    {
                        m_myselfActorList[i].StayIdle();
                    }
                }
                else
                {
                    SelfStatusFlag = false;

                }
            }

            if (SelfStatusFlag)
            {
                ResetMaterial();
                if (m_PPEffect.m_isEffectEnd)
                {
                    BeginStatus(Status.EnemyMove);
                }
            }
        }
        else if (m_currStatus == Status.EnemyMove)
        {
            // When enemies do not walk in, both team AIs are reset and the fight goes straight to
            // ShowTime.
            if (!EnemyEnterScence)
            {
                m_myselfTeamAI.ResetWhenNewBattle();
                m_enemyTeamAI.ResetWhenNewBattle();
                BeginStatus(Status.ShowTime);
                return;
            }

            m_timer += Time.deltaTime;
            if (!Flag)
            {
                Flag = true;
                for (int i = 0; i < m_enemyActorList.Count; i++)
                {
                    m_enemyActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                    Vector3 enemyPoint = m_battleEnemyPosList[i].transform.position;
                    m_enemyActorList[i].MoveToBattleSelfPoint(enemyPoint, m_enemyActorList[i]);
                }
            }
            // The list is rebuilt every frame, so each entry starts false. Every enemy that has
            // finished moving is therefore set idle again on each frame.
            List<bool> EnemyStatusFlagList = new List<bool>();

            EnemyStatusFlag = true;
            for (int i = 0; i < m_enemyActorList.Count; i++)
            {
                EnemyStatusFlagList.Add(false);
                if (m_enemyActorList[i].m_movementManager.IsFinishedMove())
                {
                    if (!EnemyStatusFlagList[i])
                    {
                        EnemyStatusFlagList[i] = true;
                        m_enemyActorList[i].StayIdle();                        
                    }
                }
                else
                {
                    EnemyStatusFlag = false;
                }
            }

            SelfStatusFlag = true;
            // Dead players are ignored. A living player that has finished moving takes the
            // rotation of the spot at its list index and is set idle.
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

            // Both team AIs are reset only once both sides are in place, and then the countdown to
            // the fight starts.
            if (EnemyStatusFlag && SelfStatusFlag)
            {
                m_myselfTeamAI.ResetWhenNewBattle();
                m_enemyTeamAI.ResetWhenNewBattle();
                BeginStatus(Status.ShowTime);
            }
        }
    }

    /// <summary>
    /// Picks m_nextSceneIndex. It does nothing once m_nowBattleIndex reaches the end of the enemy
    /// group list.
    /// </summary>
    void RandomNextScene()
    {
        if (m_nowBattleIndex >= DungeonsInfo.m_EnemyGroupList.Count)
            return;
        if (m_IsRandModule)
        {
            int randNextSceneIndex = Random.Range(0, m_SceneModuleList.Count);
            // A pick equal to the current module moves to the following index, wrapping to 0.
            // Example: Count 4 and pick 1 gives 2.
            if (randNextSceneIndex == m_currSceneIndex)
            {
                m_nextSceneIndex = (randNextSceneIndex + 1) % m_SceneModuleList.Count;
            }
            else
            {
                m_nextSceneIndex = randNextSceneIndex;
            }
        }
        else
        {
            // m_nowBattleIndex is counted from 1 while the list is counted from 0, so this entry
            // is the group of the following battle. Example: during battle 1, InitPreLoadScene
            // reads entry 0 and this reads entry 1.
            int groupID = (int)DungeonsInfo.m_EnemyGroupList[m_nowBattleIndex];
            EnemyGroupData egData = DataTables.GetEnemyGroupData(groupID);
            m_nextSceneIndex = (int)egData.m_SceneModuleID;
        }
    }

    /// <summary>
    /// Saves the starting camera and spawner positions that every later offset is measured from.
    /// Then it picks the first module, checks out its object, puts it on the current layer, moves
    /// the camera and spawner, and installs its lightmaps. It returns false when the battle index
    /// is past the group list or the module index is out of range.
    /// </summary>
    bool InitPreLoadScene()
    {
        m_initCameraPos = m_CurrCamera.transform.localPosition;
        m_initSpawnerPos = m_Spawner.transform.position;
        if (m_nowBattleIndex <= DungeonsInfo.m_EnemyGroupList.Count)
        {
            if (m_IsRandModule)
            {
                m_currSceneIndex = Random.Range(0, m_SceneModuleList.Count);
            }
            else
            {
                int groupID = (int)DungeonsInfo.m_EnemyGroupList[m_nowBattleIndex-1];
                EnemyGroupData egData = DataTables.GetEnemyGroupData(groupID);
                m_currSceneIndex = (int)egData.m_SceneModuleID;
            }

            if (m_currSceneIndex < m_SceneModuleList.Count)
            {
                GameObject sceneObj = CheckInSceneObj(m_SceneModuleList[m_currSceneIndex].prefab);
                m_SceneModuleList[m_currSceneIndex].obj = sceneObj;
                GlobalFunction.SetAllLayer(sceneObj, Global.LAYER_CURRSCENE);

                //调整相机与寻路怪的位置
                
                Vector3 tmpCameraPos = m_initCameraPos;
                // Offsets are applied to the saved starting position, not the current one.
                // Example: a starting camera z of 5 with Offset_z 20 gives -15.
                tmpCameraPos.z -= m_SceneModuleList[m_currSceneIndex].Offset_z;
                m_CurrCamera.transform.localPosition = tmpCameraPos;
                Vector3 tmpSpawnerPos = m_initSpawnerPos;
                tmpSpawnerPos.z -= m_SceneModuleList[m_currSceneIndex].Offset_z;
                m_Spawner.transform.position = tmpSpawnerPos;
                int lmCount = m_SceneModuleList[m_currSceneIndex].lightMap.Count;
                // The array holds only this module's maps, so its renderers' stored indices are
                // used as they are.
                LightmapData[] lmDatas = new LightmapData[lmCount];
                for (int i = 0; i < lmCount; i++)
                {
                    LightmapData tmpLMData = new LightmapData();
                    tmpLMData.lightmapFar = m_SceneModuleList[m_currSceneIndex].lightMap[i];
                    lmDatas[i] = tmpLMData;
                }
                LightmapSettings.lightmaps = lmDatas;


                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Prepares the next module for the change. It turns on m_NextCamera with a randomly chosen
    /// transition effect, at about even odds. It then checks out the next module's object, moves
    /// the camera and spawner, sets the layers, and joins both modules' lightmaps into one array.
    /// </summary>
    void ChangeNextSceneModule()
    {
        m_isBeginChangeScene = true;
        
        m_NextCamera.SetActive(true);
        float rand = Random.value;
        if (rand <= 0.5f)//Rect Cut
        {
            m_PPEffect = m_NextCamera.GetComponent<PP_CameraCut>();
        }
        else//Wave Fade In
        {
            m_PPEffect = m_NextCamera.GetComponent<PP_FadeIn_1>();
        }
        m_PPEffect.enabled = true;

        // When either module entry is null, the effect still runs but nothing else about the
        // module is set up.
        if (m_SceneModuleList[m_nextSceneIndex] == null || m_SceneModuleList[m_currSceneIndex] == null)
            return;

        // When the next module uses the same prefab as the current one, the primary entry is
        // already in use and CheckInSceneObj returns the clone.
        m_SceneModuleList[m_nextSceneIndex].obj = CheckInSceneObj(m_SceneModuleList[m_nextSceneIndex].prefab);
        //调整相机与寻路怪的位置
        Vector3 tmpCameraPos = m_initCameraPos;
        tmpCameraPos.z -= m_SceneModuleList[m_nextSceneIndex].Offset_z;
        m_NextCamera.transform.localPosition = tmpCameraPos;
        Vector3 tmpSpawnerPos = m_initSpawnerPos;
        tmpSpawnerPos.z -= m_SceneModuleList[m_nextSceneIndex].Offset_z;
        m_Spawner.transform.position = tmpSpawnerPos;

        // Each camera draws its own module through these layers. The players are put back on their
        // own layer, and the ChangeScene state later moves each arriving player to the next-scene
        // layer.
        GlobalFunction.SetAllLayer(m_SceneModuleList[m_currSceneIndex].obj, Global.LAYER_CURRSCENE);
        GlobalFunction.SetAllLayer(m_SceneModuleList[m_nextSceneIndex].obj, Global.LAYER_NEXTSCENE);
        for (int i = 0; i < m_myselfObjList.Count; i++)
        {
            GameObject obj = (GameObject)m_myselfObjList[i];
            GlobalFunction.SetAllLayer(obj, Global.LAYER_MYSELF);
        }

        //camera having Light Mapping need to close the culling mask of enemy          
        m_CurrCamera.GetComponent<Camera>().cullingMask &= ~(1 << (Global.LAYER_ENEMY & 31));

        int lmCount = m_SceneModuleList[m_currSceneIndex].lightMap.Count;
        int lmCount_Next = m_SceneModuleList[m_nextSceneIndex].lightMap.Count;
        int lmTotalCount = lmCount + lmCount_Next;
        // The current module's maps fill the first lmCount slots, and the next module's maps
        // follow them.
        LightmapData[] lmDatas = new LightmapData[lmTotalCount];
        for (int i = 0; i < lmCount; i++)
        {
            LightmapData tmpLMData = new LightmapData();
            tmpLMData.lightmapFar = m_SceneModuleList[m_currSceneIndex].lightMap[i];
            lmDatas[i] = tmpLMData;
        }
        for (int i = lmCount; i < lmTotalCount; i++)
        {
            LightmapData tmpLMData = new LightmapData();
            tmpLMData.lightmapFar = m_SceneModuleList[m_nextSceneIndex].lightMap[i - lmCount];
            lmDatas[i] = tmpLMData;
        }
        LightmapSettings.lightmaps = lmDatas;
        // Set the Lightmap index             
        MeshRenderer[] renderers = m_SceneModuleList[m_nextSceneIndex].obj.GetComponentsInChildren<MeshRenderer>();
        // The next module's renderer indices are raised by lmCount so they point into the second
        // part of the array. Example: with 2 current maps and 3 next maps, a next renderer at
        // index 1 becomes 3, which is the next module's second map.
        foreach (MeshRenderer renderer in renderers)
        {
            renderer.lightmapIndex += lmCount;
        }
    }

    /// <summary>
    /// Finishes a change and only acts during EnterNextScene; in any other state it returns false.
    /// It releases the old module object back to the pool and hides it, promotes the next module to
    /// the current layer, and hides dead players. It restores the enemy layer in the current
    /// camera's mask, with &amp; 31 keeping the shift within an int's 32 bits. It also swaps the
    /// two camera positions so the current camera takes the next module's view.
    /// </summary>
    public override bool ChangeSceneEffectEnd()
    {
        if (m_currStatus != Status.EnterNextScene)
            return false;

        Debug.Log("ChangeSceneEffectEnd " + m_currSceneIndex);
        CheckOutSceneObj(m_SceneModuleList[m_currSceneIndex].obj);
        GlobalFunction.SetAllLayer(m_SceneModuleList[m_currSceneIndex].obj, Global.LAYER_HIDESCENE);
        GlobalFunction.SetAllLayer(m_SceneModuleList[m_nextSceneIndex].obj, Global.LAYER_CURRSCENE);
        int count = m_myselfObjList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject modleObj = m_myselfObjList[i] as GameObject;
            if (modleObj.GetComponent<Actor>().IsDead())
            {
                GlobalFunction.SetAllLayer(modleObj, Global.LAYER_HIDESCENE);
            }
            else
            {
                GlobalFunction.SetAllLayer(modleObj, Global.LAYER_MYSELF);
            }
        }
        m_CurrCamera.GetComponent<Camera>().cullingMask |= 1 << (Global.LAYER_ENEMY & 31);
        Vector3 nextCameraPos = m_CurrCamera.transform.localPosition;
        m_CurrCamera.transform.localPosition = m_NextCamera.transform.localPosition;
        m_NextCamera.transform.localPosition = nextCameraPos;        
        // Reset the Lightmap index
        int sceneLMLength = m_SceneModuleList[m_nextSceneIndex].lightMap.Count;
        // Only the next module's maps stay in the array. Its renderer indices are lowered by the
        // old module's map count, which undoes the earlier raise. Example: an index of 3 with 2
        // old maps returns to 1.
        LightmapData[] lmDatas = new LightmapData[sceneLMLength];
        for (int i = 0; i < sceneLMLength; i++)
        {
            LightmapData tmpLMData = new LightmapData();
            tmpLMData.lightmapFar = m_SceneModuleList[m_nextSceneIndex].lightMap[i];
            lmDatas[i] = tmpLMData;
        }
        LightmapSettings.lightmaps = lmDatas;
        int tempIndex = m_SceneModuleList[m_currSceneIndex].lightMap.Count;
        MeshRenderer[] renderers = m_SceneModuleList[m_nextSceneIndex].obj.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            renderer.lightmapIndex -= tempIndex;
        }
             
        //移动到下一场景

        m_currSceneIndex = m_nextSceneIndex;
        // Runs after m_currSceneIndex is updated, so the random pick is compared with the new
        // current module. m_nowBattleIndex was already advanced when ChangeScene began.
        RandomNextScene();
        m_isBeginChangeScene = false;
        return true;
    }
}
