/*
 * Runs a dragon boss battle. NormalModeInit places own and enemy actors, and CreateDragonBaby
 * spawns an egg actor above each TransformList point and starts a 30 second timer.
 * SpecialBattleUpdate chains three per-frame timers: when the egg timer runs out, surviving eggs
 * take 10000 damage; once DieCount reaches the egg count a black screen effect plays; after it,
 * the boss, enemy 0, is reset and lowered from 5 units above its spot over MaxFlyTime seconds.
 * Path1 and Path2 are camera path animators aimed at the boss and are disabled at init and after
 * the blackout; PathEventListener_Dragon1 reacts to their points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DargonBossScene_1 : BattleScene
{
    /// <summary>
    /// Compared with DragonEgg.Count each frame; this class only resets it to zero.
    /// </summary>
    [HideInInspector]
    public int DieCount = 0;
    /// <summary>
    /// Seconds until surviving eggs are destroyed; CreateDragonBaby sets it to 30 and only positive
    /// values count down.
    /// </summary>
    float BabyBornTimer = 0;
    /// <summary>
    /// Seconds left of the black screen, taken from PP_Black.maxtime.
    /// </summary>
    float BlackTime = 0;
    /// <summary>
    /// Seconds left of the boss descent, started from MaxFlyTime.
    /// </summary>
    float FlyTime = 0;
    public GameObject Path1;
    public GameObject Path2;
    /// <summary>
    /// One egg is spawned per entry, at its position raised 100 units and with its rotation.
    /// </summary>
    public List<Transform> TransformList = new List<Transform>();
    float MaxFlyTime = 2;
    [HideInInspector]
    public CameraPathBezierAnimator NowPath;
    public GameObject CameraBox1;
    [HideInInspector]
    public List<Actor> DragonBaby=new List<Actor>();
    [HideInInspector]
    public List<Actor> DragonEgg = new List<Actor>();
    /// <summary>
    /// Reads m_enemyObjList[0], so at least one enemy object must exist; both paths follow the boss
    /// and start disabled.
    /// </summary>
    protected override void InitFinished() 
    {
        Path1.GetComponent<CameraPathBezierAnimator>().animationTarget = m_enemyObjList[0].transform;
        Path2.GetComponent<CameraPathBezierAnimator>().animationTarget = m_enemyObjList[0].transform;
        Path1.GetComponent<CameraPathBezierAnimator>().enabled = false;
        Path2.GetComponent<CameraPathBezierAnimator>().enabled = false;
	}
    /// <summary>
    /// Runs the coroutine on Utility.CoroutineContainer rather than on this component.
    /// </summary>
    public void CreatDragonBaby(short mainSkillLevel)
    {
        Utility.CoroutineContainer.StartCoroutine(CreateDragonBaby(mainSkillLevel));
    }
    /// <summary>
    /// Creates one role with ID 7000004 at the given skill level, keeps its bundle, preloads its
    /// effects and loads the prefab. If the battle has ended during the load, it stops without
    /// spawning anything.
    /// </summary>
    public System.Collections.IEnumerator CreateDragonBaby(short mainSkillLevel)
    {
        ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(7000004, mainSkillLevel, true);
        DownloadManager.keepTempBundle(roleData.m_data.m_Prefab);
        FxPool.Instance.preloadFxOfActor(roleData.m_data.m_ID, roleData.m_data.m_Prefab);
        ABLoader loader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab),null));
		
		if(BattleScene.Active == null)
		{
			print("Battle is Quit ...");
			yield break;
		}
		
        GameObject prefab = loader.loadedObject as GameObject;

        for (int i = 0; i < TransformList.Count; ++i)
        {

                // The NavMeshAgent is switched off before the position is set, so the egg can sit
                // 100 units above the point instead of being held on the navmesh.
                GameObject obj = (GameObject)Instantiate(prefab);
				obj.gameObject.GetComponent<NavMeshAgent>().enabled=false;
                obj.transform.position = TransformList[i].position + new Vector3(0, 100, 0);
                obj.transform.rotation = TransformList[i].rotation;
                GameObject ef = GlobalFunction.CreateEffectObjFromResource("Skill/GameObject", obj.transform.position, obj.transform.rotation);
                GlobalFunction.ChangeParticleScale(ef, obj.transform.lossyScale.x);
                obj.layer = LayerMask.NameToLayer("Enemy");
                obj.tag = "Enemy";
                Actor roleActor = obj.GetComponent<Actor>();
                // All eggs share the single roleData created above.
                roleActor.Init(roleData);
                roleActor.m_creatBySkill = true;
				roleActor.BossEffectImmune =true;
                roleActor.m_creatBySkillParam = new Actor.CreatBySkillParam();
                // Marks the egg as created by a skill, with hero 7000003, the given level, the
                // same born and destroy effect, and born and fight delays of 0.01 and 1.2 seconds.
                roleActor.m_creatBySkillParam.HeroID = 7000003;
                roleActor.m_creatBySkillParam.level = mainSkillLevel;
                roleActor.m_creatBySkillParam.BornEffect = "Skill/GameObject";
                roleActor.m_creatBySkillParam.BornDelayTime = 0.01f;
                roleActor.m_creatBySkillParam.FightDelayTime = 1.2f;         
                roleActor.m_creatBySkillParam.DestroyEffect = "Skill/GameObject";
                DragonEgg.Add(roleActor);
                // Set again on each pass, so it is 30 after the loop; with an empty TransformList
                // no eggs spawn and the timer stays unchanged.
                BabyBornTimer = 30f;
        }
    }

    public override void NormalModeInit()
    {        
		GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);
		// 300 seconds in debug mode, otherwise the first entry of DungeonsInfo.m_ValueList.
		int TimeMax;
		if(m_isDebugModel)
		{
			TimeMax=300;
		}
		else
		{
			TimeMax= (int)DungeonsInfo.m_ValueList[0];
		}
		m_BattleUI.GetComponent<UIMountain>().SetFightTime(TimeMax);

        TestDataInit();
        ClearSelectEnemyData();
		// On the first battle own actors come from the current formation, or in debug mode from
		// m_myselfIdList created at level 55.
		if (m_nowBattleIndex == 1)
        {
			if(m_isDebugModel == false)
            {
				ClientDefine.S_Formation myselfFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
				if (myselfFormation != null)
				{
					int index = 0;
					foreach (ClientDefine.S_Role roleData in myselfFormation.unitMap.Values)
					{
						if (roleData != null)
						{
                            ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);
							roleData.m_rData.m_battlePos = index;
							
							GameObject roleObj = GetMyselfModleObjInPreload((int)roleData.m_tableID);
							
							// With SelfEnterScence the role starts m_runDistance behind its slot
							// along z; otherwise exactly on it.
							if(SelfEnterScence)
							{
								roleObj.transform.position = m_battleSelfPosList[index].transform.position;
								roleObj.transform.position = new Vector3(roleObj.transform.position.x, roleObj.transform.position.y, roleObj.transform.position.z - m_runDistance);
							}
							else
							{
								roleObj.transform.position = m_battleSelfPosList[index].transform.position;
							}
							roleObj.transform.rotation = (m_battleSelfPosList[index]).transform.rotation;
							GlobalFunction.SetAllLayer(roleObj, Global.LAYER_MYSELF);
							roleObj.tag = "Myself";
							Actor roleActor = roleObj.GetComponent<Actor>();
							
							m_myselfObjList.Add(roleObj);
							roleActor.Init(roleData);
							roleActor.m_indexInFormation = index;
							roleActor.m_indexInStorage = m_myselfObjList.IndexOf(roleObj);	
							m_myselfActorList.Add(roleActor);
							roleActor.initManagers();
							
							
						}
						// Counts empty slots too, so battle position and m_battleSelfPosList index
						// follow the slot position.
						index++;
					}
				}
            }
			else
			{
				for(int i = 0; i < m_myselfIdList.Count; ++i)
				{
					// Battle position is the list index i, with no slot gaps in this path.
					ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], (short)55,false);
					if(roleData != null)
					{
                        ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);
						roleData.m_rData.m_battlePos = i;
                        GameObject roleObj = GetMyselfModleObjInPreload((int)roleData.m_tableID);

                        if (SelfEnterScence)
                        {
                            roleObj.transform.position = m_battleSelfPosList[i].transform.position;
                            roleObj.transform.position = new Vector3(roleObj.transform.position.x, roleObj.transform.position.y, roleObj.transform.position.z - m_runDistance);
                        }
                        else
                        {
                            roleObj.transform.position = m_battleSelfPosList[i].transform.position;
                        }
						roleObj.transform.rotation = (m_battleSelfPosList[i]).transform.rotation;
						GlobalFunction.SetAllLayer(roleObj, Global.LAYER_MYSELF);
						roleObj.tag = "Myself";
						Actor roleActor = roleObj.GetComponent<Actor>();
						
						m_myselfObjList.Add(roleObj);
						roleActor.Init(roleData);
						roleActor.m_indexInFormation = i;
						roleActor.m_indexInStorage = m_myselfObjList.IndexOf(roleObj);	

						m_myselfActorList.Add(roleActor);
						roleActor.initManagers();
					}
				}
			
			}
        }
        else
        {
            // Later battles empty the enemy lists in place instead of replacing them.
            m_enemyObjList.Clear();
            m_enemyActorList.Clear();
        }

        for (int i = 0; i < m_enemyInfoList.Count; ++i)
        {
            if(m_enemyInfoList[i] == null)
                continue;
            // Enemy roles are created fresh from each info entry's ID and level, and the model and
            // position come from the same index i.
            ClientDefine.S_Role enemyData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_enemyInfoList[i].id, (short)m_enemyInfoList[i].level, true);
            if (enemyData == null)
                continue;
            GameObject enemyObj = GetEnemyModleObjInPreload(i);

            enemyObj.SetActive(true);
            enemyObj.name += "_Enemy";
            // Enemies start m_runDistance ahead along z, the opposite way from own roles.
            if (EnemyEnterScence)
            {
                enemyObj.transform.position = m_battleEnemyPosList[i].transform.position;
                enemyObj.transform.position = new Vector3(enemyObj.transform.position.x, enemyObj.transform.position.y, enemyObj.transform.position.z + m_runDistance);
            }
            else
            {
                enemyObj.transform.position = m_battleEnemyPosList[i].transform.position;
            }
            enemyObj.transform.rotation = (m_battleEnemyPosList[i]).transform.rotation;
            GlobalFunction.SetAllLayer(enemyObj, Global.LAYER_ENEMY);
            enemyObj.tag = "Enemy";
            Actor roleActor = enemyObj.GetComponent<Actor>();

            m_enemyObjList.Add(enemyObj);
            roleActor.Init(enemyData);
            roleActor.m_indexInFormation = i;
            roleActor.m_indexInStorage = m_enemyObjList.IndexOf(enemyObj);
            m_enemyActorList.Add(roleActor);
        }


        // The enemy team AI is created once; its member list is refreshed every battle.
        if (m_nowBattleIndex == 1)
        {
            GameObject obj = Instantiate(TeamAIPrefab) as GameObject;
            obj.transform.parent = transform;
            obj.tag = "Enemy";
            m_enemyTeamAI = obj.GetComponent<TeamAIManager>();
        }
        m_enemyTeamAI.InitMemberList(m_enemyObjList);

        if (m_nowBattleIndex == 1)
        {
            GameObject obj = Instantiate(TeamAIPrefab) as GameObject;
			obj.transform.parent = transform;
			obj.tag = "Myself";
            m_myselfTeamAI = obj.GetComponent<TeamAIManager>();
            m_myselfTeamAI.InitMemberList(m_myselfObjList);

			// Without a SceneAnimation, Move begins only if IsFirstTimeDisplayAnimation returns
			// true for the loaded level, and no status is set otherwise; with one, Video begins.
			if(this.SceneAnimation == null)
			{
				//判断如果是进入副本的第一次则动画播放前的状态设置为"站立开始"
				bool isFirstTime = IsFirstTimeDisplayAnimation(Application.loadedLevelName);
				if(isFirstTime==true)
				{
					BeginStatus(Status.Move);
				}
			}
			else
			{
				BeginStatus(Status.Video);
			}
		}
		else
		{
			m_myselfTeamAI.ResetTeamSkillCastList();
		}

        ActorDamageInfoCount();
    }


    /// <summary>
    /// Runs three timers in order each frame: egg timeout, blackout start, blackout end and boss
    /// descent.
    /// </summary>
    protected override void SpecialBattleUpdate()
    {
        // Counts down only while positive, so the damage pass runs once, on the frame the timer
        // reaches zero; each living egg takes 10000 damage dealt by itself.
        if (BabyBornTimer > 0)
        {
            BabyBornTimer -= Time.deltaTime;
            if (BabyBornTimer <= 0)
            {
                for (int i = 0; i < DragonEgg.Count; i++)
                {
                    if (DragonEgg[i] != null && !DragonEgg[i].IsDead())
                    {
                        DragonEgg[i].OnApplyDamage(10000, DragonEgg[i], GlobalFunction.CreateActorData(DragonEgg[i], null, Global.INVALID_SKILL_ID), false, false);
                    }
                }
                
            }
        }
        // With no eggs both counts are 0 and this passes, but the Count check below stops the
        // blackout; resetting DieCount keeps it to one blackout per wave, and the effect needs
        // PP_Black on the main camera.
        if (DieCount >= DragonEgg.Count)
        {
            if (DragonEgg.Count>0)
            if (Camera.main.GetComponent<PP_Black>() != null)
            {
                DieCount = 0;
                Camera.main.GetComponent<PP_Black>().enabled = true;
                BlackTime = Camera.main.GetComponent<PP_Black>().maxtime;
                if (CameraBox1.activeSelf == true)
                {
                    CameraBox1.SetActive(false);
                }
            }
        }
        // CameraBox1 is kept off on every blackout frame; when the time drops below zero the
        // boss's skills are stopped and reset, it is placed 5 units above its spot, made
        // targetable, own team AI is reset and both paths are disabled.
        if (BlackTime > 0)
        {
            if (CameraBox1.activeSelf == true)
            {
                CameraBox1.SetActive(false);
            }
            BlackTime -= Time.deltaTime;
            if (BlackTime < 0)
            {
                m_enemyActorList[0].m_skillManager.StopCurrentSkill();
                m_enemyActorList[0].m_skillManager.Reset();
                m_enemyActorList[0].StayIdle();

                m_enemyActorList[0].gameObject.transform.position = m_battleEnemyPosList[0].transform.position + new Vector3(0, 5, 0);
                m_enemyActorList[0].gameObject.transform.rotation = m_battleEnemyPosList[0].transform.rotation;
                FlyTime = MaxFlyTime;
                m_enemyActorList[0].canBeTarget = true;
				BattleScene.Active.m_myselfTeamAI.ResetWhenNewBattle();
                Path1.GetComponent<CameraPathBezierAnimator>().enabled = false;
                Path2.GetComponent<CameraPathBezierAnimator>().enabled = false;
            }
        }
        // Height is Lerp(5, 0, (MaxFlyTime - FlyTime) / MaxFlyTime): with FlyTime 1.5 of 2 that is
        // 3.75. At the end, NavMeshAgent position and rotation updates are restored, since the
        // path listener turns them off.
        if (FlyTime > 0)
        {
            FlyTime -= Time.deltaTime;
            if (FlyTime < 0)
            {
                m_enemyActorList[0].m_navMeshAgent.updatePosition = true;
                m_enemyActorList[0].m_navMeshAgent.updateRotation = true;
                m_enemyActorList[0].destroyBuffer();
            }
            else
            {
                m_enemyActorList[0].gameObject.transform.position = m_battleEnemyPosList[0].transform.position + new Vector3(0, Mathf.Lerp(5, 0, (MaxFlyTime - FlyTime) / MaxFlyTime), 0);
            }
        }
	}

}
