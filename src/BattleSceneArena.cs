/*
 * Sets up an arena fight between the player's formation and the roles in Arena.enemyList. A
 * coroutine first preloads both sides' models. Enemy instances go into a list whose slots match
 * Arena.enemyList, and that list is appended to PreloadModelGameObjectGroup.EnemyModelList.
 * NormalModeInit then takes the instances, places them on the position markers, tags and layers
 * them, and initializes their actors. Enemies are fetched by the same indices, so both loops must
 * walk Arena.enemyList in the same order. The first battle also builds own actors, creates both
 * TeamAIManager objects and starts the state machine; later battles only rebuild the enemy side
 * and reset the own team's skill cast list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJson;
using DG.Tweening;

public class BattleSceneArena : BattleSceneDynamic
{
    /// <summary>
    /// Number of own actors placed from the player's formation in the first, non-debug battle; the
    /// debug path does not change it.
    /// </summary>
    public int myCharCount;

    public BattleSceneArena():base()
    {
            
    }
        
    public override void BeginStatus(Status status)
    {
        base.BeginStatus(status);
    }

	public override void NormalModeInit()
	{
        // The flag passed here is true only when this is the first battle of the run.
        GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);
        // Professional challenges get a fight time of 90, every other arena fight 120.
        if (ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage)
        {
            m_BattleUI.GetComponent<UIMountain>().SetFightTime(90);
        }
        else
        {
            m_BattleUI.GetComponent<UIMountain>().SetFightTime(120);
        }

        // Own actors start this far behind their marker on z and walk in during Move.
        m_runDistance = 10f;
		TestDataInit();

        // Only the own side walks in: enemies are put straight onto their markers, while own
        // actors are offset by m_runDistance.
        EnemyEnterScence = false;
        SelfEnterScence = true;

        ClearSelectEnemyData();

        // Own actors are created only in the first battle; later battles keep the existing own
        // objects and lists.
        if (m_nowBattleIndex == 1)
        {
            if (!m_isDebugModel)
            { 
                ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
                if (formation != null)
                {
                    myCharCount = 0;
                    // index counts every formation slot, empty or not, so each actor uses the
                    // marker of its own slot; for slots A, empty, B, role B lands on
                    // m_battleSelfPosList[2].
                    int index = 0;
                    foreach (var roleData in formation.unitMap.Values)
                    {
                        if (roleData == null)
                        {
                        }
                        else
                        {
                            ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);

                            roleData.m_rData.m_battlePos = index;

                            GameObject myselfObj = GetMyselfModleObjInPreload((int)roleData.m_tableID);

                            if (SelfEnterScence)
                            {
                                // The transform is put on the marker, then the NavMeshAgent is
                                // warped m_runDistance back on z; a marker at z 5 with
                                // m_runDistance 10 starts the actor at z -5.
                                myselfObj.transform.position = m_battleSelfPosList[index].transform.position;
                                myselfObj.GetComponent<NavMeshAgent>().Warp(new Vector3(myselfObj.transform.position.x,
                                                                              myselfObj.transform.position.y,
                                                                              myselfObj.transform.position.z - m_runDistance));
                            }
                            else
                            {
                                myselfObj.transform.position = m_battleSelfPosList[index].transform.position;
                            }

                            myselfObj.transform.rotation = m_battleSelfPosList[index].transform.rotation;
                            GlobalFunction.SetAllLayer(myselfObj, Global.LAYER_MYSELF);
                            myselfObj.tag = "Myself";
                            Actor actor = myselfObj.GetComponent<Actor>();

                            m_myselfObjList.Add(myselfObj);
                            myCharCount++;

                            // Init runs before the index fields are set and before initManagers.
                            // m_indexInStorage is the entry just appended above, which is Count -
                            // 1 of m_myselfObjList.
                            actor.Init(roleData);
                            actor.m_indexInFormation = index;
                            actor.m_indexInStorage = m_myselfObjList.IndexOf(myselfObj);

                            m_myselfActorList.Add(actor);
                            actor.initManagers();

                            Collider collider = actor.gameObject.GetComponent<Collider>();
                            collider.enabled = true;

                            // A kinematic Rigidbody without gravity lets the enabled collider
                            // report trigger events without physics moving the actor.
                            Rigidbody rigi = actor.gameObject.AddComponent<Rigidbody>();
                            rigi.useGravity = false;
                            rigi.isKinematic = true;
                        }
                        ++index;
                    }
                }
            }
            else
            {
                // The debug path creates roles from m_myselfIdList with a fixed second argument of
                // 11 and places them by list position i. A null role is skipped, but its marker
                // index is still used up.
                for (int i = 0; i < m_myselfIdList.Count; ++i)
                {
                    ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], 11);
                    if (roleData == null)
                        continue;

                    ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);

                    GameObject myselfObj = GetMyselfModleObjInPreload((int)roleData.m_tableID); 

                    if (SelfEnterScence)
                    {
                        myselfObj.transform.position = m_battleSelfPosList[i].transform.position;
                        myselfObj.GetComponent<NavMeshAgent>().Warp(new Vector3(myselfObj.transform.position.x,
                                                                      myselfObj.transform.position.y,
                                                                      myselfObj.transform.position.z - m_runDistance));
                    }                       
                    else
                    {
                        myselfObj.transform.position = m_battleSelfPosList[i].transform.position;
                    }

                    myselfObj.transform.rotation = m_battleSelfPosList[i].transform.rotation;
                    GlobalFunction.SetAllLayer(myselfObj, Global.LAYER_MYSELF);
                    myselfObj.tag = "Myself";
                    Actor actor = myselfObj.GetComponent<Actor>();

                    m_myselfObjList.Add(myselfObj);
                    actor.Init(roleData);
                    actor.m_indexInFormation = i;
                    actor.m_indexInStorage = m_myselfObjList.IndexOf(myselfObj);

                    m_myselfActorList.Add(actor);
                    actor.initManagers();

                    Collider collider = actor.gameObject.GetComponent<Collider>();
                    collider.enabled = true;

                    Rigidbody rigi = actor.gameObject.AddComponent<Rigidbody>();
                    rigi.useGravity = false;
                    rigi.isKinematic = true;
                }
            }
        }
        // From the second battle on, fresh enemy lists replace the old ones before the new enemies
        // are added.
        if (m_nowBattleIndex > 1)
        {
            m_enemyObjList = new List<GameObject>();
            m_enemyActorList = new List<Actor>();
        }
        // Enemies are placed only when the player has a current formation, even though the enemies
        // themselves come from Arena.enemyList.
        ClientDefine.S_Formation defFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
        if (defFormation != null)
        {
            //防守阵型
            int index1 = 0;
            // index1 advances for every entry, null or not, so it stays equal to i and matches the
            // slot order used in PreLoadAllModleInDungeon.
            for (int i = 0; i < Arena.enemyList.Count; i++)
            {
                ClientDefine.S_Role roleData = Arena.enemyList[i];
                if (roleData == null)
                {
                }
                else
                {
                    // A new S_Role built from the list entry receives the runtime calculation and
                    // is given to Init, so the actor does not get the Arena.enemyList entry object
                    // itself.
                    ClientDefine.S_Role role2 = new ClientDefine.S_Role(roleData, false);

                    ClientDataManager.CurrNewPlayerData.CalRoleRunTime(role2);

                    GameObject enemyObj = GetEnemyModleObjInPreload(index1);
                    // A model that failed to load leaves a null slot. It is skipped, but index1
                    // still advances so later enemies keep their markers.
                    if (enemyObj == null)
                    {
                        ++index1;
                        continue;
                    }
                    enemyObj.SetActive(true);
                    enemyObj.name += "_Enemy";

                    if (EnemyEnterScence)
                    {
                        enemyObj.transform.position = m_battleEnemyPosList[index1].transform.position;
                        enemyObj.GetComponent<NavMeshAgent>().Warp(new Vector3(enemyObj.transform.position.x,
                                                                     enemyObj.transform.position.y,
                                                                     enemyObj.transform.position.z - m_runDistance));
                    }
                        
                    else
                    {
                        // Because EnemyEnterScence is false, this branch is the one taken: the
                        // agent is warped onto the marker so it agrees with the transform.
                        enemyObj.transform.position = m_battleEnemyPosList[index1].transform.position;
                        enemyObj.GetComponent<NavMeshAgent>().Warp(enemyObj.transform.position);
                    }
                        
                    enemyObj.transform.rotation = m_battleEnemyPosList[index1].transform.rotation;
                    GlobalFunction.SetAllLayer(enemyObj, Global.LAYER_ENEMY);
                    enemyObj.tag = "Enemy";
                    Actor actor = enemyObj.GetComponent<Actor>();

                    m_enemyObjList.Add(enemyObj);
                    actor.Init(role2);
                    actor.m_indexInFormation = index1;
                    actor.m_indexInStorage = m_enemyObjList.IndexOf(enemyObj);
                    
                    m_enemyActorList.Add(actor);
                    actor.initManagers();

                    Collider collider = actor.gameObject.GetComponent<Collider>();
                    collider.enabled = true;
                    
                    // Calls the actor's arenaEnemyCheckSkill by name every second, starting after
                    // one second. The name must match a method on the Actor component for Unity to
                    // find it.
                    actor.InvokeRepeating("arenaEnemyCheckSkill", 1f, 1f);
                }
                ++index1;
            }
        }

        // Team AI managers are created only in the first battle and parented to this scene object;
        // later battles reuse them.
        if (m_nowBattleIndex == 1)
        {
            GameObject teamAImanager = GameObject.Instantiate(TeamAIPrefab) as GameObject;
            teamAImanager.transform.parent = transform;
            teamAImanager.tag = "Enemy";
            m_enemyTeamAI = teamAImanager.GetComponent<TeamAIManager>();
        }

        // Runs in every battle, so the enemy AI always tracks the current m_enemyObjList.
        m_enemyTeamAI.InitMemberList(m_enemyObjList);

        if (m_nowBattleIndex == 1)
        {
            GameObject teamAImanager = GameObject.Instantiate(TeamAIPrefab) as GameObject;
            teamAImanager.transform.parent = transform;
            teamAImanager.tag = "Myself";
            m_myselfTeamAI = teamAImanager.GetComponent<TeamAIManager>();

            m_myselfTeamAI.InitMemberList(m_myselfObjList);

            // With a scene animation the fight opens in Video, otherwise it goes straight to Move.
            if (SceneAnimation == null)
                BeginStatus(Status.Move);
            else
                BeginStatus(Status.Video);
        }
        if (m_nowBattleIndex > 1)
        {
            // The own team AI keeps its members across battles; only its skill cast list is reset.
            m_myselfTeamAI.ResetTeamSkillCastList();
        }
        
        ActorDamageInfoCount();
	}
    protected override void PreloadEnemyWrapper(Preloader loader, int id, string prefab, List<GameObject> list, int index)
    {
        // The loader calls back with the loaded prefab, and the instance is written into slot
        // index. The list must therefore already hold that slot. On failure the error is logged
        // and the slot stays null.
        loader.AddLoader(id, prefab, delegate(GameObject _prefab)
        {
            if (_prefab == null)
            {
                Debug.LogError(prefab + " load failed");
                return;
            }
            GameObject obj = (GameObject)GameObject.Instantiate(_prefab);
            list[index] = obj;
        });
    }

    protected override IEnumerator PreLoadAllModleInDungeon()
    {
        FxPool.enteredBattle(-1);

        Preloader loader = new Preloader();
		
		//防守阵型 永远是玩家
		if(m_isDebugModel)
        {            
            // Debug mode preloads from the base attribute table entry of each id; otherwise the
            // roles of the player's current formation are preloaded.
            for(int i = 0; i < m_myselfIdList.Count; i++)
            {
                BaseAttributeData bData = DataTables.GetBaseAttributeData(m_myselfIdList[i]);

                PreloadSelfMapWrapper(loader, m_myselfIdList[i], bData.m_Prefab, bData.m_ID);
            }
        }
        else
        {
            //自身
            ClientDefine.S_Formation defFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
            if (defFormation != null)
            {
                foreach (var roleData in defFormation.unitMap.Values)
                {
                    if (roleData == null)
                    {
                    }
                    else
                    {
                        PreloadSelfMapWrapper(loader, roleData.m_data.m_ID, roleData.m_data.m_Prefab, (int)roleData.m_tableID);
                    }
                }
            }
        }

        //敌人
        List<GameObject> ModleList = new List<GameObject>();
        // A null placeholder is added for every entry, including empty ones, so ModleList[i]
        // always corresponds to Arena.enemyList[i] when the callbacks fill it.
        for (int i = 0; i < Arena.enemyList.Count; i++)
        {
            ClientDefine.S_Role roleData = Arena.enemyList[i];
            if (roleData == null)
            {
                ModleList.Add(null);
            }
            else
            {
                ModleList.Add(null);
                
                PreloadEnemyWrapper(loader, roleData.m_data.m_ID, roleData.m_data.m_Prefab, ModleList, i);
            }
        }
        // The list is registered before loading has finished; the load callbacks fill its slots
        // afterwards.
        PreloadModelGameObjectGroup.EnemyModelList.Add(ModleList);

        // Execution resumes only after the loader's wait coroutine completes, so the queued loads
        // can fill ModleList before preloadActorsFinished runs.
        yield return StartCoroutine(loader.wait()); //开启协程，开始异步载入完成所有模型

        preloadActorsFinished();
		//开场先播一段视频镜头
        if (!Application.loadedLevelName.Contains("DJC_KF")) 
        {
            // The intro camera clip depends on the loaded level name: DJC_Begin when it lacks
            // DJC_KF, DJC_Begin2 when it contains it.
            Camera.main.GetComponent<Animation>().Play("DJC_Begin");
        }
        else
        {
            Camera.main.GetComponent<Animation>().Play("DJC_Begin2");
        }
    }
}
