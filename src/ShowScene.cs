/*
 * Runs a showcase battle for one hero. RefreshShowScene picks the SceneInfo that matches the
 * hero's show type, unloads the previous actors, loads the hero and its listed enemies from asset
 * bundles, then sets m_isLoadEnd. Update drives a small state machine: Init waits for that flag
 * and switches to Fighting, which tells each friendly actor's AI to engage the enemy list and
 * ticks the battle timers every frame. Skills can freeze every other actor until a deadline on an
 * accumulated clock, and can darken the map materials gathered by ResetMaterial before fading them
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static ClientDefine;
public class ShowScene : MonoBehaviour
{
    public enum Status
    {
        None, //什么都不做
        Init,  //初始化
        Fighting, //等待开始战斗
        End, //战斗结束
    }

    public enum Mode
    {
        Melee,                      //近战
        Range,                      //远程
    }

    /// <summary>
    /// Serializable, so each entry of m_SceneInfoList is set up in the Inspector; the actor lists,
    /// heroData and bData are filled at runtime by RefreshShowScene and LoadRole.
    /// </summary>
    [System.Serializable]
    public class SceneInfo
    {
        public Mode mode;
        public GameObject Info;
        public GameObject SceneCamera;
        public GameObject ActorPos;  
        /// <summary>
        /// Indexed by an enemy's position in the hero's show list, so it needs at least as many
        /// entries as that list.
        /// </summary>
        public List<GameObject> EnemyPosList;
        public List<Actor> myselfList = new List<Actor>(); //自己
        public List<Actor> enemyList = new List<Actor>(); //敌人
        public HeroData heroData;
        public BaseAttributeData bData;
    }
    public Status m_currStatus;    //当前战斗状态
    public Mode m_currMode;    //当前场景类型

    public List<SceneInfo> m_SceneInfoList = new List<SceneInfo>(); //包含几种战斗类型
    [HideInInspector]
    public List<BattleTimer> m_TimerList = new List<BattleTimer>(); //管理所有的timer
    /// <summary>
    /// RefreshShowScene reads this before reassigning it, so it must already hold an entry when the
    /// first refresh runs.
    /// </summary>
    public SceneInfo m_currSceneInfo; //当前展示的战斗类型
    public bool m_isLoadEnd; //场景加载完毕

    public static ShowScene Active = null;

    #region Skill
    private bool m_Suspend;
    private float m_SuspendTime;
    /// <summary>
    /// m_totalTimer is a clock summed from Time.deltaTime in Update; m_SuspendTime is the point on
    /// that clock at which a freeze ends.
    /// </summary>
    private float m_totalTimer;
    #endregion

    #region UI mesh color change       
    private GameObject[] mapMeshGroup;
    private Material m_tempMaterial;
    private float m_beginTime;
    private bool m_isColorBegin;
    private Color m_colorStart = Color.white;
    private Color m_colorEnd = new Color(1, 1, 1, 1);
    private float m_colorDuration = 0.8f;
    private float m_colorGray = 0.6f;
    private List<Material> m_shareMaterialList = new List<Material>();
    private List<Material> m_tempMaterialList = new List<Material>();
    private List<Color> m_tempMaterialColor = new List<Color>();
    #endregion

    #region Unity 方法
    void Awake()
    {
        // Only the first instance to wake is registered; later instances leave Active unchanged.
        if(Active == null)
        {
            Active = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        ResetMaterial();
        UpdateStatus();
        Actor.shouldReduceRoleCD = true;
    }
    // Update is called once per frame
    void Update()
    {
        m_totalTimer = m_totalTimer + Time.deltaTime;

        // This check runs before UpdateStatus, so actors are reactivated in the same frame the
        // deadline passes. For example, a 2 s freeze started at clock 10 ends on the first frame
        // where the clock exceeds 12.
        if (m_SuspendTime < m_totalTimer && m_Suspend == true)
        {
            Resume();
        }
        UpdateStatus();
        UpdateMapColor();
    }
    #endregion

    #region FSM

    /// <summary>
    /// Runs the exit step for the current status, switches, then runs the entry step for the new
    /// one. Leaving Fighting arms every timer's born-fight timer; entering Fighting sends each
    /// friendly actor a Show command with the enemy list.
    /// </summary>
    void BeginStatus(Status status)
    {
        if (m_currStatus == Status.None) { }
        else if (m_currStatus == Status.Init) { }
        else if (m_currStatus == Status.Fighting)
        {
            ActiveAllBornFightTimer();
        }
        else if (m_currStatus == Status.End) { }

        m_currStatus = status;

        if (status == Status.None) { }
        else if (status == Status.Init) { }
        else if (status == Status.Fighting)
        {
            for (int i = 0; i < m_currSceneInfo.myselfList.Count; ++i )
            {
                Actor actor = m_currSceneInfo.myselfList[i];
                actor.m_singleAIManager.ReceiveTeamRequest(TeamCommand.Show, m_currSceneInfo.enemyList); //提示各个角色开始战斗
            }
        }
        else if (status == Status.End) { }
    }

    private void UpdateStatus()
    {
        if (m_currStatus == Status.None) { }
        else if (m_currStatus == Status.Init)
        {
            if (m_isLoadEnd) //场景资源加载完毕
            {
                BeginStatus(Status.Fighting);
                // Cleared after the switch, so a later refresh must set it again before Fighting
                // can be entered again.
                m_isLoadEnd = false;
            }
        }
        else if (m_currStatus == Status.Fighting)
        {
            // Battle timers advance only while Fighting and stay still in every other status.
            UpdateTimer();
        }
        else if (m_currStatus == Status.End) { }
    }
    #endregion
    public void ClearShowScene()
    {
        BeginStatus(Status.None); //战斗状态初始化        
        UnLoadAllRole();
        // RefreshShowScene skips a hero equal to the stored one, so clearing this lets the same
        // hero be shown again.
        m_currSceneInfo.heroData = null;
    }

    /// <summary>
    /// A coroutine that returns at once if the hero is already shown. The cast relies on m_ShowType
    /// following the Mode order: 0 is Melee and 1 is Range.
    /// </summary>
    public IEnumerator RefreshShowScene(HeroData heroData)
    {
        if (heroData == m_currSceneInfo.heroData)
            yield break;
        m_isLoadEnd = false;
        // Entering Init with m_isLoadEnd false holds the state machine until the load below
        // finishes.
        BeginStatus(Status.Init);
        m_currMode = (Mode)heroData.m_ShowType;  
        for (int i=0;i<m_SceneInfoList.Count;++i)
        {
            SceneInfo info = m_SceneInfoList[i];
            if(info.mode == m_currMode) //是这种类型
            {
                // Runs before m_currSceneInfo is replaced, because UnLoadAllRole works on the
                // current entry and so clears the previous scene's actors.
                UnLoadAllRole();
                m_currSceneInfo = info;
                m_currSceneInfo.heroData = heroData;
                m_currSceneInfo.bData = DataTables.GetBaseAttributeData(heroData.m_ID);
                NGUITools.SetActive(info.Info, true);
                // The loop waits here, so entries after the matching one are hidden only once
                // loading is done.
                yield return StartCoroutine(LoadAllRole());
                m_isLoadEnd = true;
            }
            else
            {
                NGUITools.SetActive(info.Info, false);
            }
        }

    }
    /// <summary>
    /// Destroys both teams' actors and their bullets, then empties both lists so nothing still
    /// refers to them. Friendly actors also drop their effects and enemies their buffers. Enemies
    /// already destroyed compare equal to null in Unity and are skipped.
    /// </summary>
    void UnLoadAllRole()
    {
        for (int i = 0; i < m_currSceneInfo.myselfList.Count; ++i )
        {
            Actor actor = m_currSceneInfo.myselfList[i];
            for (int j = 0; j < actor.m_bulletList.Count; ++j )
            {
                Bullet bullet = actor.m_bulletList[j];
                if (bullet != null)
                    Destroy(bullet.gameObject);
            }
            actor.ClearEffectBelongActor();
            Destroy(actor.gameObject);            
        }
        m_currSceneInfo.myselfList.Clear();
        for (int i = 0; i < m_currSceneInfo.enemyList.Count; ++i )
        {
            Actor actor = m_currSceneInfo.enemyList[i];
            if (actor != null && actor.gameObject != null)
            {
                for (int j = 0; j < actor.m_bulletList.Count; ++j)
                {
                    Destroy(actor.m_bulletList[j].gameObject);
                }
                actor.destroyBuffer();
                Destroy(actor.gameObject);
            }
        }
        m_currSceneInfo.enemyList.Clear();
    }

    IEnumerator LoadAllRole()
    {
        yield return StartCoroutine(LoadRole(m_currSceneInfo.bData, m_currSceneInfo.ActorPos, false));
        int enemyIndex = 0;
        for (int i = 0; i < m_currSceneInfo.heroData.m_ShowEnemyList.Count; ++i)
        {
            int enemyID = m_currSceneInfo.heroData.m_ShowEnemyList[i];
            BaseAttributeData bData = DataTables.GetBaseAttributeData(enemyID);
            if(bData != null)
            {
                yield return StartCoroutine(LoadRole(bData, m_currSceneInfo.EnemyPosList[enemyIndex], true));
            }
            // Advances even when an ID has no data, so each enemy keeps the slot matching its list
            // position. With IDs [5, 7, 9] and 7 missing, 5 goes to slot 0 and 9 to slot 2, and
            // slot 1 stays empty.
            ++enemyIndex;
        }
    }

    /// <summary>
    /// Loads the prefab through ABLoader on a shared coroutine host and makes it a child of
    /// bornPos. It then sets up the skill and AI managers, removes the HP object, and assigns tag,
    /// layer and team list. Finally it calls Init with newly created role data and adds
    /// SpinWithMouse.
    /// </summary>
    IEnumerator LoadRole(BaseAttributeData baseData, GameObject bornPos, bool isEnemy)
    {
        ABLoader loader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(baseData.m_Prefab, ABLoader.stripBundlePath(baseData.m_Prefab), null, false, false));
        GameObject prefab = loader.loadedObject as GameObject;
        GameObject roleObj = NGUITools.AddChild(bornPos.gameObject, prefab);
        Actor showActor = roleObj.GetComponent<Actor>();

        S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(baseData.m_ID, 11, false);

        if (showActor.m_skillManager != null)
            showActor.m_skillManager.InitSkillManager(); //初始化行为管理器
        if (showActor.m_singleAIManager != null)
            showActor.m_singleAIManager.init();
        showActor.destroyHpObject();
        //单位赋予
        if (isEnemy == true)
        {
            m_currSceneInfo.enemyList.Add(showActor);
            showActor.gameObject.tag = "Enemy";
            GlobalFunction.SetAllLayer(showActor.gameObject, Global.LAYER_ENEMY);
        }
        else
        {   
            showActor.gameObject.tag = "Myself";
            GlobalFunction.SetAllLayer(showActor.gameObject, Global.LAYER_MYSELF);
            m_currSceneInfo.myselfList.Add(showActor);
        }
        showActor.name = showActor.name + "_Show";
        showActor.Init(roleData);
        roleObj.AddComponent<SpinWithMouse>();

        UnityEngine.NavMeshAgent agent = roleObj.GetComponent<UnityEngine.NavMeshAgent>();
        if (agent != null)
        {
            //不知道为什么带着键盘输入角色启动的时候会自己走两下后停住
            agent.enabled = false;
            agent.enabled = true;
        }
    }

    #region Time
    private void UpdateTimer()
    {
        for (int i = 0; i < m_TimerList.Count; ++i )
        {
            m_TimerList[i].UpdateTime(Time.deltaTime);
        }
    }

    /// <summary>
    /// 激活所有计时器 
    /// </summary>
    protected bool ActiveAllBornFightTimer()
    {
        bool ret = false;
        for (int i = 0; i < m_TimerList.Count; i++)
        {
            bool tmpRet = m_TimerList[i].ActiveBornFightTimer();
            if (tmpRet == true)
                ret = tmpRet;
        }

        return ret;
    }
    #endregion

    #region Skill
    /// <summary>
    /// 技能产生敌人静止(其他影响)
    /// </summary>
    public void SkillSuspend(Actor actor, float FreezeTime)  ////场景冻结
    {
        // Lifts any earlier freeze before setting the new deadline. The caster keeps acting while
        // every other actor on both teams is frozen for FreezeTime, and particle systems under
        // this object pause for the same time.
        Resume();
        m_Suspend = true;
        m_SuspendTime = m_totalTimer + FreezeTime;
        GlobalFunction.ProductAnimEffectToObj(actor.gameObject, 1000000, actor.gameObject.transform.localScale.x);

        for (int i = 0; i < m_currSceneInfo.myselfList.Count; ++i)
        {
            Actor target = m_currSceneInfo.myselfList[i];
            if (actor != target)
            {
                target.FreezeActor(true, FreezeTime);
            }
        }

        for (int i = 0; i < m_currSceneInfo.enemyList.Count; ++i)
        {
            Actor target = m_currSceneInfo.enemyList[i];
            if (actor != target)
            {
                target.FreezeActor(true, FreezeTime);
            }
        }
        GlobalFunction.ShurikenSystemsPause(this.gameObject, FreezeTime);
    }

    /// <summary>
    /// Reactivates every actor on both teams, including ones that were never frozen, and restarts
    /// the particle systems under this object.
    /// </summary>
    private void Resume() //取消场景冻结
    {
        m_Suspend = false;
        for (int i = 0; i < m_currSceneInfo.myselfList.Count; ++i)
        {
            Actor actor = m_currSceneInfo.myselfList[i];
            actor.ActiveActor();
        }

        for (int i = 0; i < m_currSceneInfo.enemyList.Count; ++i)
        {
            Actor actor = m_currSceneInfo.enemyList[i];
            actor.ActiveActor();
        }
        GlobalFunction.ShurikenSystemsPlay(this.gameObject);
    }

    #region UI mesh color change
    /// <summary>
    /// Sets every tracked map material at once to white scaled by black; for example, black 0.5
    /// gives (0.5, 0.5, 0.5, 1). The color is held for blackTime seconds before UpdateMapColor
    /// fades it back.
    /// </summary>
    public void SkillColorChangeBegin(float black, float blackTime)
    {
        this.m_beginTime = Time.time;
        this.m_isColorBegin = true;
        this.m_colorGray = blackTime;
        this.m_colorEnd = new Color(1 * black, 1 * black, 1 * black, 1);
        for (int i = 0; i < this.m_tempMaterialList.Count; ++i)
        {
            Material temp = this.m_tempMaterialList[i];
            temp.color = this.m_colorEnd;  
        }
    }

    /// <summary>
    /// After a hold of m_colorGray seconds, lerps from the dark color to each material's stored
    /// color over m_colorDuration. Example: with blackTime 0.2, at 0.6 s Dur is (0.6 - 0.2) / 0.8 =
    /// 0.5, halfway back; after 1.0 s the effect stops.
    /// </summary>
    void UpdateMapColor()
    {
        if (this.m_isColorBegin)
        {
            if (Time.time - m_beginTime < this.m_colorDuration + this.m_colorGray)
            {
                if (Time.time - m_beginTime < this.m_colorGray)
                    return;
                float Dur = (Time.time - m_beginTime - this.m_colorGray) / this.m_colorDuration;
                for (int i = 0; i < this.m_tempMaterialList.Count; ++i )
                {
                    Material temp = this.m_tempMaterialList[i];
                    // m_tempMaterialColor[i] must stay parallel to m_tempMaterialList[i];
                    // ResetMaterial always adds to both together.
                    temp.color = Color.Lerp(this.m_colorEnd, m_tempMaterialColor[i], Dur);  
                }
            }
            else
                m_isColorBegin = false;
        }
    }

    public void SkillColorChangeEnd()
    {
    }

    /// <summary>
    /// Rebuilds three parallel lists from renderers tagged MapMesh and from the active terrain.
    /// Each distinct material using one of the listed shaders is recorded once, with its starting
    /// color, so a material shared by several renderers is tinted only once.
    /// </summary>
    public void ResetMaterial()
    {
        m_shareMaterialList.Clear();
        m_tempMaterialList.Clear();
        m_tempMaterialColor.Clear();
        mapMeshGroup = GameObject.FindGameObjectsWithTag("MapMesh");
        for (int i = 0; i < mapMeshGroup.Length; ++i)
        {
            GameObject mapObj = this.mapMeshGroup[i];
            MeshRenderer mapRender = mapObj.GetComponent<MeshRenderer>();
            if (mapRender != null)
            {
                for (int j = 0; j < mapRender.sharedMaterials.Length; ++j)
                {
                    Material temp = mapRender.sharedMaterials[j];
                    if (temp.shader.name == "Toon/Basic" || temp.shader.name == "Custom/Diffuse_Unity5" ||
                            temp.shader.name == "Legacy Shaders/Bumped Diffuse" || temp.shader.name == "Legacy Shaders/Diffuse" ||
                            temp.shader.name == "Legacy Shaders/Transparent/Diffuse" || temp.shader.name == "Legacy Shaders/Transparent/Cutout/Diffuse")
                    {
                        if (!this.m_shareMaterialList.Contains(temp))
                        {                            
                            this.m_shareMaterialList.Add(temp);
                            // This is the shared material itself rather than a copy, so later
                            // color changes reach every renderer that uses it.
                            Material temp_instence = mapRender.sharedMaterials[j];
                            temp_instence.color = temp.color;
                            this.m_tempMaterialList.Add(temp_instence);
                            Material[] mats_temp = mapRender.sharedMaterials;
                            mats_temp[j] = this.m_tempMaterialList[this.m_shareMaterialList.IndexOf(temp)];
                            mapRender.sharedMaterials = mats_temp;
                            this.m_tempMaterialColor.Add(temp_instence.color);
                        }
                        else
                        {
                            Material[] mats_temp = mapRender.sharedMaterials;
                            mats_temp[j] = this.m_tempMaterialList[this.m_shareMaterialList.IndexOf(temp)];
                            mapRender.sharedMaterials = mats_temp;
                        }
                    }
                }
            }
        }
        if (Terrain.activeTerrain != null)
        {
            Material temp = Terrain.activeTerrain.materialTemplate;
            if (temp.shader.name == "Nature/Terrain/DiffuseColor" && !m_shareMaterialList.Contains(temp))
            {
                m_shareMaterialList.Add(temp);
                // The terrain gets its own copy, assigned back as materialTemplate, so tinting
                // leaves the original template untouched.
                Material temp_instence = new Material(temp);
                temp_instence.color = temp.color;
                this.m_tempMaterialList.Add(temp_instence);
                this.m_tempMaterialColor.Add(temp_instence.color);
                Terrain.activeTerrain.materialTemplate = temp_instence;
            }
        }
    }

    bool IsMaterialExist(Material s)
    {
        if (s == m_tempMaterial)
        {
            return true;
        }
        else
            return false;
    }
    #endregion
    #endregion
}
