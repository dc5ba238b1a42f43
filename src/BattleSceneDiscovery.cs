/*
 * Runs a battle against box enemies. InitBattleScene instantiates the battle and result UI, loads
 * the dungeon data and waits for model preloading; NormalModeInit then places own actors and box
 * enemies and creates both team AI managers. BeginStatus and UpdateStatus form a per-frame state
 * machine that runs Video, Move, ShowTime, Fighting, End, EndShow and Result, with EnemyMove for a
 * later wave and Pause alongside. BeginStatus does the one-time work of entering a state, then
 * stores m_currStatus. UpdateStatus advances m_timer and calls BeginStatus once a state's exit
 * condition holds. Holding and dragging the first pointer turns the camera group around y.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJson;

public class BattleSceneDiscovery : BattleScene
{
	public BattleSceneDiscovery():base()
	{
		
	}	

	public override IEnumerator InitBattleScene()
	{
        GameObject mountainPrefab;
        // The tutorial scene gets its own mountain UI prefab.
        if (BattleScene.Active is BattleSceneTutorial)
        {
            mountainPrefab = Resources.Load<GameObject>("UI/UIRoot/BattleScene/UI Root Mountain Tutorial(2D)");
        }
        else
        {
            mountainPrefab = Resources.Load<GameObject>("UI/UIRoot/BattleScene/UI Root Mountain (2D)");
        }

		if(mountainPrefab != null)
            m_BattleUI = UnityEngine.Object.Instantiate(mountainPrefab,Vector3.zero,Quaternion.identity) as GameObject;
		
		GameObject resultPrefab = Resources.Load<GameObject>("UI/UIRoot/UI Root Result");
		if(resultPrefab != null)
		{
			GameObject resultUI = UnityEngine.Object.Instantiate(resultPrefab,Vector3.zero,Quaternion.identity) as GameObject;
			// The result UI is handed to UIMountain and starts hidden.
			if(resultUI != null)
			{
				m_BattleUI.GetComponent<UIMountain>().UIRootResult = resultUI;
				resultUI.SetActive(false);
			}
		}

		// Outside debug mode the dungeon comes from the player's current discovery dungeon; debug
		// mode keeps the DungeonID already set.
		if(!m_isDebugModel)
		{
			DungeonID = ClientDataManager.CurrNewPlayerData.m_discoveryDungeonID;
		}
		
		DungeonsInfo = DataTables.GetDungeonsData(DungeonID);
		
		// The coroutine waits here until preloading has finished before the distances are touched.
		yield return StartCoroutine(PreLoadAllModleInDungeon());
		
		// On a mirrored map every distance changes sign, so each offset points the other way.
		// m_runDistance 10 becomes -10, and an own actor's start z minus m_runDistance moves from
		// marker z - 10 to marker z + 10.
		if(OppositeMap)
		{
			m_battleDistance = -m_battleDistance;
			
			m_runDistance = -m_runDistance;
			
			m_PreCSDistance = -m_PreCSDistance;
			m_PosCDDistance = -m_PosCDDistance;
		}
        
	}

	public override void NormalModeInit()
	{
        GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);
        // Discovery fights use a fight time of 60.
        m_BattleUI.GetComponent<UIMountain>().SetFightTime(60);
        TestDataInit();
        ClearSelectEnemyData();

		if(!m_isDebugModel)
		{
			ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
			if(formation != null)
			{
				// index counts every formation slot, empty or not, so each actor takes the marker
				// of its own slot.
				int index = 0;
				foreach(var roleData in formation.unitMap.Values)
				{
					if(roleData == null)
					{
					}
					else
					{
						ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);
						
						// UpdateStatus reads this slot number in Move to choose the marker the
						// actor walks to.
						roleData.m_rData.m_battlePos = index;
						
                        GameObject myselfObj = GetMyselfModleObjInPreload((int)roleData.m_tableID);

						// When walking in, the actor is placed on the marker and its agent is
						// warped m_runDistance back on z; otherwise the agent is warped straight
						// onto the marker.
						if(SelfEnterScence)
						{
							myselfObj.transform.position = m_battleSelfPosList[index].transform.position;
							myselfObj.GetComponent<NavMeshAgent>().Warp(new Vector3(myselfObj.transform.position.x,
							                                              myselfObj.transform.position.y,
							                                              myselfObj.transform.position.z - m_runDistance));
						}
						else
						{
							myselfObj.GetComponent<NavMeshAgent>().Warp(m_battleSelfPosList[index].transform.position);
						}
						
						myselfObj.transform.rotation = m_battleSelfPosList[index].transform.rotation;
						GlobalFunction.SetAllLayer(myselfObj, Global.LAYER_MYSELF);
						myselfObj.tag = "Myself";
						Actor actor = myselfObj.GetComponent<Actor>();
						
						m_myselfObjList.Add(myselfObj);
						actor.Init(roleData);
                        actor.m_indexInFormation = index;
                        actor.m_indexInStorage = m_myselfObjList.IndexOf(myselfObj);

                        m_myselfActorList.Add(actor);
                        actor.initManagers();
						
					}
					++index;
				}
			}
		}
		else
		{
			// The debug path moves only the transform, with no agent Warp, and picks markers by
			// list position i. Null roles are skipped but still use up their i.
			for(int i = 0; i < m_myselfIdList.Count; ++i)
			{
				ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i],11);
                if (roleData == null)
                    continue;

				ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);

                GameObject myselfObj = GetMyselfModleObjInPreload((int)roleData.m_tableID);

  
				if(SelfEnterScence)
				{				
					myselfObj.transform.position = m_battleSelfPosList[i].transform.position;
					myselfObj.transform.position = new Vector3(myselfObj.transform.position.x,
				                                                     myselfObj.transform.position.y,
				                                                     myselfObj.transform.position.z -	m_runDistance);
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
				
			}
		}

		
		// Each non-null entry of m_enemyInfoList becomes an enemy on marker i, so a skipped entry
		// leaves its marker empty.
		for(int i = 0; i < m_enemyInfoList.Count; ++i)
		{
			if(m_enemyInfoList[i] == null)
						continue;
								
			// Enemy roles are created from the entry's id and level, with true as the third
			// argument.
			ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_enemyInfoList[i].id,m_enemyInfoList[i].level,true);
            if (roleData == null)
                continue;

            GameObject enemyObj = GetEnemyModleObjInPreload(i);
				
			GameObject obj = null;
            // m_boxType 1, 2 and 3 select the gold, silver and copper box prefabs. Any other value
            // loads no box, and the enemy object is then not activated here.
            if (ClientDataManager.CurrNewPlayerData.m_boxType == 1)
            {
                obj = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxGold");
            }
            else if (ClientDataManager.CurrNewPlayerData.m_boxType == 2)
            {
                obj = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxSilver");
            }
            else if (ClientDataManager.CurrNewPlayerData.m_boxType == 3)
            {
                obj = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxCopper");
            }
			
			if(obj != null)
			{
				// m_boxObj is reassigned for every enemy that gets a box, so it ends up holding
				// the last one; EndShow plays Open on it after a win.
				m_boxObj = Instantiate(obj) as GameObject;
				
				// The box becomes a child of the enemy's marker, scaled 7.5 on each axis, centred
				// on the marker and given the marker's local angles.
				m_boxObj.transform.localScale = new Vector3(7.5f,7.5f,7.5f);
				m_boxObj.transform.parent = m_battleEnemyPosList[i].transform;  
				m_boxObj.transform.localPosition = Vector3.zero;

                m_boxObj.transform.localEulerAngles = m_battleEnemyPosList[i].transform.localEulerAngles;

				enemyObj.SetActive(true);
			}

            enemyObj.name += "_Enemy";
			
			// Enemies walk in from the other side: their start is offset by +m_runDistance on z,
			// while own actors use -m_runDistance. A marker at z 20 with m_runDistance 10 puts the
			// enemy at z 30.
			if(EnemyEnterScence)
			{
                enemyObj.transform.position = m_battleEnemyPosList[i].transform.position;
                enemyObj.transform.position = new Vector3(enemyObj.transform.position.x,
                                                          enemyObj.transform.position.y,
                                                          enemyObj.transform.position.z +	m_runDistance);
			}
			else
			{
                // Without the walk-in, the enemy sits on its marker and copies the marker's local
                // rotation.
                enemyObj.transform.position = m_battleEnemyPosList[i].transform.position;
                enemyObj.transform.localEulerAngles = m_battleEnemyPosList[i].transform.localEulerAngles;
			}

            GlobalFunction.SetAllLayer(enemyObj, Global.LAYER_ENEMY);
            enemyObj.tag = "Enemy";
            Actor actor = enemyObj.GetComponent<Actor>();

            m_enemyObjList.Add(enemyObj);            
            actor.Init(roleData);
            actor.m_indexInFormation = i;
            actor.m_indexInStorage = m_enemyObjList.IndexOf(enemyObj);
            // Every enemy in this scene is typed as a box actor, set after Init.
            actor.m_actorType = Actor.ActorType.Box;

            m_enemyActorList.Add(actor);
		}
		
		// Both team AI managers are created on every call, enemy side first, each parented to this
		// scene and tagged by side.
		GameObject teamAImanager = GameObject.Instantiate(TeamAIPrefab) as GameObject;
		teamAImanager.transform.parent = transform;
		teamAImanager.tag = "Enemy";
		m_enemyTeamAI = teamAImanager.GetComponent<TeamAIManager>();
		
		m_enemyTeamAI.InitMemberList(m_enemyObjList);
		
		teamAImanager = GameObject.Instantiate(TeamAIPrefab) as GameObject;
		teamAImanager.transform.parent = transform;
		teamAImanager.tag = "Myself";
		m_myselfTeamAI = teamAImanager.GetComponent<TeamAIManager>();
		
		m_myselfTeamAI.InitMemberList(m_myselfObjList);

       
		
		// A scene animation makes the fight open in Video; without one it starts in Move.
		if(SceneAnimation == null)
			BeginStatus(Status.Move);
		else
			BeginStatus(Status.Video);
		
		ActorDamageInfoCount();
	}

    /// <summary>
    /// m_currStatus is assigned only at the end, so checks inside this method still see the
    /// previous state.
    /// </summary>
    public override void BeginStatus(Status status)
    {
		// When checkDialogue returns true, the transition is dropped and m_currStatus keeps its
		// old value.
		if (checkDialogue(status))
			return;

        // Leaving Pause resumes first, whatever the new state is.
        if (m_currStatus == Status.Pause)
            TryResume();

        if (status == Status.Video)
        {
            // UpdateStatus stays in Video until m_videoOver becomes true.
            m_videoOver = false;

            if (!SceneAnimation.activeSelf)
                SceneAnimation.SetActive(true);
        }
        else if (status == Status.Move)
        {
            // Move restores the time scale from UIMountain's game speed.
            Time.timeScale = UIMountain.m_GameSpeed;
        }
        else if (status == Status.ShowTime)
        {
            // UpdateStatus compares this timer with m_beginWaitTime.
            m_timer = 0f;//启动计时器
        }
        else if (status == Status.Fighting)
        {
        }
        else if (status == Status.Pause)
        {
            // Entering Pause suspends the scene; UpdateStatus does nothing while paused.
            Suspend();
        }
        else if (status == Status.End)
        {
            //停止所有人角色
            m_timer = 0f;
            
            // Every living actor on both sides goes idle; dead actors are left as they are.
            foreach (var actor in m_myselfActorList)
            {
                if (!actor.IsDead())
                {
                    actor.StayIdle();
                }
            }
            foreach (var actor in m_enemyActorList)
            {
                if (! actor.IsDead())
                {
                    actor.StayIdle();
                }
            }
        }
        else if (status == Status.EndShow)
        {
            //播放演出
            m_endShowWaitTime = 3f; //默认为3秒
            // UpdateStatus moves on to Result once m_timer reaches m_endShowWaitTime.
            m_timer = 0f;

            // On a win the box in m_boxObj opens, the open effect spawns at its position and the
            // living own actors play their win action. On a loss the living enemies do.
            if (m_result == Result.Win)
            {
                const string FX_BOX_OPEN = "Effect/Particles/BoxOpenEffect";
                
                m_boxObj.GetComponent<Animation>().Play("Open");
                GameObject prefabOpenBlast = (GameObject)Resources.Load(FX_BOX_OPEN);
                GameObject prefabOpenBlast2 = GameObject.Instantiate(prefabOpenBlast) as GameObject;
                prefabOpenBlast2.transform.position = m_boxObj.transform.position;

                GlobalFunction.GetSoundManager().PlaySoundEffect("SoundWin");

                foreach (var actor in m_myselfActorList)
                {
                    if (!actor.IsDead())
                    {
                        actor.StayWin();
                    }
                }
            }
            else
            {
                GlobalFunction.GetSoundManager().PlaySoundEffect("SoundLost");

                foreach (var actor in m_enemyActorList)
                {
                    if (!actor.IsDead())
                    {
                        actor.StayWin();
                    }
                }
            }
            
        }
        else if (status == Status.Result)
        {
            //播放音乐            
            if (m_result == Result.Win)
            {
                // Result picks the win or loss music from m_result; UpdateStatus does nothing
                // further in this state.
                GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Win", 1f, 0.5f,false);
            }
            else
            {
                GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Lost", 1f, 0.5f,false);
            }
            
        }
		else if (status == Status.EnemyMove) //进入boss攻击状态
		{
            // Clearing Flag lets the EnemyMove branch of UpdateStatus issue its move orders once.
            m_timer = 0f;
            Flag = false;
		}
        m_currStatus = status;
    }

    /// <summary>
    /// Called each frame: every branch checks its own state's exit condition and switches state
    /// through BeginStatus.
    /// </summary>
    public override void UpdateStatus()
    {
        if (m_currStatus == Status.Video)
        {
            // When the video ends, the state switches to Move, the battle UI is shown and the
            // scene animation is hidden.
            if (m_videoOver)
            {
                BeginStatus(Status.Move);

                m_BattleUI.SetActive(true);
                SceneAnimation.SetActive(false);
            }
        }        
        else if (m_currStatus == Status.Move)
        {
            // Move orders go out once, when m_timer reaches 0.5 and Flag is still false; Flag then
            // blocks any repeat.
            m_timer += Time.deltaTime;
            //处理角色移动
            if (m_timer >= 0.5f && ! Flag)
            {
                Flag = true;

                if (SelfEnterScence)
                {
                    for (int i = 0; i < m_myselfActorList.Count; ++i)
                    {
                        // Own actors walk to the marker of their formation slot (m_battlePos),
                        // enemies to the marker of m_indexInFormation; both stop within 0.2.
                        int index = m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
                        Vector3 pos = m_battleSelfPosList[index].transform.position;
                        m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                        m_myselfActorList[i].MoveToBattleSelfPoint(pos, m_myselfActorList[i]);
                    }
                }

                if (EnemyEnterScence)
                {
                    for (int i = 0; i < m_enemyActorList.Count; ++i)
                    {
                        Vector3 pos = m_battleEnemyPosList[m_enemyActorList[i].m_indexInFormation].transform.position;
                        m_enemyActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
                        m_enemyActorList[i].MoveToBattleSelfPoint(pos, m_enemyActorList[i]);
                    }
                }
            }

            // A side's flag stays true only if all of its walking actors have finished, and a side
            // that does not walk in counts as done at once. Finished actors get StayIdle only
            // while not already idle, so the call is not repeated every frame.
            SelfStatusFlag = true;

            if (SelfEnterScence)
            {
                for (int i = 0; i < m_myselfActorList.Count; ++i)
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
            EnemyStatusFlag = true;

            if (EnemyEnterScence)
            {
                // Both enemy lists grow together in NormalModeInit, so m_enemyObjList.Count also
                // bounds m_enemyActorList.
                for (int i = 0; i < m_enemyObjList.Count; ++i)
                {
                    if (m_enemyActorList[i].m_movementManager.IsFinishedMove())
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
            
            // ShowTime starts only when both sides are in place.
            if (SelfStatusFlag && EnemyStatusFlag)
                BeginStatus(Status.ShowTime);
        }
        else if (m_currStatus == Status.ShowTime)
        {
            m_timer += Time.deltaTime;
            // ShowTime is a fixed wait of m_beginWaitTime before the fight begins.
            if (m_timer >= m_beginWaitTime)
            {
                BeginStatus(Status.Fighting);
            }
        }
        else if (m_currStatus == Status.Fighting)
        {
            // A side counts as finished when none of its actors is alive; an empty list also
            // counts as finished.
            bool EnemyFinish = true;
            bool SelfFinish = true;

            foreach (var actor in m_myselfActorList)
            {
                if (!actor.IsDead())
                {
                    SelfFinish = false;
                    break;
                }
            }

            foreach (var actor in m_enemyActorList)
            {
                if (!actor.IsDead())
                {
                    EnemyFinish = false;
                    break;
                }
            }


            // Running out of fight time is a loss.
            if (m_BattleUI.GetComponent<UIMountain>().IsTimeOver())
            {
                m_result = Result.Lost;
                BeginStatus(Status.End);
            }

            if (EnemyFinish || SelfFinish)
            {
                // While ActiveAllBornFightTimer returns true, the outcome is put off and checked
                // again next frame.
                if (ActiveAllBornFightTimer())
                {
                    return;
                }

                // EnemyFinish is tested first, so if both sides are dead the result is a win.
                // FadeOutBegin is cleared so End can fade the enemies out.
                if (EnemyFinish)
                {
                    m_result = Result.Win;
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
        {
            //等待
        }
        else if (m_currStatus == Status.End)
        {
            m_timer += Time.deltaTime;

            // After m_DeadEnemyFadeOutTime, on a win with more groups left in the dungeon, all
            // enemy actors fade out once. Battle 1 with m_GroupCount 3 fades; battle 3 of 3 does
            // not.
            if (m_timer >= m_DeadEnemyFadeOutTime && !FadeOutBegin &&
                m_result == Result.Win && m_nowBattleIndex < (int)DungeonsInfo.m_GroupCount)
            {
                for (int i = (m_enemyActorList.Count - 1); i >= 0; --i)
                {
                    if (m_enemyActorList[i] != null)
                    {
                        m_enemyActorList[i].ActorDieFadeOut();
                    }
                }

                FadeOutBegin = true;
            }

            // End lasts m_endWaitTime, then EndShow begins.
            if (m_timer >= m_endWaitTime)
            {
                BeginStatus(Status.EndShow);
            }
        }
            
        else if (m_currStatus == Status.EndShow)
        {
            m_timer += Time.deltaTime;

            // EndShow lasts m_endShowWaitTime, which BeginStatus sets to 3.
            if (m_timer >= m_endShowWaitTime)
            {
                BeginStatus(Status.Result);
            }
        }
            
        else if (m_currStatus == Status.Result)
        {
        }
		else if(m_currStatus == BattleScene.Status.EnemyMove) //进入boss 攻击状态
		{
            // If enemies don't walk in there is nothing to wait for: both team AIs are reset and
            // ShowTime begins at once.
            if (!EnemyEnterScence)
            {
                m_myselfTeamAI.ResetWhenNewBattle();
                m_enemyTeamAI.ResetWhenNewBattle();

                BeginStatus(Status.ShowTime);
                return;
            }

            m_timer += Time.deltaTime;
			
			// Orders go out on the first frame only, and each enemy walks to marker i by its list
			// position.
			if(!Flag)
			{
                Flag = true;
				for (int i = 0; i < m_enemyActorList.Count; ++i)
				{
                    m_enemyActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
					Vector3 pos = m_battleEnemyPosList[i].transform.position;
					m_enemyActorList[i].MoveToBattleSelfPoint(pos, m_enemyActorList[i]);
				}
			}
			
			List<bool> StayIdleList = new List<bool>();
			
			EnemyStatusFlag = true;
			for (int i = 0; i < m_enemyActorList.Count; ++i)
			{
				StayIdleList.Add(false);
				
				if (m_enemyActorList[i].m_movementManager.IsFinishedMove())
				{
					if (!StayIdleList[i])  //同一个Actor 只执行一次 StayIdle
					{
						StayIdleList[i] = true;
						
						m_enemyActorList[i].StayIdle();
					}
				}
				else
				{
					EnemyStatusFlag = false;                        
				}
			}
			
			SelfStatusFlag = true;
			
			// Only living own actors are checked. Each one that has finished is turned to marker
			// i's rotation and set idle, and this repeats every frame until both sides are done.
			for (int i = 0; i < m_myselfActorList.Count; ++i)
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

            // Both team AIs are reset for the new wave before ShowTime, as on the no-walk path
            // above.
            if (EnemyStatusFlag && SelfStatusFlag)
			{
                m_myselfTeamAI.ResetWhenNewBattle();
                m_enemyTeamAI.ResetWhenNewBattle();
                BeginStatus(Status.ShowTime);
			}
		}
    }

    /// <summary>
    /// Turns the camera group around y while pointer 0 is held; input is ignored during Video.
    /// </summary>
    public override void UpdateCameraRotate(float deltaTime)
    {
        if (m_currStatus == Status.Video)
            return;
       
        if (GameInput.OnPressed(0))
        {
            // A press stores the start point; each held frame then measures from the last stored
            // point.
            m_clickPos = GameInput.GetMousePoint(0);
        }

        if (GameInput.OnHeld(0))
        {
            float RotateSpeed = 2.0f;
            Vector2 newClickPos = GameInput.GetMousePoint(0);
            float distance = Vector2.Distance(m_clickPos, newClickPos);
            Vector3 cameraRotate = CameraControl.Active.CameraGroup.transform.localEulerAngles;

            if(distance > 0)
            {
                float rotateAngle = 0f;
                // Direction comes from the x change alone, size from the full 2D distance times
                // deltaTime times RotateSpeed. A 50-unit drag to the right at deltaTime 0.02 adds
                // 50 times 0.02 times 2 = 2 degrees; with no x change the angle is negative.
                if (m_clickPos.x < newClickPos.x)
                {
                    rotateAngle = distance * deltaTime * RotateSpeed;
                }
                else
                {
                    rotateAngle = -distance * deltaTime * RotateSpeed;
                }

                float angle_y = cameraRotate.y + rotateAngle; 

                // C# % keeps the sign of the left operand, so negative angles also get 360 added:
                // -5 stays -5 after % 360, then becomes 355, while 365 simply wraps to 5.
                if (angle_y < 0)
                {
                    angle_y %= 360f;
                    angle_y += 360f;
                }
                else
                {
                    angle_y %= 360f;  
                }

                CameraControl.Active.CameraGroup.transform.localEulerAngles = new Vector3(cameraRotate.x, angle_y, cameraRotate.z); 
               // Moving the stored point means the next frame rotates only by the new drag.
               m_clickPos = newClickPos;
            }
        }
    }

}
