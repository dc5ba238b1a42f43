/*
 * Sets up a mine battle: it preloads models for the current formation and for the enemies in
 * Book_Mine.mineEnemies, places both sides on the field and, on the first battle, plays an
 * elevator intro. PreLoadAllModleInDungeon queues the model loads and reports when they are done.
 * NormalModeInit then takes those preloaded objects, creates the actors, skips enemies already
 * beaten according to the consumed-HP data and builds the two team AIs. On the first battle it
 * also starts sceneAnimation. That coroutine holds the scene in Video status, walks the allies
 * onto a lift, lowers it and moves them to the inner fight points. It then switches to Move status
 * and resets both AIs.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using tornevan.Bundle;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 进入副本时，创建角色模型
/// </summary>
public class BattleSceneMine : BattleScene
{
    // 是否PVP战斗
    public static bool isPvP = false;
    // 是否反击战
    public static bool isFightBack = false;

    public static int enemyGroupID;

    /// <summary>
    /// Counts allies that have finished the entry walk. sceneAnimation resets it to zero and waits
    /// until it equals the number of ally actors, so each arriving actor must add one for that wait
    /// to end.
    /// </summary>
    [HideInInspector]
    public int enterPhaseMoveCompleteCount;

    /// <summary>
    /// Returns true when more than 86400 seconds (one day) have passed since the stored timestamp.
    /// It stores the current time on every call, so a second call within a day returns false. With
    /// no stored value the default 0 makes the difference the full Unix time, so the first visit
    /// shows the animation. Example: stored 1,000,000 and now 1,090,000 gives 90,000 &gt; 86400, so
    /// the result is true.
    /// </summary>
    public bool shouldShowAnimation()
    {
        DateTime timeStamp = DateTime.UtcNow;
        int lastOpenTime = PlayerPrefs.GetInt(mineTimeStampKey, 0);
        PlayerPrefs.SetInt(mineTimeStampKey, (int)Utility.DateTimeToUnixTime(timeStamp));
        return Utility.DateTimeToUnixTime(timeStamp) - lastOpenTime > 86400L;
    }

    /// <summary>
    /// Set from shouldShowAnimation at the start of sceneAnimation; when false, the walk and
    /// outer-lift phase is skipped.
    /// </summary>
    [HideInInspector]
    public static bool shouldPlayEnterAnimation = true;
    /// <summary>
    /// Reset to true at the start of sceneAnimation, before it is checked for the inner lift
    /// descent.
    /// </summary>
    [HideInInspector]
    public static bool shouldPlayDescendAnimation = true;

    /// <summary>
    /// The key includes the character name, so each character keeps its own last-visit time.
    /// </summary>
    private string mineTimeStampKey
    {
        get
        {
            return "mineTS" + ClientDataManager.CurrNewPlayerData.m_sPlayer.m_charName;
        }
    }

    public MineEnvironments environment;
    public Camera outer;

    public Camera innerMain;
    public Camera innerWall;
    /// <summary>
    /// Indexed by formation slot number, counting empty slots, when allies are warped inside. The
    /// formation must not have more slots than this array holds.
    /// </summary>
    public Transform[] innerFightPositions = new Transform[5];

    /// <summary>
    /// Video status and Actor.shouldReduceRoleCD = false hold the fight and cooldowns while the
    /// intro plays. Both are restored at the end, together with Move status.
    /// </summary>
    private IEnumerator sceneAnimation()
    {
        BeginStatus(Status.Video);
        Actor.shouldReduceRoleCD = false;

        bool shouldShow = shouldShowAnimation();
        shouldPlayEnterAnimation = shouldShow;
        shouldPlayDescendAnimation = true;
        yield return new WaitForSeconds(0.2f);
        if (shouldPlayEnterAnimation)
        {
            Debug.Log("play enter scene animation");

            // Each ally walks to the self position of its stored battle slot. Colliders are on
            // only for this walk and are turned off once every ally has arrived.
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                int nPos = (int)m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                Vector3 targetPos = m_battleSelfPosList[nPos].transform.position;
                m_myselfActorList[i].GetComponent<NavMeshAgent>().stoppingDistance = 0.2f;
                m_myselfActorList[i].MoveToBattleSelfPoint(targetPos, m_myselfActorList[i]);
                m_myselfActorList[i].GetComponent<Collider>().enabled = true;
            }

            enterPhaseMoveCompleteCount = 0;
            // Polls every 0.2 seconds and exits only after the counter reaches the ally count.
            while (enterPhaseMoveCompleteCount < m_myselfActorList.Count)
            {
                yield return new WaitForSeconds(0.2f);
            }

            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                m_myselfActorList[i].GetComponent<Collider>().enabled = false;
            }

            yield return new WaitForSeconds(1);

            // With the agents disabled, parenting to the outer lift lets the lift's transform
            // carry the models down.
            for (int i = 0; i < m_myselfActorList.Count; i++)
            {
                m_myselfActorList[i].GetComponent<NavMeshAgent>().enabled = false;
                m_myselfActorList[i].gameObject.transform.parent = environment.outerLift.transform;
            }

            StartCoroutine(GameObjectShake.Shake(Camera.main.gameObject, 0.5f, 0, 0.02f));
            StartCoroutine(environment.outerLift.moveDown());

            // A fixed five-second wait lets the lift and the shake play out; nothing checks that
            // moveDown has finished.
            yield return new WaitForSeconds(5);
        }

        var formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();

        if (formation != null)
        {
            // index counts every formation slot, empty ones too, so slot 2 always maps to
            // innerFightPositions[2] even when slot 1 is empty.
            int index = 0;
            foreach (var roleData in formation.unitMap.Values)
            {
                if (roleData != null)
                {
                    for (int i = 0; i < m_myselfActorList.Count; i++)
                    {
                        // Actors are matched to slots by table ID; the first match is moved and
                        // the search stops.
                        if (roleData.m_tableID == m_myselfActorList[i].m_roleData.m_tableID)
                        {
                            // The actor is detached from the lift before its agent is re-enabled,
                            // so Warp places it at world coordinates.
                            m_myselfActorList[i].gameObject.transform.parent = null;
                            m_myselfActorList[i].GetComponent<NavMeshAgent>().enabled = true;                      
                            m_myselfActorList[i].GetComponent<NavMeshAgent>().Warp(innerFightPositions[index].position);
                            m_myselfActorList[i].gameObject.transform.rotation = innerFightPositions[index].rotation;
                            break;
                        }
                    }
                }
                index++;
            }
        }

        // innerMain serves only as a template: its pose and render settings are copied onto outer,
        // then it is turned off again, so outer alone renders the inside view.
        innerMain.gameObject.SetActive(true);
        outer.transform.position = innerMain.transform.position;
        outer.transform.rotation = innerMain.transform.rotation;
        outer.cullingMask = innerMain.cullingMask;
        outer.depth = innerMain.depth;
        outer.clearFlags = innerMain.clearFlags;
        innerMain.gameObject.SetActive(false);

        innerWall.gameObject.SetActive(true);

        if (shouldPlayDescendAnimation)
        {
            environment.liftDown();
            StartCoroutine(GameObjectShake.Shake(Camera.main.gameObject, 0.5f, 4.5f, 0.02f));

            yield return new WaitForSeconds(5);
        }
        // Adds the Default layer bit to the mask copied from innerMain. With Default at layer 0, a
        // mask of 0b100 becomes 0b101.
        outer.cullingMask = (1 << LayerMask.NameToLayer("Default")) | outer.cullingMask;
        Actor.shouldReduceRoleCD = true;
        BeginStatus(Status.Move);
        // Both team AIs are reset last, after the actors stand at their inner positions.
        m_enemyTeamAI.ResetWhenNewBattle();
        m_myselfTeamAI.ResetWhenNewBattle();
    }

    /// <summary>
    /// Queues model loads for the allies and for each enemy, waits for the preloader, then calls
    /// preloadActorsFinished. Debug mode takes the allies from m_myselfIdList; otherwise they come
    /// from the current formation, skipping empty slots.
    /// </summary>
    protected override IEnumerator PreLoadAllModleInDungeon()
    {
        FxPool.enteredBattle(-1);

        var preloader = new Preloader();

        if (m_isDebugModel)
        {
            for (int i = 0; i < m_myselfIdList.Count; i++)
            {
                var bData = DataTables.GetBaseAttributeData(m_myselfIdList[i]);
                PreloadSelfMapWrapper(preloader, m_myselfIdList[i], bData.m_Prefab, bData.m_ID);
            }
        }
        else
        {
            var formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
            if (formation != null)
            {
                foreach (var roleData in formation.unitMap.Values)
                {
                    if (roleData == null)
                        continue;
                    
                    PreloadSelfMapWrapper(preloader, roleData.m_data.m_ID, roleData.m_data.m_Prefab, (int)roleData.m_tableID);
                }
            }
        }

        // ModleList gets one null entry per mineEnemies index, whether or not that enemy exists.
        // Entry i therefore belongs to enemy i, and NormalModeInit asks for enemy models by that
        // same index.
        var ModleList = new List<GameObject>();
        for (int i = 0; i < Book_Mine.mineEnemies.Count; i++)
        {
            var role = Book_Mine.mineEnemies[i];
            if (role != null)
            {
                BaseAttributeData bData = DataTables.GetBaseAttributeData(role.m_data.m_ID);
                ModleList.Add(null);
                PreloadEnemyWrapper(preloader, bData.m_ID, bData.m_Prefab, ModleList, i);
            }
            else
            {
                ModleList.Add(null);
            }
        }
        // The list is appended to EnemyModelList rather than replacing earlier entries.
        PreloadModelGameObjectGroup.EnemyModelList.Add(ModleList);
        
        yield return StartCoroutine(preloader.wait());
        
        preloadActorsFinished();
    }

    /// <summary>
    /// 正常模式的BaseInit
    /// </summary>
    public override void NormalModeInit()
    {
        GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);
        // Every mine battle gets a 90 fight time.
        m_BattleUI.GetComponent<UIMountain>().SetFightTime(90);
        TestDataInit();
        
        SelfEnterScence = false;
        
        EnemyEnterScence = true;
        // m_runDistance is negated on every call; the result sets the z offset for allies and the
        // x offset for enemies below.
        m_runDistance = -m_runDistance;

        //清楚缓存数据，主要是selectEnemyRoleData
        ClearSelectEnemyData();

        DungeonsInfo.m_GroupCount = 1;

        //执行一次就行
        if (m_nowBattleIndex == 1)
        {
            // Allies are created only on the first battle; later battles keep the same actors.
            var formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
            if (formation != null)
            {
                int index = 0;
                foreach (var roleData in formation.unitMap.Values)
                {
                    if (roleData != null)
                    {
                        ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);
                        // m_battlePos is the formation slot index, counting empty slots;
                        // sceneAnimation reads it to pick the walk target.
                        roleData.m_rData.m_battlePos = index;

                        GameObject obj = GetMyselfModleObjInPreload((int)roleData.m_tableID);
                        // Warps to the slot position first, then again shifted by -m_runDistance
                        // on z. Example: slot z 10 and m_runDistance -5 gives z 15.
                        obj.GetComponent<NavMeshAgent>().Warp(m_battleSelfPosList[index].transform.position);
                        obj.GetComponent<NavMeshAgent>().Warp(new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z - m_runDistance));

                        obj.transform.rotation = m_battleSelfPosList[index].transform.rotation;

                        GlobalFunction.SetAllLayer(obj, Global.LAYER_MYSELF);
                        obj.tag = "Myself";

                        var act = obj.GetComponent<Actor>();
                        m_myselfObjList.Add(obj);

                        act.Init(roleData);
                        act.m_indexInFormation = index;//当前阵型的位置
                        // IndexOf right after Add returns the new last index, as long as the
                        // object was not already in the list.
                        act.m_indexInStorage = m_myselfObjList.IndexOf(obj);//真正数据的位置
                        m_myselfActorList.Add(act);

                        //多态需要
                        act.initManagers();
                    }
                    index++;
                }
            }
        }

        // Later battles start with fresh enemy lists, while the allies carry over.
        if (m_nowBattleIndex > 1)
        {
            m_enemyObjList = new List<GameObject>();
            m_enemyActorList = new List<Actor>();
        }

        for (int i = 0; i < Book_Mine.mineEnemies.Count; i++)
        {
            if (Book_Mine.mineEnemies[i] == null)
            {
                continue;
            }

            ClientDefine.S_Role roleData = Book_Mine.mineEnemies[i];

            int hp = (int)roleData.m_attrList[0];
            // Consumed HP is read by the same index i as the enemy, so m_nMonConsumedHP must be
            // aligned with mineEnemies and at least as long.
            int consumedHp = ClientDataManager.CurrNewPlayerData.m_MjlmClimbTowerInfo.m_nMonConsumedHP[i];

            //该层的角色挑战成功后这层为0，不创建

            if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Mine && consumedHp == -1)
            {
                continue;
            }

            //来袭战斗挑战成功后这层血为0，不创建
            if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarComeing && consumedHp == hp)
            {
                continue;
            }

            if (roleData == null)
            {
                continue;
            }

            GameObject obj = GetEnemyModleObjInPreload(i);

            if (obj == null)
            {
                continue;
            }

            obj.SetActive(true);

            obj.name = obj.name + "_Enemy";
            // Each enemy warps to enemy position i, then shifts by m_runDistance on x.
            obj.GetComponent<NavMeshAgent>().Warp(m_battleEnemyPosList[i].transform.position);
            obj.GetComponent<NavMeshAgent>().Warp(new Vector3(obj.transform.position.x + m_runDistance, obj.transform.position.y, obj.transform.position.z));

            obj.transform.rotation = m_battleEnemyPosList[i].transform.rotation;

            GlobalFunction.SetAllLayer(obj, Global.LAYER_ENEMY);
            obj.tag = "Enemy";

            var act = obj.GetComponent<Actor>();
            m_enemyObjList.Add(obj);

            act.Init(roleData);
            act.m_indexInFormation = i;
            act.m_indexInStorage = m_enemyObjList.IndexOf(obj);

            act.initManagers();

            // Starting HP is the HP attribute minus the HP already lost. Example: 1000 HP with 300
            // consumed starts at 700.
            act.m_roleData.m_rData.m_currHp = act.GetAttribute(Actor.AttrType.HP) - consumedHp;
            m_enemyActorList.Add(act);
        }

        // Team AI objects are created once and parented to this scene. The enemy AI gets its
        // member list on every battle, the allied AI only here.
        if (m_nowBattleIndex == 1)
        {
            GameObject temp = GameObject.Instantiate(TeamAIPrefab) as GameObject;
            temp.transform.parent = transform;
            temp.tag = "Enemy";
            m_enemyTeamAI = temp.GetComponent<TeamAIManager>();
        }

        m_enemyTeamAI.InitMemberList(m_enemyObjList);

        if (m_nowBattleIndex == 1)
        {
            GameObject temp = GameObject.Instantiate(TeamAIPrefab) as GameObject;
            temp.transform.parent = transform;
            temp.tag = "Myself";
            m_myselfTeamAI = temp.GetComponent<TeamAIManager>();
            m_myselfTeamAI.InitMemberList(m_myselfObjList);
            // The intro coroutine starts only on the first battle and ends by switching to Move
            // status.
            StartCoroutine(sceneAnimation());
        }
        if (m_nowBattleIndex > 1)
        {
            m_myselfTeamAI.ResetTeamSkillCastList();
        }

        ActorDamageInfoCount();
    }

    /// <summary>
    /// 设置副本序列怪组ID
    /// </summary>
    protected override void SetEnemyIDList()
    {
        // Adds an entry only for enemies with data and a positive ID, so m_enemyInfoList can be
        // shorter than mineEnemies and its indices need not match.
        for (int i = 0; i < Book_Mine.mineEnemies.Count; i++)
        {
            if (Book_Mine.mineEnemies[i] != null && Book_Mine.mineEnemies[i].m_data != null && Book_Mine.mineEnemies[i].m_data.m_ID > 0)
            {
                EnemyInfo info = new EnemyInfo();
                info.id = Book_Mine.mineEnemies[i].m_data.m_ID;
                info.level = (short)Book_Mine.mineEnemies[i].m_level;
                info.extraRateHP = 0;
                info.extraRatePA = 0;
                info.extraRateMA = 0;
                info.extraRatePD = 0;
                info.extraRateMD = 0;
                m_enemyInfoList.Add(info);
            }
        }
        // Battle music starts once the enemy list is built.
        GlobalFunction.GetSoundManager().PlayBGM("MJLM_Battle_Base");
    }
}
