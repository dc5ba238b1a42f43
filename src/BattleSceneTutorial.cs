/*
 * Runs the tutorial battle. NormalModeInit returns early until a character name is set.
 * nameSetSuccess waits for that first call to mark loading done, then calls NormalModeInit again;
 * this time it spawns allies from m_myselfIdList at level 12 and enemies from m_enemyInfoList and
 * builds both team AIs. Mid-fight, wraithAnimation pauses the battle, fades to black, plays a
 * cutscene, spawns the remaining allies and resumes with a dialogue. Reaching the result status
 * sends the player to the main city and saves tutorial progress.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using tornevan.Bundle;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleSceneTutorial : BattleScene
{
    public const int enterTalkGroupID = 990001;
    public const int reinforcedTalkGroupID = 990011;
    public const int finishedTalkGroupID = 990021;

    [HideInInspector]
    public byte skill1Status = 0;

    [HideInInspector]
    public byte skill2Status = 0;

    [HideInInspector]
    public int skill1ID = 10290;

    [HideInInspector]
    public int skill2ID = 30390;

    /// <summary>
    /// Creates one allied actor from role data at the given slot index. The model comes from the
    /// preload by table ID and is placed at the slot, shifted by -m_runDistance on z when
    /// SelfEnterScence is set. It is then tagged and layered as Myself, initialised and added to
    /// both ally lists.
    /// </summary>
    private void spawnAllyActorFromRoledata(ClientDefine.S_Role roleData, int index) {
        ClientDataManager.CurrNewPlayerData.CalRoleRunTime(roleData);
        roleData.m_rData.m_battlePos = index;

        GameObject obj = GetMyselfModleObjInPreload((int)roleData.m_tableID);

        //执行移动时候的刷新
        if (SelfEnterScence)
        {
            obj.transform.position = m_battleSelfPosList[index].transform.position;
            obj.GetComponent<NavMeshAgent>().Warp(new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z - m_runDistance));
        }
        else
        {
            obj.GetComponent<NavMeshAgent>().Warp(m_battleSelfPosList[index].transform.position);
        }

        obj.transform.rotation = m_battleSelfPosList[index].transform.rotation;

        GlobalFunction.SetAllLayer(obj, Global.LAYER_MYSELF);
        obj.tag = "Myself";

        var act = obj.GetComponent<Actor>();
        m_myselfObjList.Add(obj);
        act.Init(roleData);
        act.m_indexInFormation = index;//当前阵型的位置						
        act.m_indexInStorage = m_myselfObjList.IndexOf(obj);//真正数据的位置						
        m_myselfActorList.Add(act);
        act.initManagers();
        act.GetComponent<NavMeshAgent>().enabled = false;
        act.GetComponent<NavMeshAgent>().enabled = true;
    }
    /// <summary>
    /// Set to 10 and 13 on each NormalModeInit; wraithAnimation sets GandaofuSkillCDReduce to 8.
    /// </summary>
    public static float FuluoduoSkillCDReduce = 0;
    public static float GandaofuSkillCDReduce = 0;

    private void overlayUpdate(float newVal)
    {
        overlay.intensity = newVal;
    }

    /// <summary>
    /// iTween calls this through the onupdate name set in wraithAnimation and passes the tweened
    /// value, used here as the mask alpha from 0 to 1.
    /// </summary>
    private void battleCamBlackUpdate(float newVal)
    {
        UIBlackMask.color = new Color(0f, 0f, 0f, newVal);
    }

    private void animationCamBlackUpdate(float newVal)
    {
    }

    #region 动画
    public GameObject animationComponents;
    public GameObject fightCamera;
    public bool AnimationFinished = false;
    public PP_Black battleCameraBlack;
    public PP_Black animationCameraBlack;
    public PP_Black cam5Black;
    public UISprite UIBlackMask;
    public ScreenOverlay overlay;


    /// <summary>
    /// Pauses the battle with suspend and resumes it only after AnimationFinished is set. The
    /// 1.9-second wait lets the 1-second fade to black finish before the cameras switch.
    /// </summary>
    private IEnumerator wraithAnimation()
    {
        suspend();
        GandaofuSkillCDReduce = 8f;
        UIBlackMask.enabled = true;

        var args = new Hashtable();
        args["from"] = 0f;
        args["to"] = 1f;
        args["time"] = 1f;
        args["onupdate"] = "battleCamBlackUpdate";
        args["onupdatetarget"] = gameObject;
        iTween.ValueTo(gameObject, args);
        yield return new WaitForSeconds(1.9f);
        animationComponents.SetActive(true);

        // The end-animation UI is optional; when the resource is missing, the cutscene runs
        // without it.
        GameObject animationPrefab = Resources.Load<GameObject>("UI/UIRoot/UI Root Animation End");
        if (animationPrefab != null) {
            m_AnimationUI = Instantiate(animationPrefab, Vector3.one * 100, Quaternion.identity) as GameObject;
        }

        yield return new WaitForEndOfFrame();
        fightCamera.SetActive(false);

        UIMountain.Active.gameObject.SetActive(false);

        UIBlackMask.color = new Color(0f, 0f, 0f, 0f);
        UIBlackMask.enabled = false;

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.5f);

        // Polls once per frame until AnimationFinished becomes true.
        while (!AnimationFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        if (m_AnimationUI != null)
        {
            m_AnimationUI.SetActive(false);
        }

        for (int i = 0; i < m_myselfIdList.Count; i++)
        {
            // Entries with ID 1000002 are not spawned again; an actor with that HERO_ID is looked
            // up among the existing actors below.
            if (m_myselfIdList[i] == 1000002) continue;
            var roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], 12);
            if (roleData == null)
                continue;

            // Slot index i follows the ID list, so each spawned ally takes the self position that
            // matches its list entry.
            spawnAllyActorFromRoledata(roleData, i);
        }

        //挪动一下伏洛多和盖瑞儿的位置，调整医疗兵和bossmc的距离
        var frodo = m_myselfActorList.Find(a => a.HERO_ID == 1000002);
        var alagon = m_myselfActorList.Find(a => a.HERO_ID == 4000002);
        if (frodo != null)
        {
            frodo.HP = frodo.MAX_HP;
        }
        // The swap runs only when both heroes are present.
        if (frodo != null && alagon != null)
        {
            var tempPosition = alagon.transform.position;
            alagon.m_navMeshAgent.Warp(frodo.transform.position);
            frodo.m_navMeshAgent.Warp(tempPosition);
        }

        // The allied AI is reinitialised with the enlarged object list, and both AIs are reset
        // before resume.
        m_myselfTeamAI.InitMemberList(m_myselfObjList);

        m_myselfTeamAI.ResetWhenNewBattle();
        m_enemyTeamAI.ResetWhenNewBattle();

        resume();


        // Re-arms the skeleton summon, which summonSkeleton clears after it runs.
        shouldSummonSkeletons = true;
        animationComponents.SetActive(false);
        fightCamera.SetActive(true);
        UIMountain.Active.gameObject.SetActive(true);


        TalkGroupData tgd = DataTables.GetTalkGroupData(reinforcedTalkGroupID);
        showDialogue(tgd, m_currStatus);

        QuestAndTalk.Active.GetComponentInChildren<Camera>().depth = 2;


        Destroy(animationComponents);
    }

    #endregion
    public static bool shouldSummonSkeletons = false;

    public override IEnumerator InitBattleScene()
    {
        TutorialManager.currentStep = 0;
        // Tutorial progress restarts at step 0 before the base initialisation runs.
        yield return StartCoroutine(base.InitBattleScene());
    }

    public void getCameras()
    {
        UIBlackMask = UIMountain.Active.BlackMask;

        battleCameraBlack = UIMountain.Active.GetComponentInChildren<PP_Black>();
    }
   
    /// <summary>
    /// Needs at least one enemy and four allies, since it indexes enemy 0 and allies 1 to 3. It
    /// cuts those manual-skill cooldowns, orders enemy 0 to use its manual skill, then clears the
    /// flag.
    /// </summary>
    public void summonSkeleton()
    {
        m_enemyActorList[0].m_skillManager.ReduceManualSkillCD(50f);
        m_myselfActorList[1].m_skillManager.ReduceManualSkillCD(4);
        m_myselfActorList[2].m_skillManager.ReduceManualSkillCD(5);
        m_myselfActorList[3].m_skillManager.ReduceManualSkillCD(10);
        BattleScene.Active.m_enemyTeamAI.ExecutiveCommand(m_enemyActorList[0], TeamCommand.UseManualSkill);
        shouldSummonSkeletons = false;
    }

    private void frodoHpLow()
    {
        StartCoroutine(wraithAnimation());
    }

    public GameObject nameSetter;
    bool isNameSet = false;
    bool loadFinished = false;

    private IEnumerator nameSetSuccessCoroutine()
    {
        nameSetter.SetActive(false);

        // loadFinished is set by the first NormalModeInit call; polling every 0.1 seconds keeps
        // the second call from starting before that.
        while (!loadFinished)
        {
            yield return new WaitForSeconds(0.1f);
        }
        isNameSet = true;
        NormalModeInit();
    }

    public void nameSetSuccess()
    {
        StartCoroutine(nameSetSuccessCoroutine());
    }

    public override void NormalModeInit()
    {
        shouldSummonSkeletons = true;
        FuluoduoSkillCDReduce = 10f;
        GandaofuSkillCDReduce = 13f;
        // On the first call this marks loading done and returns. A name not ending in "_NEW" while
        // the name setter is visible counts as already chosen, so the flow continues at once;
        // otherwise it waits for nameSetSuccess.
        if (!isNameSet) {
            loadFinished = true;
            if (!ClientDataManager.CurrNewPlayerData.PlayerInfo.m_charName.EndsWith("_NEW") && nameSetter.activeSelf) {
                nameSetSuccess();
            }
            return;
        }
        
        FxPool.preloadSkeletonKingFx();
        UIMountain.Active.BossBloodCurrent.SetActive(true);
        UIMountain.Active.shouldShowBossHealthBar = true;

        // Fight time is 0 unless debug model sets 120.
        int fightTime = 0;
        if (m_isDebugModel)
        {
            fightTime = 120;
        }
        m_BattleUI.GetComponent<UIMountain>().SetFightTime(fightTime);
        TestDataInit();
        EnemyEnterScence = true;

        //清楚缓存数据，主要是selectEnemyRoleData
        ClearSelectEnemyData();

        //执行一次就行
        if (m_nowBattleIndex == 1) {
            // Allies are created only on the first battle, each at level 12. A null role skips its
            // slot without shifting the later slots.
            for (int i = 0; i < m_myselfIdList.Count; i++) {
                var roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], 12);
                if (roleData == null) {
                    continue;
                }
                spawnAllyActorFromRoledata(roleData, i);
            }
        }

        if (m_nowBattleIndex > 1)
        {
            m_enemyObjList = new List<GameObject>();
            m_enemyActorList = new List<Actor>();
        }

        // Enemies come from m_enemyInfoList, and index i picks both the preloaded model and the
        // enemy position.
        for (int i = 0; i < m_enemyInfoList.Count; i++)
        {
            if (m_enemyInfoList[i] == null)
            {
                continue;
            }

            var roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_enemyInfoList[i].id, m_enemyInfoList[i].level, true);

            if (roleData == null)
            {
                continue;
            }

            GameObject obj = GetEnemyModleObjInPreload(i);

            obj.SetActive(true);

            obj.name = obj.name + "_Enemy";
            obj.GetComponent<NavMeshAgent>().Warp(m_battleEnemyPosList[i].transform.position);
            // The x shift by m_runDistance applies only when EnemyEnterScence is true, which this
            // method sets earlier.
            if (EnemyEnterScence)
                obj.GetComponent<NavMeshAgent>().Warp(new Vector3(obj.transform.position.x + m_runDistance, obj.transform.position.y, obj.transform.position.z));

            obj.transform.rotation = m_battleEnemyPosList[i].transform.rotation;

            GlobalFunction.SetAllLayer(obj, Global.LAYER_ENEMY);
            obj.tag = "Enemy";

            var act = obj.GetComponent<Actor>();
            m_enemyObjList.Add(obj);

            act.Init(roleData);
            act.m_indexInFormation = i;
            act.m_indexInStorage = m_enemyObjList.IndexOf(obj);
            m_enemyActorList.Add(act);
        }

        if (m_nowBattleIndex == 1)
        {
            GameObject temp = Instantiate(TeamAIPrefab) as GameObject;
            temp.transform.parent = transform;
            temp.tag = "Enemy";
            m_enemyTeamAI = temp.GetComponent<TeamAIManager>();
        }

        m_enemyTeamAI.InitMemberList(m_enemyObjList);

        if (m_nowBattleIndex == 1)
        {
            GameObject temp = Instantiate(TeamAIPrefab) as GameObject;
            temp.transform.parent = transform;
            temp.tag = "Myself";
            m_myselfTeamAI = temp.GetComponent<TeamAIManager>();
            m_myselfTeamAI.InitMemberList(m_myselfObjList);
            // With a SceneAnimation set the battle begins in Video status, otherwise directly in
            // Move.
            if (SceneAnimation == null)
            {
                BeginStatus(Status.Move);
            }
            else
            {
                BeginStatus(Status.Video);
            }
        }
        if (m_nowBattleIndex > 1)
        {
            m_myselfTeamAI.ResetTeamSkillCastList();
        }

        ActorDamageInfoCount();
    }

    public override void BeginStatus(Status status)
    {
        // On Result this requests the MainCity scene and saves step 200, and the base status
        // change still runs afterwards.
        if (status == Status.Result)
        {
            LoadScene.GotoScene("MainCity", false);
            TutorialManager.saveStep(200);
        }
        base.BeginStatus(status);
    }
}
