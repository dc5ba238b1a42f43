/*
 * Drives a boss-challenge panel: it shows the player's rank and damage, the shared kill count,
 * remaining attempts, a buff countdown, a scrollable rank list, a reward preview list and a
 * rotatable 3D boss model. All values are read from ClientDataManager.CurrNewPlayerData, mostly
 * its m_ServerBossData. Awake binds the buttons and fills the fixed label texts, and InitView then
 * refreshes every section. Button handlers either check attempt and purchase rules and show
 * messages or dialogs, or send the start-fight packet. Both lists reuse pooled cells that are
 * created from prefabs, which are loaded from Resources on first need.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WowHitInfo : MonoBehaviour
{
    private const string CELL_PREFAB_PATH = "UI/WowhitUICell/WowhitRankCell";
    private const string CELL_PREFAB_REWARD_PATH = "UI/WowhitUICell/wowRewardCell";
    /// <summary>
    /// Highest VIP level that CanBuyOneTime accepts; VipInfo.VipLevels is indexed with levels up to
    /// and including this value.
    /// </summary>
    private const int VIPMAX = 15;           //VIP最大等级
    /// <summary>
    /// Rank and reward cell prefabs, each loaded only when the matching pool first has to grow;
    /// OnDestroy drops both references.
    /// </summary>
    GameObject CellPrefab = null;
    GameObject CellReward = null;
 
    public GameObject m_CloseObj = null;
    public GameObject m_AdjustObj = null;
    public GameObject m_BattleObj = null;
    public GameObject m_RewardBoxObj = null;
    public GameObject m_GuizeObj = null;
    public GameObject m_OpenGuizeObj = null;
    public GameObject m_CloseGuizeObj = null;
    public GameObject m_BuyObj = null;
    public GameObject m_RewardRankObj = null;
    public GameObject m_CloseRewardObj = null;
    public GameObject m_CloseRewardBKObj = null;


    public UITexture m_BossTex = null;
    public UILabel m_Title = null;
    public UILabel m_Title2 = null;
    public UILabel m_Desc1 = null;
    public UILabel m_Desc2 = null;
    public UILabel m_Btnlb1 = null;
    public UILabel m_Btnlb2 = null;
    public UILabel m_BossName = null;
    public UILabel m_GuizeDesc = null;
    public UILabel m_GuizeTit = null;
    public UILabel m_AwardRoleBtnLb = null;
    public UILabel m_AvaliableTimesLb = null;
    public UILabel m_AvaliableCount = null;
    public UILabel m_DownTimer = null;
    public UILabel m_BuffDesc = null;
    public UILabel m_RewardRankInfoLb = null;//RewardRankInfoLb
    public UILabel m_RewardRankLb = null;//RewardRankLb


    public UILabel m_MyRank = null;
    public UILabel m_MyHitValue = null;
    public UILabel m_AllHitNum = null;
    public UILabel m_AllHitDesc = null;

    public UIScrollView m_Sv = null;
    public UIScrollView m_SvReward = null;

    public GameObject m_RootObj = null;
    public GameObject m_RootObjReward = null;

    public UISprite m_BuffBk = null;


    /// <summary>
    /// Instance reference set in Awake, but only by the first instance to wake while it is still
    /// null.
    /// </summary>
    public static WowHitInfo Active = null;

    /// <summary>
    /// Callback that DownTimer invokes once the countdown has run below zero.
    /// </summary>
    public delegate void CallFunc();

  
    /// <summary>
    /// Pooled rank rows: index i always shows m_RankList[i], and rows past the current count are
    /// hidden rather than destroyed.
    /// </summary>
    private List<WowHitRankCell> cells = new List<WowHitRankCell>();//挑战排名Cell
    private List<WowRewardCell> rewardCells = new List<WowRewardCell>();//排名单元格    
    /// <summary>
    /// Local copy of the server chart list, refilled from m_ServerBossData on each RefreshRankInfo.
    /// </summary>
    private List<ClientDefine.ServerBossCharts> m_RankList = new List<ClientDefine.ServerBossCharts>();//挑战排名
    private List<RewardCellInfo> m_RewardRankList = new List<RewardCellInfo>();//排名奖励数据
    /// <summary>
    /// Flags that keep SmoothMove and RankStopState looping; each loop clears its flag once the
    /// panel's y position reaches exactly zero.
    /// </summary>
    private bool m_bStop = false;
    private bool m_bRankStop = false;
    /// <summary>
    /// Binds every assigned button through UIEventListener and fills the static labels from
    /// Global.GetErrorString; each reference is null-checked, so any of them may be left unassigned
    /// in the prefab.
    /// </summary>
    private void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }


        if (m_CloseObj != null)
        {
            UIEventListener.Get(m_CloseObj).onClick = OnCloseCall;
        }

        if (m_AdjustObj != null)
        {
            UIEventListener.Get(m_AdjustObj).onClick = OnAdjustCall;
        }


        if (m_BattleObj != null)
        {
            UIEventListener.Get(m_BattleObj).onClick = OnBattleCall;
        }

        if (m_OpenGuizeObj != null)
        {
            UIEventListener.Get(m_OpenGuizeObj).onClick = OpenGuizeInfo;
        }

        if (m_CloseGuizeObj != null)
        {
            UIEventListener.Get(m_CloseGuizeObj).onClick = CloseGuizeInfo;
        }

        if (m_BuyObj != null)
        {
            UIEventListener.Get(m_BuyObj).onClick = BuyAvaliableTimes;
        }

        if (m_RewardBoxObj != null)
        {
            // This binding resolves to the OpenRewardRankInfo(GameObject) overload, which opens
            // the panel and also starts filling the reward cells.
            UIEventListener.Get(m_RewardBoxObj).onClick = OpenRewardRankInfo;
        }


        if (m_CloseRewardObj != null)
        {
            UIEventListener.Get(m_CloseRewardObj).onClick = CloseRewardRankInfo;
        }
    
        if (m_Title != null)
        {
            m_Title.text = Global.GetErrorString("28406");

        }

        if (m_Title2 != null)
        {
            m_Title2.text = Global.GetErrorString("28082");

        }

        if (m_Desc1 != null)
        {
            m_Desc1.text = Global.GetErrorString("28083");
        }

        if (m_Desc2 != null)
        {
            m_Desc2.text = Global.GetErrorString("28407");
        }

        if (m_Btnlb1 != null)
        {
            m_Btnlb1.text = Global.GetErrorString("28079");
        }

        if (m_Btnlb2 != null)
        {
            m_Btnlb2.text = Global.GetErrorString("28408");
        }

        if (m_GuizeTit != null)
        {
            m_GuizeTit.text = Global.GetErrorString("28406");
        }

        if (m_AllHitDesc != null)
        {
            m_AllHitDesc.text = Global.GetErrorString("28441");
        }

        if (m_RewardRankInfoLb != null)
        {
            m_RewardRankInfoLb.text = Global.GetErrorString("3000040");
        }

        if (m_RewardRankLb != null)
        {
            m_RewardRankLb.text = Global.GetErrorString("28487");
        }

        if (m_AwardRoleBtnLb != null)
        {
            m_AwardRoleBtnLb.text = Global.GetErrorString("28308");
        }

        if (m_GuizeDesc != null)
        {
            // Builds the rules text as headings, each followed by an indented body line, with a
            // blank line between sections; the last three entries follow without indentation or
            // blank lines.
            m_GuizeDesc.text = Global.GetErrorString("28400") + "\n\r" + "        "
                               + Global.GetErrorString("28489") + "\n\n\r"
                               + Global.GetErrorString("28401") + "\n\r" + "        "
                               + Global.GetErrorString("28490") + "\n\n\r"
                               + Global.GetErrorString("28402") + "\n\r" + "        "
                               + Global.GetErrorString("28491") + "\n\n\r"
                               + Global.GetErrorString("28403") + "\n\r" + "        "
                               + Global.GetErrorString("28404") + "\n\r"
                               + Global.GetErrorString("28492") + "\n\r"
                               + Global.GetErrorString("28493") + "\n\r"
                               + Global.GetErrorString("28494") + "\n\r";
        }


        
    }



    //初始化界面
    public void InitView()
    {
        // Order matters: UpdateTexModelInfo can update m_LastBossFightIndex, and InitRewardDatas
        // reads that index afterwards, so swapping the last two calls would build rewards for the
        // previous boss.
        RefreshAvaliableTimes();
        ShowPeopleRoleInfo();
        RefreshRankInfo();
        CheckBuff();
        HitNum();
        UpdateTexModelInfo();
        InitRewardDatas();
    }

    //启动倒计时
    public void TriggerBuffTimer(float _fElapsed,CallFunc callFunc)
    {
        if (m_DownTimer != null)
        {
            m_DownTimer.enabled = true;
        }

        if (m_BuffDesc != null)
        {
            m_BuffDesc.text = Global.GetErrorString("28459");
            m_BuffDesc.enabled = true;
        }

        if (m_BuffBk != null)
        {
            m_BuffBk.enabled = true;
        }

        Utility.CoroutineContainer.StartCoroutine(DownTimer(_fElapsed,callFunc));
    }

    /// <summary>
    /// Each frame it shows the truncated remaining seconds, then subtracts deltaTime; the loop ends
    /// only after the value drops below zero, so a start of 0 still shows 00:00:00 for one frame
    /// before callFunc runs.
    /// </summary>
    IEnumerator DownTimer(float _fElapsed,CallFunc callFunc)
    {
        float fElapsed = _fElapsed;
        while (fElapsed >= 0f)
        {
            RefreshTime((int)fElapsed);

            yield return null;
            fElapsed -= UnityEngine.Time.deltaTime;
        }

        if (callFunc != null)
        {
            callFunc();
        }
    }

    //刷新倒计时
    void RefreshTime(int _fElapsed)
    {
        if (m_DownTimer != null)
        {
            int nHour = _fElapsed / (60 * 60);
            int nTempMintues = _fElapsed % (60 * 60);
            int nMintues = nTempMintues / 60;
            int nSecond = nTempMintues % 60;
            string strHour = nHour < 10 ? "0" + nHour.ToString() : nHour.ToString();
            string strMintes = nMintues < 10 ? "0" + nMintues.ToString() : nMintues.ToString();
            string strSecond = nSecond < 10 ? "0" + nSecond.ToString() : nSecond.ToString();

            string strValue = strHour + ":" + strMintes + ":" + strSecond;
            m_DownTimer.text = strValue;
        }
    }


    /// <summary>
    /// A buff ID of 0 means no buff is active, and the three buff widgets are hidden. Otherwise
    /// m_nBuffTime is used as the countdown length in seconds, and the same widgets are hidden when
    /// it ends.
    /// </summary>
    public void CheckBuff()
    {
        int bufferID = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffID;
        if (bufferID != 0)
        {
            float _fElapsed = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffTime;
            TriggerBuffTimer(_fElapsed, () =>
                {
                    if (m_DownTimer != null)
                    {
                        m_DownTimer.enabled = false;
                    }

                    if (m_BuffBk != null)
                    {
                        m_BuffBk.enabled = false;
                    }

                    if (m_BuffDesc != null)
                    {
                        m_BuffDesc.enabled = false;
                    }

                });

        }
        else
        {
            if (m_DownTimer != null)
            {
                if (m_DownTimer.enabled)
                {
                    m_DownTimer.enabled = false;
                }
            }

            if (m_BuffBk != null)
            {
                m_BuffBk.enabled = false;
            }

            if (m_BuffDesc != null)
            {
                m_BuffDesc.enabled = false;
            }
        }
    }


    /// <summary>
    /// Shows the server-wide boss kill count against the m_KillNum target of the reward row for
    /// m_nTaskID, with the slash and target wrapped in an NGUI color tag; when no row exists, a
    /// fixed large number is shown as the target.
    /// </summary>
    void HitNum()
    {
        int taskID = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nTaskID;
        ServerReward serverRewardData = DataTables.GetServerRewardData(taskID);

        if (m_AllHitNum != null)
        {
            if (serverRewardData != null)
            {
                m_AllHitNum.text = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBossCount.ToString() + "[49FFCE]" + "/" + serverRewardData.m_KillNum.ToString() + "[-]";
            }
            else
            {
                m_AllHitNum.text = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBossCount.ToString() + "[49FFCE]" + "/" + "999999999" + "[-]"; 
            }
        
        }
    
    }

    //刷新副本信息
    void RefreshRankInfo()
    {
        // The scroll view is enabled only when there are six or more chart entries, so shorter
        // lists stay fixed in place.
        m_RankList.Clear();
        m_RankList.AddRange(ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_sServerBossCharts);
        if (m_RankList.Count < 6)
        {
            if (m_Sv != null)
            {
                m_Sv.enabled = false;
            }
        }
        else
        {
            if (m_Sv != null)
            {
                m_Sv.enabled = true;
            }
        }

        // Rows are driven by m_nRankCount, while Show reads m_RankList[i], so the chart list must
        // hold at least m_nRankCount entries.
        int rankCount = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nRankCount;
        int cellCount = cells.Count;
        if (cellCount < rankCount)
        {
            if (CellPrefab == null)
            {
                CellPrefab = Resources.Load<GameObject>(CELL_PREFAB_PATH);
            }
        }
        else
        {
            // The pool is already large enough, so rows beyond the current count are hidden.
            for (int i = rankCount; i < cellCount; ++i)
            {
                cells[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < rankCount; ++i)
        {
            // Grows the pool by one row at a time. Row i is placed 53 units below the previous
            // one, so row 3 sits at y = -159, and cellCount is increased to keep pace with
            // cells.Count.
            if (cellCount <= i)
            {
                GameObject cell = GameObject.Instantiate(CellPrefab) as GameObject;
                cell.transform.parent = m_RootObj.transform;
                cell.transform.localPosition = new Vector3(0, -i * 53, 0);
                cell.transform.localScale = Vector3.one;
                cell.transform.localRotation = Quaternion.identity;
                cell.name = "Cell_" + i.ToString();

                cells.Add(cell.GetComponent<WowHitRankCell>());
                cellCount++;
            }

            if (!cells[i].gameObject.activeInHierarchy)
            {
                cells[i].gameObject.SetActive(true);
            }              
            cells[i].Show(m_RankList[i]);

        }


        // Resets the scroll position only after the rows placed above have been laid out.
        repositioncontent();
    }

    void UpdateTexModelInfo()
    {
        InitBossTex();
        InitBossModel();
    }

    //加载贴图
    void InitBossTex()
    {
        if (m_BossTex != null)
        {
            //更新挑战拥有的index
            int m_DungeuonIndex = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex;
            if (m_DungeuonIndex > 0 && m_DungeuonIndex != Global.BossFightFinishSign)
            {
                ClientDataManager.CurrNewPlayerData.m_LastBossFightIndex = m_DungeuonIndex;
            }
            //挑战展示
            BossFight data = DataTables.GetBossFightData(ClientDataManager.CurrNewPlayerData.m_LastBossFightIndex);
            if (data != null)
            {
                m_BossTex.mainTexture = Resources.Load("WowBossPic/" + data.m_Pic, typeof(Texture)) as Texture;
            }

            int index = ClientDataManager.CurrNewPlayerData.m_LastBossFightIndex;
            BossFight bfData = DataTables.GetBossFightData(index);
            if (bfData == null)
            {
                return;
            }

            DungeonsData dungeonsData = DataTables.GetDungeonsData(bfData.m_DungeonID);
            if (m_BossName != null)
            {
                // The name comes from the dungeon table row that is linked through the boss-fight
                // row's m_DungeonID.
                m_BossName.text = Global.GetString(dungeonsData.m_Name);
            }
        }

    }


    /// <summary>
    /// 加载boss模型
    /// </summary>
    void InitBossModel()
    {
      
        Utility.CoroutineContainer.StartCoroutine(LoadBossModel());
    }

    /// <summary>
    /// Moves the model camera to the table's m_CamY height, keeping its x and z, and applies the
    /// table's field of view; negative indexes and missing rows leave the camera unchanged.
    /// </summary>
    void AdjustModeCam(int _index)
    {
        if (m_3DModelCam != null && _index >= 0)
        {
            Vector3 camPosition = m_3DModelCam.transform.localPosition;

            BossFight data = DataTables.GetBossFightData(_index);
            if (data != null)
            {
                camPosition.y = data.m_CamY;
                m_3DModelCam.transform.localPosition = camPosition;

                m_3DModelCam.fieldOfView = (float)data.m_CamView;
            }
        }
    }

    public Camera m_3DModelCam = null;
    public GameObject m_ModelRoot = null;
    public GameObject m_ModelTex = null;
    Actor actor = null;

    //异步加载
    IEnumerator LoadBossModel()
    {
        if (m_ModelRoot != null)
        {
            ABLoader loader = new ABLoader();

            int iIndex = ClientDataManager.CurrNewPlayerData.m_LastBossFightIndex;
            if (iIndex != Global.BossFightFinishSign)
            {
                //清除资源
                ClearModelRes();
                BossFight dataBF = DataTables.GetBossFightData(iIndex);
                if (dataBF != null)
                {
                    string m_ModelPath =  ((BossFight)dataBF).m_Model;
                    yield return Utility.CoroutineContainer.StartCoroutine(loader.load(m_ModelPath, string.Empty));
                    GameObject prefab = loader.loadedObject as GameObject;
                    GameObject m_role = NGUITools.AddChild(m_ModelRoot, prefab);

                    // The spawned model must carry Actor and BoxCollider components, because both
                    // are used without null checks below.
                    actor = m_role.GetComponent<Actor>();

                    //添加拖拽动画
                    actor.isInBattle = false;

                    // Puts the model on the enemy layer and adds SpinWithMouse so it can be
                    // rotated by dragging the texture; the navigation agent and preload component
                    // are switched off because the model is only shown here.
                    GlobalFunction.SetAllLayer(m_role, Global.LAYER_ENEMY);
                    SpinWithMouse SWM = m_role.AddComponent<SpinWithMouse>();

                    if (m_ModelTex != null)
                    {
                        // The handler is added with +=, so every model load adds another
                        // subscription to the same texture.
                        UIEventListener.Get(m_ModelTex).onDrag += OnDragTex;
                    }

                    UnityEngine.NavMeshAgent agent = m_role.GetComponent<UnityEngine.NavMeshAgent>();
                    if (agent != null)
                    {
                        agent.enabled = false;
                    }

                    PreLoadPrefab preLoad = m_role.GetComponent<PreLoadPrefab>();
                    if (preLoad != null)
                    {
                        preLoad.enabled = false;
                    }

                    BoxCollider box = m_role.GetComponent<BoxCollider>();
                    box.size = new Vector3(1f, 0.9f, 1f);

                    //相机视角调整
                    AdjustModeCam(iIndex);

                    // Waits one frame after setup before playing the actor's review sound and its
                    // default pose.
                    yield return null;

                    GlobalFunction.GetSoundManager().PlaySoundEffect(actor.m_bgSoundInReview);

                    //播放default动作
                    actor.StayShow();
                }
            }
        }
    }

   
    /// <summary>
    /// Forwards drag deltas from the model texture as an "OnDrag" message to the actor's
    /// GameObject, where the added SpinWithMouse component can receive it; DontRequireReceiver
    /// avoids an error if no component handles it.
    /// </summary>
    private void OnDragTex(GameObject go, Vector2 delta)
    {
        if (actor != null)
        {
            actor.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// 显示玩家状态
    /// </summary>
    void ShowPeopleRoleInfo()
    {
        if (m_MyRank != null)
        {
            m_MyRank.text = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nMyRanking.ToString();
        }

        if (m_MyHitValue != null)
        {
            m_MyHitValue.text = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nTotalDamage.ToString();
            m_MyHitValue.pivot = UIWidget.Pivot.Center;
            m_MyHitValue.transform.localPosition = new Vector3(74, 0, 0);
        }
    }

    //点击关闭主界面
    void OnCloseCall(GameObject btn)
    {
        if (WarPanel.Active != null)
        {
            WarPanel.Active.HideTrialDetail();
        }
    }


    //点击切换阵型
    void OnAdjustCall(GameObject btn)
    {
        // Records BossFight as the formation entry point before asking WarPanel to switch to
        // formation; nothing happens if no WarPanel is active.
        if (WarPanel.Active != null)
        {
            ClientDataManager.CurrNewPlayerData.m_fromToFormation = ClientDefine.FromToFormation.BossFight;
            WarPanel.Active.ChangeFormation();
        }
    }

    public bool m_enterFormation = false;
    //点击挑战界面按钮
    void OnBattleCall(GameObject btn)
    {
        if (ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex == Global.BossFightFinishSign)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28446"));
            return;
        }

        short type = ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Type;
        int params1 = ClientDataManager.CurrNewPlayerData.m_BossFightKeepData.Params;
        if (type == (short)(MapTypes.WowDungeons)
            && params1 == 2)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28472"));
            return;
        }

        if (ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes == 0)
        {
            bool bnextVip = false;
            // Unlike BuyAvaliableTime, this path ignores bnextVip and shows the same message
            // whether or not a higher VIP level would allow more purchases.
            if (CanBuyOneTime(out bnextVip))
            {
                ClientDefine.S_Player m_sPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                if (m_sPlayerInfo.m_Diamond >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyBossFightPrice)
                {
                    ShowBuyPopWin();
                }
                else
                {
                    TextLabel.Active.getTextLabel("270042");
                }
            }
            else
            {
                TextLabel.Active.SetTextLabel(Global.GetErrorString("28476"));
            }
        }
        else if(ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes < 0)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28476"));
        }
        else
        {
            CXMjlmStartServerBoss data = new CXMjlmStartServerBoss();
            data.Buffid = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuffID;
            data.DungeonIndex = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex;//挑战副本index
            data.SetHeaderData();
            ClientDataManager.SendGamePacket(data);
        }
    }

    //进入副本战斗
    public void goToFight()
    {
        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.WarComeing;
        int index = ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nDungeonIndex;
        BossFight bfData = DataTables.GetBossFightData(index);
        if (bfData == null)
        {
            return;
        }
        Book_Mine.mineEnemies = Global.getBattleRoleListByDungeonsId(bfData.m_DungeonID, 0, -1);
        MainCityScene.Active.MarkLastPosition();
        DungeonsData dungeonsData = DataTables.GetDungeonsData(bfData.m_DungeonID);
        LoadScene.GotoScene(dungeonsData.m_Scene, false);
    }

    //打开规则详情界面
    void OpenGuizeInfo(GameObject btn)
    {
        if (m_GuizeObj != null)
        {
            m_GuizeObj.SetActive(true);
        }
    }

    //关闭规则详情
    void CloseGuizeInfo(GameObject btn)
    {
        if (m_GuizeObj != null)
        {
            m_GuizeObj.SetActive(false);
        }
    
    }

    //打开排名预览奖励界面
    void OpenRewardRankInfo()
    {
        if (m_RewardRankObj != null)
        {
            m_RewardRankObj.SetActive(true);
        }
    }

    //关闭排名预览界面
    void CloseRewardRankInfo(GameObject btn)
    {
        if (m_RewardRankObj != null)
        {
            m_RewardRankObj.SetActive(false);
        }  
    }

    //刷新可用次数
    public void RefreshAvaliableTimes()
    {
        if (m_AvaliableTimesLb != null)
        {
            m_AvaliableTimesLb.text = "[F8EBD4]" + Global.GetErrorString("28443") + "[-]";
        }

        if (m_AvaliableCount != null)
        {
            m_AvaliableCount.text = "[49FFCE]" + ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes.ToString() + "[-]";
        }
    }

    //点击购买次数
    void BuyAvaliableTimes(GameObject go)
    {
        BuyAvaliableTime();
    }

    //购买一次次数
    public void BuyAvaliableTime()
    {
        if (UIPanelManager.Active)
        {
            bool bnextVip = false;
            if (CanBuyOneTime(out bnextVip))
            {
                ClientDefine.S_Player m_sPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                if (m_sPlayerInfo.m_Diamond >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyBossFightPrice)
                {
                    ShowBuyPopWin();
                }
                else
                {
                    TextLabel.Active.getTextLabel("270042");
                }
            }
            else if (bnextVip)
            {
                MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);
            }
            else
            {
                TextLabel.Active.SetTextLabel(Global.GetErrorString("1000009"));
            }
        }
    }

    //弹出购买界面
    void ShowBuyPopWin()
    {
        ClientDefine.S_Player m_sPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // The format string receives the price, the purchases already made and the purchase limit
        // for the player's VIP level, in that order.
        VipInfo.VIPLevel vipInfo = VipInfo.VipLevels[m_sPlayerInfo.m_vip];
        int iIReplyTime = vipInfo.buyBossFight;
        MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("28439"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyBossFightPrice, ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuyTimes.ToString(), iIReplyTime.ToString()), MsgBox.MsgBoxType.BuyBossFight);
    }

    //返回是否满足购买
    bool CanBuyOneTime(out bool bNextVip)
    {
        ClientDefine.S_Player m_sPlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        int vipLevel = m_sPlayerInfo.m_vip;
        if (vipLevel <= VIPMAX)
        {
            bNextVip = vipLevel < VIPMAX ? true : false;
            VipInfo.VIPLevel vipLevelData = VipInfo.VipLevels[vipLevel];
            int bcount = vipLevelData.buyBossFight;
            if (bcount > ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuyTimes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        bNextVip = false;
        return false;
    }

    /// <summary>
    /// Destroy takes effect later in the frame, so childCount stays the same during the loop and
    /// every child is visited.
    /// </summary>
    void ClearModelRes()
    {
        if (m_ModelRoot != null && m_ModelRoot.transform.childCount > 0)
        {
            for (int i = 0; i < m_ModelRoot.transform.childCount; i++)
            {
                GameObject child = m_ModelRoot.transform.GetChild(i).gameObject;
                if (child != null)
                {
                    Destroy(child);
                }
            }
        }
    }

    /// <summary>
    /// Drops the prefab references, destroys the spawned model and clears both textures when the
    /// panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (CellPrefab != null)
        {
            CellPrefab = null;
        }

        if (CellReward != null)
        {
            CellReward = null;
        }

        ClearModelRes();

        if (m_BossTex != null)
        {
            m_BossTex.mainTexture = null;
        }

        if (m_ModelTex != null && m_ModelTex.transform.GetComponent<UITexture>() != null)
        {
            m_ModelTex.transform.GetComponent<UITexture>().mainTexture = null;
        }
    }

    /// <summary>
    /// Skipped while this object is inactive. Otherwise it waits for the end of the frame before
    /// resetting the rank scroll view.
    /// </summary>
    void repositioncontent()
    {
        if (gameObject.activeSelf)
            Utility.CoroutineContainer.StartCoroutine(delayedRepositioncontent());
    }

    IEnumerator delayedRepositioncontent()
    {
        yield return new WaitForEndOfFrame();

        if (m_Sv != null)
        {
            m_Sv.ResetPosition();
        }
    }

    /// <summary>
    /// Button entry point for the reward panel: it opens the panel, then fills the reward cells
    /// over the following frames.
    /// </summary>
    void OpenRewardRankInfo(GameObject go)
    {
        OpenRewardRankInfo();
        Utility.CoroutineContainer.StartCoroutine(RefreshRankInfoReward());
    }


    //初始化排名奖励数据
    void InitRewardDatas()
    {
        int index = ClientDataManager.CurrNewPlayerData.m_LastBossFightIndex;
        BossFight bfData = DataTables.GetBossFightData(index);
        if (bfData == null)
        {
            return;
        }

        List<RankingReward> rewardList = DataTables.GetRankingRewardList(bfData.m_Weekday);
        if(rewardList == null)
        {
            return;
        }
        int WeekCount = rewardList.Count;   //BossRankingRewardXX 第几周的数据个数

        if(WeekCount == 0)
        {
            return;
        }

        m_RewardRankList.Clear();

        for (int i = 0; i < WeekCount; ++i)
        {
            RankingReward data = rewardList[i];
            RewardCellInfo info = new RewardCellInfo();
            // The last entry shows its minimum rank followed by a suffix string. Other entries
            // show "min-max" when min is below max, such as 4 and 10 giving "4-10", and show only
            // min otherwise, such as 1 and 1 giving "1".
            if (i == WeekCount - 1)
            {
                info.rcRank = data.m_RankingMin.ToString() + Global.GetErrorString("28442");
            }
            else
            {
                info.rcRank = data.m_RankingMin < data.m_RankingMax ? data.m_RankingMin.ToString() + "-" + data.m_RankingMax.ToString() : data.m_RankingMin.ToString();
                        
            }

            info.rcItemID1 = data.m_Item1ID;
            info.rcItemNum1 = data.m_Item1Num;
            info.rcItemID2 = data.m_Item2ID;
            info.rcItemNum2 = data.m_Item2Num;

            m_RewardRankList.Add(info);
        }
    }


    //刷新奖励排名
    IEnumerator RefreshRankInfoReward()
    {
        int DataMax = m_RewardRankList.Count;
        int CellMax = rewardCells.Count;
        if (m_RootObjReward != null)
        {
            if (CellMax < DataMax)
            {
                if (CellReward == null)
                {
                    CellReward = Resources.Load<GameObject>(CELL_PREFAB_REWARD_PATH);
                }
            }
            else
            {
                for (int i = DataMax; i < CellMax; ++i)
                {
                    rewardCells[i].gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < DataMax; ++i)
            {
                if (CellMax <= i)
                {
                    GameObject cell = GameObject.Instantiate(CellReward) as GameObject;
                    cell.transform.parent = m_RootObjReward.transform;
                    cell.transform.localPosition = new Vector3(0f,-i * 50f, 0);
                    cell.transform.localScale = Vector3.one;
                    cell.transform.localRotation = Quaternion.identity;
                    cell.name = "Cell_" + i.ToString();

                    // Row backgrounds alternate: even rows get alpha 0.01 and odd rows 1.0. This
                    // is set only when a cell is first created, which matches because a cell
                    // always keeps its index.
                    if (i % 2 == 0)
                    {
                        cell.GetComponent<WowRewardCell>().m_Bk.alpha = 0.01f;
                    }
                    else
                    {
                        cell.GetComponent<WowRewardCell>().m_Bk.alpha = 1.0f;
                    }

                    rewardCells.Add(cell.GetComponent<WowRewardCell>());
                    CellMax++;
                }

                if (!rewardCells[i].gameObject.activeInHierarchy)
                {
                    rewardCells[i].gameObject.SetActive(true);
                }
                rewardCells[i].Show(m_RewardRankList[i]);

                yield return null;
            }
        }

        repositioncontentReward();
    }


    void repositioncontentReward()
    {
        if (gameObject.activeSelf)
            Utility.CoroutineContainer.StartCoroutine(delayedRepositioncontentReward());
    }

    IEnumerator delayedRepositioncontentReward()
    {
        yield return new WaitForEndOfFrame();

        ResetScrollviewPos();
    }


    //重置奖励滑动条位置
    void ResetScrollviewPos()
    {
        if (m_SvReward != null)
        {
            SpringPanel.Begin(m_SvReward.transform.gameObject, Vector3.zero, 20f).strength = 30f;
        }
    }


    /// <summary>
    /// 显示UI
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the flag that SmoothMove checks, so the reward list can glide back after a drag ends.
    /// </summary>
    private void OnDragEndFunc()
    {
        m_bStop = true;
    }

    //奖励可拖动结束
    private void OnDragRewardFinish()
    {
        if (m_SvReward != null)
        {
            if (m_SvReward.transform.localPosition.y < 0)
            {
                Utility.CoroutineContainer.StartCoroutine(SmoothMove());
            }
        }
    }

    /// <summary>
    /// Runs only if a SpringPanel is already attached. While m_bStop is set, each frame it moves
    /// the panel position and clip offset toward zero by a factor of 20 times deltaTime, and it
    /// clears m_bStop once y reaches exactly zero.
    /// </summary>
    private IEnumerator SmoothMove()
    {
        if (m_SvReward != null)
        {
            SpringPanel sp = m_SvReward.transform.GetComponent<SpringPanel>();
            if (sp != null)
            {
                while (m_bStop && m_SvReward != null)
                {
                    m_SvReward.transform.localPosition = Vector3.Lerp(m_SvReward.transform.localPosition, Vector3.zero, 20f * Time.deltaTime);
                    m_SvReward.panel.clipOffset = new Vector2(0, Mathf.Lerp(m_SvReward.panel.clipOffset.y, 0, 20f * Time.deltaTime));

                    if (m_SvReward.transform.localPosition.y == 0)
                    {
                        m_bStop = false;
                    }
                   yield return null;
                }
            }
        }
    }

    //排名可拖动结束
    private void OnDragFinishFunc()
    {
        if (m_Sv != null && !m_Sv.shouldMoveVertically)
        {
            SpringPanel.Begin(m_Sv.gameObject, Vector3.zero, 8f).strength = 20f;
        }

    }
    
    /// <summary>
    /// Sets m_bRankStop and starts RankStopState, which moves the rank list back toward zero the
    /// same way SmoothMove does for the reward list.
    /// </summary>
    private void OnDragStopFunc()
    {
        m_bRankStop = true;
        Utility.CoroutineContainer.StartCoroutine(RankStopState());

    }

    private IEnumerator RankStopState()
    {
        while (m_bRankStop && m_Sv != null)
        {
            m_Sv.transform.localPosition = Vector3.Lerp(m_Sv.transform.localPosition, Vector3.zero, 20f * Time.deltaTime);
            m_Sv.panel.clipOffset = new Vector2(0, Mathf.Lerp(m_Sv.panel.clipOffset.y, 0, 20f * Time.deltaTime));

            if (m_Sv.transform.localPosition.y == 0)
            {
                m_bRankStop = false;
            }
            yield return null;
        }
    }
}
