/*
 * Sets up a battle in which the player's current formation fights the roles listed in
 * Book_Mine.mineEnemies. PreLoadAllModleInDungeon queues own and enemy models, keeping one enemy
 * slot per mineEnemies index so later lookups by index line up. SetEnemyIDList builds enemy info
 * for entries with a valid ID. NormalModeInit places the actors, skips enemies whose consumed HP
 * marks them as finished, and starts each remaining enemy at its first attribute minus the
 * consumed HP. On the first battle it also creates both team AI managers and starts
 * sceneAnimation, which warps own actors onto innerFightPositions and switches status from Video
 * to Move.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleSceneWarComing : BattleScene
{
    public static bool isFightBack = false;
    public static int enemyGroupID = 0;
    public static bool isPvP = false;

	/// <summary>
	/// Static, so the value is shared by every instance and outlives one scene object;
	/// sceneAnimation overwrites it at the start of each first battle.
	/// </summary>
	[HideInInspector]
	public static bool shouldPlayEnterAnimation = false;
	[HideInInspector]
	public static bool shouldPlayDescendAnimation = false;

	[HideInInspector]
	public int enterPhaseMoveCompleteCount = 0;

	/// <summary>
	/// Indexed by formation slot in sceneAnimation, with empty slots counted, so the role in slot 2
	/// always goes to element 2.
	/// </summary>
	public Transform[] innerFightPositions = new Transform[5];

	/// <summary>
	/// A fixed prefix joined with the current character name, so each character gets its own key.
	/// </summary>
	private string mineTimeStampKey
	{
		get{
			return "mineTS" + ClientDataManager.CurrNewPlayerData.m_sPlayer.m_charName;
		}
	}

    /// <summary>
    /// Returns false, so sceneAnimation always sets shouldPlayEnterAnimation to false.
    /// </summary>
    public bool shouldShowAnimation()
    {
		return false;
    }

    /// <summary>
    /// Runs as a coroutine started by NormalModeInit on the first battle only. It holds Video
    /// status and switches off Actor.shouldReduceRoleCD while own actors are moved, waits 0.2
    /// seconds, then places each formation role.
    /// </summary>
    System.Collections.IEnumerator sceneAnimation()
    {
        BeginStatus(Status.Video);

		Actor.shouldReduceRoleCD = false;
		bool shouldShow = shouldShowAnimation();

		shouldPlayEnterAnimation = shouldShow;
		shouldPlayDescendAnimation = false;
		yield return new WaitForSeconds(0.2f);

		ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
        if (formation != null)
        {
            // Counts null slots too, so the index stays equal to the slot position and matches
            // innerFightPositions.
            int index = 0;
            foreach (ClientDefine.S_Role roleData in formation.unitMap.Values)
            {
                if (roleData == null)
                {
                    index++;
                    continue;
                }


                for (int j = 0; j < m_myselfActorList.Count; ++j )
                {
					// Roles are matched to actors by table ID; break stops at the first match, so
					// one actor is moved per slot.
					if ((int)roleData.m_tableID == (int)m_myselfActorList[j].m_roleData.m_tableID)
                    {
						// The actor is detached from its parent and its NavMeshAgent enabled
						// before Warp, so the agent moves straight to the target point in world
						// space.
						m_myselfActorList[j].gameObject.transform.parent = null;
						m_myselfActorList[j].GetComponent<NavMeshAgent>().enabled = true;
						m_myselfActorList[j].GetComponent<NavMeshAgent>().Warp(innerFightPositions[index].position);
						m_myselfActorList[j].gameObject.transform.rotation = innerFightPositions[index].rotation;
                        break;
                    }
                }
                index++;
            }
        }

		// Cooldown reduction resumes only after all warps are done; then Move status begins and
		// both team AIs are reset, which needs both managers to exist already.
		Actor.shouldReduceRoleCD = true;
		BeginStatus(Status.Move);
		m_enemyTeamAI.ResetWhenNewBattle();
		m_myselfTeamAI.ResetWhenNewBattle();
        yield break;
    }

    /// <summary>
    /// Queues own models from m_myselfIdList in debug mode, otherwise from the current formation,
    /// then queues one enemy model for each non-null mineEnemies entry.
    /// </summary>
    protected override System.Collections.IEnumerator PreLoadAllModleInDungeon()
    {
        FxPool.enteredBattle(-1);
        Preloader preloader = new Preloader();
        if (m_isDebugModel)
        {
            for (int i = 0; i < m_myselfIdList.Count; ++i)
            {
                BaseAttributeData bData = DataTables.GetBaseAttributeData(m_myselfIdList[i]);
                PreloadSelfMapWrapper(preloader, m_myselfIdList[i], bData.m_Prefab, bData.m_ID);
            }
        }
        else
        {
            ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
            if (formation != null)
            {
                foreach (ClientDefine.S_Role roleData in formation.unitMap.Values)
                {
                    if (roleData == null)
                        continue;

                    PreloadSelfMapWrapper(preloader, roleData.m_data.m_ID, roleData.m_data.m_Prefab, roleData.m_tableID);
                }
            }
        }
        // A null placeholder is added for every index, filled or empty, so entry i always exists
        // and stands for mineEnemies[i] when PreloadEnemyWrapper receives the list and index i.
        List<GameObject> ModleList = new List<GameObject>();
        for(int i = 0; i < Book_Mine.mineEnemies.Count; ++i)
        {
            ClientDefine.S_Role role = Book_Mine.mineEnemies[i];
            if(role != null)
            {
                var bData = DataTables.GetBaseAttributeData(role.m_data.m_ID);
                ModleList.Add(null);
                PreloadEnemyWrapper(preloader, bData.m_ID, bData.m_Prefab, ModleList, i);
            }
            else
            {
                ModleList.Add(null);
            }
        }

        // The whole list is stored as one group, and GetEnemyModleObjInPreload(i) in
        // NormalModeInit is called with the same index i.
        PreloadModelGameObjectGroup.EnemyModelList.Add(ModleList);
        // preloadActorsFinished runs only after every queued load has been waited on.
        yield return StartCoroutine(preloader.wait());

        preloadActorsFinished();
    }

    public override void NormalModeInit()
    {
        // Damage counts are cleared with a true argument only on the first battle.
        GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);

        // Fight time is the first entry of DungeonsInfo.m_ValueList, cut to an int.
        m_BattleUI.GetComponent<UIMountain>().SetFightTime((int)DungeonsInfo.m_ValueList[0]);

        TestDataInit();

        SelfEnterScence = false;
        EnemyEnterScence = true;
        // The sign flips on each call; with 10 it becomes -10, and the second Warp below then puts
        // own roles at z + 10 from their slot.
        m_runDistance = -m_runDistance;
        ClearSelectEnemyData();
        DungeonsInfo.m_GroupCount = 1;

        // Own actors are built only on the first battle; later battles reuse the same lists and
        // objects.
        if (m_nowBattleIndex == 1)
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
                        // The battle position uses the slot index with empty slots counted, so
                        // slot 3 stays position 3 even if slot 1 is empty.
                        roleData.m_rData.m_battlePos = index;

                        GameObject roleObj = GetMyselfModleObjInPreload((int)roleData.m_tableID);

						// The first Warp goes to the slot point and the second shifts along z from
						// where the agent ended up, so the offset is applied after the first move.
						roleObj.GetComponent<NavMeshAgent>().Warp(m_battleSelfPosList[index].transform.position);
                        roleObj.GetComponent<NavMeshAgent>().Warp(new Vector3(roleObj.transform.position.x, roleObj.transform.position.y, roleObj.transform.position.z - m_runDistance));
                        roleObj.transform.rotation = (m_battleSelfPosList[index]).transform.rotation;
                        GlobalFunction.SetAllLayer(roleObj, Global.LAYER_MYSELF);
                        roleObj.tag = "Myself";
                        Actor roleActor = roleObj.GetComponent<Actor>();

                        m_myselfObjList.Add(roleObj);
                        roleActor.Init(roleData);
                        roleActor.m_indexInFormation = index;
                        // Taken right after Add, so IndexOf gives the last position in
                        // m_myselfObjList.
                        roleActor.m_indexInStorage = m_myselfObjList.IndexOf(roleObj);
                        m_myselfActorList.Add(roleActor);
                        roleActor.initManagers();
                    }
                    index++;
                }
            }
        }

        // Later battles start fresh enemy lists; the first battle appends to the lists it already
        // has.
        if (m_nowBattleIndex > 1)
        {
            m_enemyObjList = new List<GameObject>();
            m_enemyActorList = new List<Actor>();
        }

        for (int i = 0; i < Book_Mine.mineEnemies.Count; ++i)
        {
            if(Book_Mine.mineEnemies[i] == null)
                continue;
            ClientDefine.S_Role enemyData = Book_Mine.mineEnemies[i];
            // prevHP is the role's first attribute entry, and consumed HP is read from the boss
            // fight info at the same index i.
            int prevHP = enemyData.m_attrList[0];
            int consumedHp = ClientDataManager.CurrNewPlayerData.m_MjlmBossFightInfo.m_nMonConsumedHP[i];


            // In a Mine fight a consumed value of -1 skips the enemy; in a WarComeing fight an
            // enemy whose consumed HP equals prevHP is skipped, for example 5000 of 5000.
            if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Mine && consumedHp == -1)
            {
                continue;
            }
            if (ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarComeing && consumedHp == prevHP)
            {
                continue;
            }

            if (enemyData == null)
                continue;
            // Looked up by the mineEnemies index, matching the slot the preload filled; a missing
            // model skips the enemy.
            GameObject enemyObj = GetEnemyModleObjInPreload(i);

            if (enemyObj == null)
                continue;

            enemyObj.SetActive(true);
            enemyObj.name += "_Enemy";
            // Positions are also indexed by i, so m_battleEnemyPosList needs an entry for every
            // mineEnemies index that is used.
            enemyObj.GetComponent<NavMeshAgent>().Warp(m_battleEnemyPosList[i].transform.position);
            enemyObj.transform.rotation = m_battleEnemyPosList[i].transform.rotation;
            GlobalFunction.SetAllLayer(enemyObj, Global.LAYER_ENEMY);
            enemyObj.tag = "Enemy";
            Actor roleActor = enemyObj.GetComponent<Actor>();

            m_enemyObjList.Add(enemyObj);
            roleActor.Init(enemyData);
            roleActor.m_indexInFormation = i;
            roleActor.m_indexInStorage = m_enemyObjList.IndexOf(enemyObj);
            roleActor.initManagers();
            // HP is written after Init and initManagers: an attribute of 5000 with 1200 consumed
            // starts the enemy at 3800.
            roleActor.m_roleData.m_rData.m_currHp = roleActor.GetAttribute(0) - consumedHp;
            m_enemyActorList.Add(roleActor);
        }


        // The enemy team AI is created once and parented under this scene; its member list is
        // rebuilt on every battle from the current enemy objects.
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
			// Started only after both team AIs exist, since sceneAnimation ends by resetting both.
			StartCoroutine(sceneAnimation());
        }

		if(m_nowBattleIndex > 1)
		{
			m_myselfTeamAI.ResetTeamSkillCastList();
		}
        ActorDamageInfoCount();
    }

    /// <summary>
    /// Appends info only for entries whose data is present and whose ID is above zero, so a skipped
    /// entry shifts later entries down in m_enemyInfoList. Level is cut to short and all extra
    /// rates are zero.
    /// </summary>
    protected override void SetEnemyIDList()
    {
        List<int> tempList = new List<int>();

        for (int i = 0; i < Book_Mine.mineEnemies.Count; ++i)
        {
            if (Book_Mine.mineEnemies[i] != null && Book_Mine.mineEnemies[i].m_data != null && Book_Mine.mineEnemies[i].m_data.m_ID > 0)
            {
                EnemyInfo einfo = new EnemyInfo();

                einfo.id = Book_Mine.mineEnemies[i].m_data.m_ID;
                einfo.level = (short)Book_Mine.mineEnemies[i].m_level;

                einfo.extraRateHP = 0.0f;
                einfo.extraRatePA = 0.0f;
                einfo.extraRateMA = 0.0f;
                einfo.extraRatePD = 0.0f;
                einfo.extraRateMD = 0.0f;

                m_enemyInfoList.Add(einfo);
            }
        }
        GlobalFunction.GetSoundManager().PlayBGM("MJLM_Battle_Base", 1.0f, 0.5f, true);
    }
}
