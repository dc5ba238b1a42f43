/*
 * Runs a 5 by 5 exploration board: it builds the cell grid and a chess piece, then drives them
 * through a State machine. EnterState does the one-off work for each state, and UpdateState polls
 * per-frame conditions from Update. A click on a neighbouring cell sends a move request. The
 * public MoveChessToPos_Begin turns, slides and hops the piece, or opens a box there, which sends
 * a fight request. The GetBoxReward state waits for a result flag in
 * ClientDataManager.CurrNewPlayerData, then queues the reward items into a stacked on-screen list.
 * m_discoveryData, m_targetCell and m_chess are shared by nearly every method, and m_discoveryData
 * must be set by InitDiscovery or ChooseDiscovery before any EnterState call reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDiscovery : MonoBehaviour
{
    //测试范围5*5
    //单个物品在屏幕上持续的时间
    public const float ShowItemLifeTime = 10.0f;
    /// <summary>
    /// Both sizes are 5, and the code mixes them freely: Start builds pos as i * MaxCellNumX + j +
    /// 1, and OpenChess splits it back with / MaxCellNumX and % MaxCellNumY. The two must stay
    /// equal, or positions and cell indices stop matching.
    /// </summary>
    public const int MaxCellNumX        = 5;
    public const int MaxCellNumY        = 5;

    /// <summary>
    /// Used twice: as the per-diagonal step of the refresh wave ((i + j) * 0.2 s, so cell [4,4]
    /// starts 1.6 s after cell [0,0]), and as the unit for the show-item slide durations.
    /// </summary>
    public const float m_delayTime = 0.2f         ;
    /// <summary>
    /// Time spent in Fresh before Normal. It must cover the last refresh wave delay (1.6 s) plus
    /// that cell's own animation.
    /// </summary>
    public const float m_delayTimeToNormal = 3.0f ;
    /// <summary>
    /// Zero means the first UpdateState call in Born already reveals the chess piece and enters
    /// Normal.
    /// </summary>
    public const float m_delayTimeBornToNormal = 0.0f ;
    /// <summary>
    /// Seconds OpenBoxBegin waits, while the target cell rotates, before the box model is spawned.
    /// </summary>
    public const float m_delayTimeBoxBirth = 0.5f ;
    /// <summary>
    /// One hop is m_stepTime up plus m_stepTime down, 0.3 s. StepNumOneMove hops give 0.6 s, the
    /// same as the 0.6 s slide tween in MoveChessToPos_Deal, so piece and hop land together.
    /// </summary>
    public const float m_stepHigh = 0.5f          ;
    public const float m_stepTime = 0.15f         ;
    public const int StepNumOneMove = 2           ;

    /// <summary>
    /// Compared with S_Box.m_type in GetBoxPrefab and GetDungeonID. RefreshBoxInfo tests the same
    /// values as the literals 1, 2 and 3.
    /// </summary>
    public const int m_goldBoxID = 1               ;
    public const int m_silverBoxID = 2            ;
    public const int m_copperBoxID = 3            ;

    //  manager
    public GameObject m_UICamera =      null;
    public UILabel m_Stamina=        null;
    public UILabel m_RecoverTime=        null;

    public GameObject m_AddStamina =    null;
    public GameObject m_BoxListPos =    null;
    public GameObject m_ItemListPos =    null;
    /// <summary>
    /// Rebuilt by RefreshBoxInfo in the same order as m_discoveryData.m_boxList. RefreshBoxStatus
    /// indexes both lists with one index, so they must stay parallel.
    /// </summary>
    public List<GameObject> m_BoxList = null;
    public GameObject m_OpenSelectPanel =    null;

    public GameObject m_CloseSelectPanel =    null;
    public GameObject m_DiscoveryGrid =    null;

    public GameObject m_BackButton =  null;
    public GameObject m_FreshButton = null;
    public GameObject m_SelectPanel = null;
    public GameObject m_DarkBG = null;

    public GameObject m_PreZoneBtn = null;
    public GameObject m_NextZoneBtn = null;
    //  prefab
    protected GameObject m_uiGoldBoxPrefab = null;
    protected GameObject m_uiSilverBoxPrefab = null;
    protected GameObject m_uiCopperBoxPrefab = null;
    protected GameObject m_itemPrefab = null;
    protected GameObject m_BagFunctionPrefab = null;

    public UILabel m_StaminaLabel;
    public UILabel m_TimeLabel;
    public UILabel m_BackLabel;
    public UILabel m_SelectDiscoveryLabel;

    public UILabel m_SelectTitle;
    public UILabel m_RewardTitle;
    public UILabel m_SelectRightTitle;
    public UILabel m_EnterName;

    //  data
    public ShowItem m_showItem = null;
    /// <summary>
    /// Queue of rewards waiting to be shown. ShowItem_Begin drains it, but an entry can stay here
    /// across calls while an overflow swap is pending in m_showItem.
    /// </summary>
    public List<ShowItem> m_acquireItemList = new List<ShowItem>();
    /// <summary>
    /// Items currently displayed. An item's list index is its slot, and the slot sits at local y =
    /// index * 75 under m_ItemListPos. Normally there are at most three, briefly four during an
    /// overflow swap.
    /// </summary>
    public List<ShowItem> m_showItemList = new List<ShowItem>();
    /// <summary>
    /// Hand-off slot: the fade-finished callback in DeleteOneShowItem writes the item here just
    /// before DeleteOneShowItemOver reads and clears it.
    /// </summary>
    public ShowItem m_autoDelShowItem = null;
    /// <summary>
    /// Expired items collected during the UpdateUI scan. They are deleted in a second pass so
    /// m_showItemList is not changed while it is being enumerated.
    /// </summary>
    public List<ShowItem> m_delItemList = new List<ShowItem>();

    /// <summary>
    /// Overwritten from PlayerInfo every frame by UpdateRecoverTime, so values set elsewhere only
    /// last until the next Update.
    /// </summary>
    protected float m_recoverSecond = 0f;

    //zone
    public DiscoveryZone m_nextZone = null;
    public List<DiscoveryZone> m_zoneList = new List<DiscoveryZone>();
    public UILabel m_ZoneDesc;

    public GameObject m_EnterButton = null;
    public GameObject m_RewardListPos = null;
    public List<RewardItem> m_rewardList = new List<RewardItem>();
    /// <summary>
    /// Table row of the zone last shown in the selection panel, which is what the Enter button and
    /// the reward tooltips act on. It is null until ReviewDiscovery has run.
    /// </summary>
    public DiscoveryData m_reviewDiscoveryData = null;

    /// <summary>
    /// The class is Serializable, so Unity fills this field on the component. Start then attaches
    /// the instantiated piece to obj.
    /// </summary>
    public Chess m_chess;
    /// <summary>
    /// Indexed [i, j] with the same i and j stored in each TBCell's m_x and m_y. The cell's m_pos
    /// is i * 5 + j + 1, which runs from 1 to 25.
    /// </summary>
    public GameObject[,] m_cellArray = new GameObject[MaxCellNumX, MaxCellNumY];
    public GameObject m_CellArrayPos = null;

    /// <summary>
    /// Local position of cell [0,0]. Each step in i adds m_WidthX to z, and each step in j
    /// subtracts m_WidthY from x. Cell [4,4] ends up at about (-2.39, 0, 2.39), so the board is
    /// centred near the origin.
    /// </summary>
    public Vector3   m_InitPos = new Vector3(2.37f, 0.00f, -2.37f);
    public float     m_WidthX = 1.19f;
    public float     m_WidthY = 1.19f;

    /// <summary>
    /// Server-side state of the current zone: cell list, box list and the chess position m_surPos.
    /// Replaced by InitDiscovery and ChooseDiscovery.
    /// </summary>
    public ClientDefine.S_Discovery m_discoveryData = null;

    /// <summary>
    /// Up to four orthogonal neighbours of the chess piece. Off-board coordinates are kept in the
    /// list, and only FlashCanMovePos_Begin filters them out.
    /// </summary>
    public List<ArrayPos> m_aroundCellPos = new List<ArrayPos>();

    /// <summary>
    /// One timer shared by the Born, Fresh and OpenBoxBegin states. Each of those resets it on
    /// entry.
    /// </summary>
    public float m_timer = 0.0f;
    /// <summary>
    /// Hops still to start. MoveChessUp decrements it, and the up/down tween chain stops when it
    /// reaches zero.
    /// </summary>
    public int   m_stepNumOneMove = 0;
    protected GameObject m_goldBoxPrefab;
    protected GameObject m_silverBoxPrefab;
    protected GameObject m_copperBoxPrefab;
    public GameObject m_boxObj = null;
    /// <summary>
    /// Last cell the player clicked in MoveEnd. The move, box and reward steps all read it, and
    /// MoveChessToPos_Begin only acts when the pos it receives equals this cell's m_pos.
    /// </summary>
    public TBCell m_targetCell = null;
    /// <summary>
    /// Set once the fight packet is sent, so OpenBoxEnd sends only one request per box. Entering
    /// OpenBoxEnd clears it again.
    /// </summary>
    private bool m_fightRequested = false;

    //state
    public State m_currState = State.Born;
    public UILabel m_RefreshCost;
    /// <summary>
    /// Usual flow: Born or Fresh leads to Normal and then MoveEnd, the idle state that waits for
    /// clicks. A move goes MoveEnd, Move, MoveEnd. A box goes OpenBoxBegin, OpenBoxEnd and then
    /// GetBoxReward. GetBoxRewardMove reuses the move code to step onto the box cell.
    /// </summary>
    public enum State
    {
        Born,
        Fresh,
        Normal,
        Move,
        MoveEnd,
        OpenBoxBegin,
        OpenBoxEnd,
        GetBoxReward,
        GetBoxRewardMove,
        GetBoxRewardMoveEnd,
    }

    /// <summary>
    /// Set only by the first instance to wake. A later instance leaves it pointing at the earlier
    /// one.
    /// </summary>
    public static UIDiscovery Active=null;

    /// <summary>
    /// Waits delay seconds before switching state. With a delay of 0, WaitForSeconds still yields,
    /// so the switch happens on a later frame and not within the calling EnterState.
    /// </summary>
    IEnumerator delayedEnterState(float delay, State state)
    {
        yield return new WaitForSeconds(delay);
        EnterState(state);
    }
    /// <summary>
    /// Does the entry work for a state. The zone buttons are updated first, using the state being
    /// left, and only then is m_currState replaced. Several branches call back into EnterState or
    /// start tweens whose callbacks do so.
    /// </summary>
    public void EnterState(State state)
    {        
        // Leaving MoveEnd for any other state, or leaving GetBoxRewardMove for anything other than
        // GetBoxRewardMoveEnd, hides both zone buttons so the zone cannot be switched mid-action.
        // Any other transition shows each button only if the zone with id one below or one above
        // is open.
        if( (m_currState == State.MoveEnd && state != State.MoveEnd ) ||
            ( m_currState == State.GetBoxRewardMove  && state != State.GetBoxRewardMoveEnd ) )
        {
            NGUITools.SetActive(m_PreZoneBtn, false);
            NGUITools.SetActive(m_NextZoneBtn, false);
        }
        else
        {
            if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(m_discoveryData.m_ID - 1) == true)
            {
                NGUITools.SetActive(m_PreZoneBtn, true);
            }
            else
            {
                NGUITools.SetActive(m_PreZoneBtn, false);
            }

            if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(m_discoveryData.m_ID + 1) == true)
            {
                NGUITools.SetActive(m_NextZoneBtn, true);
            }
            else
            {
                NGUITools.SetActive(m_NextZoneBtn, false);
            }
        }

        // Assigned here, after the button check, because that check needs the previous state.
        // Nested EnterState calls below may overwrite it again.
        m_currState = state;
        if (state == State.Born)
        {
            m_timer = 0.0f;

            // Cell data is flattened row by row: cell [2,3] reads m_cellList[2 * 5 + 3] = 13,
            // which is its m_pos of 14 minus one. Born sets each tile at once (delay 0), without
            // the refresh wave.
            int index = 0;
            for (int i = 0 ; i < MaxCellNumX; ++i )
            {
                for (int j = 0 ; j < MaxCellNumY ; ++j )
                {
                    index = i * MaxCellNumX + j;
                    DiscoveryCellData cellData = m_discoveryData.m_cellList[index];
                    TBCell tbCell = m_cellArray[i, j].GetComponent<TBCell>();
                    tbCell.InitCell(0.0f, cellData.m_TextureID, cellData.m_CellItemID);
                }
            }

            // The piece stays hidden until UpdateState in Born reactivates it and enters Normal.
            m_chess.obj.SetActive(false);
        }
        else if (state == State.Fresh)
        {
            // Removes any spawned box model and plays the piece's close animation before the board
            // is refreshed.
            DestroyBox();
            CloseChess();
            m_timer = 0.0f;

            int index = 0;
            for (int i = 0; i < MaxCellNumX; ++i)
            {
                for (int j = 0; j < MaxCellNumY; ++j)
                {
                    index = i * MaxCellNumX + j;
                    DiscoveryCellData cellData = m_discoveryData.m_cellList[index];
                    // Wave delay grows with i + j, so tiles flip diagonal by diagonal: [0,0] at 0
                    // s, [1,2] at 0.6 s and [4,4] at 1.6 s.
                    float delayTime = (i + j) * m_delayTime;
                    TBCell tbCell = m_cellArray[i, j].GetComponent<TBCell>();
                    tbCell.FreshNewCell(delayTime, cellData.m_TextureID, cellData.m_CellItemID);
                }
            }
        }
        else if (state == State.Normal)
        {
            // Puts the piece on m_surPos and starts pulsing the neighbours it can step to.
            OpenChess();

            FlashCanMovePos_Begin();
        }
        else if (state == State.Move)
        {
            // Stops the pulse for the duration of the move. MoveChessToPos_End restarts it from
            // the new cell.
            FlashCanMovePos_End();
        }
        else if (state == State.MoveEnd)
        {
            // Each arrival in MoveEnd gets a chance to show rewards that are still queued.
            ShowItem_Begin();
        }
        else if (state == State.OpenBoxBegin)
        {
            // Restarts the timer that UpdateState uses to delay spawning the box for
            // m_delayTimeBoxBirth.
            m_timer = 0.0f;

            FlashCanMovePos_End();

            m_targetCell.RotateCell();
        }
        else if (state == State.OpenBoxEnd)
        {
            // Allows exactly one fight request for the box about to be shown.
            m_fightRequested = false;
        }
        else if (state == State.GetBoxReward)
        {
            // Leaves GetBoxReward on a later frame, giving UpdateState's GetBoxReward branch time
            // to see the fight result.
            StartCoroutine(delayedEnterState(0.0f, State.GetBoxRewardMove));
        }
        else if (state == State.GetBoxRewardMove)
        {
            // Repeats MoveChessToPos_Begin's turn-then-move logic without its pos check, moving
            // the piece onto the box cell after the reward.
            FlashCanMovePos_End();

            int index = 0;
            //转身，只能到移动范围内的格子
            Vector3 vDirection = m_targetCell.m_ItemPos.transform.position - m_chess.obj.transform.position;
            float fAngle = Vector3.Angle(m_chess.obj.transform.forward, vDirection);
            // The move only happens when the target is an orthogonal neighbour and TBCell reports
            // it walkable. Otherwise the state simply stays GetBoxRewardMove.
            if (IsAroundCell(m_targetCell) && m_targetCell.IsCanMove() )
            {
                m_Stamina.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina.ToString();
                //先进入Move状态，提前播放大地图的动画
                EnterState(State.Move);

                // Turns smaller than 5 degrees skip the LookTo tween and move at once. Larger
                // turns run a 0.5 s turn whose oncomplete callback starts the slide.
                if (fAngle > 5.0f)
                {
                    Hashtable hashTable = new Hashtable();
                    hashTable["looktarget"] = m_targetCell.m_ItemPos.transform.position;
                    hashTable["time"] = 0.5f;
                    hashTable["easetype"] = iTween.EaseType.easeInCubic;
                    hashTable["oncompletetarget"] = this.gameObject;
                    hashTable["oncomplete"] = "MoveChessToPos_Deal";
                    iTween.LookTo(m_chess.obj, hashTable);
                }
                else
                {
                    MoveChessToPos_Deal();
                }
            }
        }
    }

    /// <summary>
    /// Called once per frame from Update, after UpdateUI and UpdateRecoverTime. Each branch polls
    /// timers, input or server flags for the current state.
    /// </summary>
    private void UpdateState()
    {
        if (m_currState == State.Born)
        {
            // With m_delayTimeBornToNormal at 0, the first frame passes this test.
            m_timer += Time.deltaTime;
            if (m_timer >= m_delayTimeBornToNormal )
            {
                m_chess.obj.SetActive(true);

                EnterState(State.Normal);
            }
        }
        else if (m_currState == State.Fresh)
        {
            m_timer += Time.deltaTime;
            if (m_timer >= m_delayTimeToNormal )
            {
                EnterState(State.Normal);
            }
        }
        else if (m_currState == State.Normal)
        {
            // Normal lasts one frame. Its entry work has already run in EnterState, and here it
            // hands off to MoveEnd.
            EnterState(State.MoveEnd);
        }
        else if (m_currState == State.MoveEnd)
        {
            // A press on the UI is ignored, so panel clicks do not also hit board cells behind
            // them.
            if (GameInput.OnPressed(0))
            {
                if (GlobalFunction.IsMouseOverUI)
                {
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] raycastHit = Physics.RaycastAll(ray);
                GameObject tmpGo = null;
                foreach (RaycastHit r in raycastHit)
                {
                    // Any multi-touch cancels the whole click, before a target is chosen.
                    if( Input.touchCount > 1 )
                    {
                        return;
                    }
                    tmpGo = r.collider.gameObject;

                    // Only the first raycast hit is used: the loop always breaks after one
                    // iteration, so m_targetCell comes from whatever collider RaycastAll lists
                    // first.
                    m_targetCell = tmpGo.GetComponent<TBCell>();

                    //特效信息
                    Vector3 vEffectPos = new Vector3(m_targetCell.m_ItemPos.transform.position.x, m_targetCell.m_ItemPos.transform.position.y + 0.02f, m_targetCell.m_ItemPos.transform.position.z);
                    // A ground-hit effect is spawned 0.02 above the cell's item anchor for every
                    // click, even when the move is refused below.
                    GlobalFunction.CreateEffectObjFromResource("Skill/HitGroundDiscovery", vEffectPos, Quaternion.Euler(0.0f, 0.0f, 0.0f), false);

                    // Only sends the move request. The piece does not move until
                    // MoveChessToPos_Begin is called with this cell's pos.
                    if (IsAroundCell(m_targetCell) && m_targetCell.IsCanMove() )
                    {
                        CXDiscoveryMove msg = new CXDiscoveryMove();
                        msg.m_ID = m_discoveryData.m_ID;
                        msg.m_Pos = m_targetCell.m_pos;
                        msg.SetHeaderData();
                        ClientDataManager.SendGamePacket(msg);
                    }
                    // Ends after the first hit whether or not a move was sent.
                    break;
                }
            }
        }
        else if (m_currState == State.OpenBoxBegin)
        {
            // Waits out m_delayTimeBoxBirth (0.5 s) after the cell starts rotating.
            m_timer += Time.deltaTime;
            if (m_timer >= m_delayTimeBoxBirth )
            {
                // The box model is parented to the target cell's item anchor and kept in m_boxObj
                // so DestroyBox or the reward branch can remove it.
                m_boxObj = NGUITools.AddChild(m_targetCell.m_ItemPos, GetBoxPrefab());
                m_boxObj.GetComponent<Animation>().Play("Birth");

                EnterState(State.OpenBoxEnd);
            }
        }
        else if (m_currState == State.OpenBoxEnd)
        {
            //播放动画时点击，不做处理
            if (m_boxObj.GetComponent<Animation>().IsPlaying("Birth") == false && m_fightRequested == false)
            {
                // Polled each frame: once the Birth animation has finished, the box position and
                // type are stored in player data and the fight request is sent. m_fightRequested
                // then blocks repeats.
                ClientDataManager.CurrNewPlayerData.m_currFightPos = m_targetCell.m_pos;
                ClientDataManager.CurrNewPlayerData.m_boxType = GetBoxType();

                CXDiscoveryFight msg = new CXDiscoveryFight();
                msg.m_Win = 0;
                msg.m_ID = ClientDataManager.CurrNewPlayerData.m_currDiscoveryID;
                msg.m_Pos = ClientDataManager.CurrNewPlayerData.m_currFightPos;
                msg.SetHeaderData();
                ClientDataManager.SendGamePacket(msg);
                // From here the state stays OpenBoxEnd. This class does not advance it, so it
                // waits for an EnterState call from outside.
                m_fightRequested = true;
            }
        }
        else if (m_currState == State.GetBoxReward)
        {
            // Polls the fight-result flag in player data. Nothing happens until it is true.
            if( ClientDataManager.CurrNewPlayerData.m_haveFightRes == true)
            {
                //销毁箱子
                GameObject.Destroy(m_boxObj);

                // Status 2 is the state that RefreshBoxInfo and RefreshBoxStatus draw with both
                // OpenBox and Finded active.
                short boxStatus = 0;

                boxStatus = 2;

                // The three reward lists are parallel: entry i of each describes the same item.
                AcquireItem(ClientDataManager.CurrNewPlayerData.m_itemGuidList, ClientDataManager.CurrNewPlayerData.m_tableIDList, ClientDataManager.CurrNewPlayerData.m_itemNumList);

                foreach (ClientDefine.S_Box box in m_discoveryData.m_boxList)
                {
                    if (box.m_pos == ClientDataManager.CurrNewPlayerData.m_currFightPos)
                    {
                        box.m_status = boxStatus;
                        RefreshBoxStatus();
                        break;
                    }
                }

                // Clearing the flag and the fight position ensures this branch handles the same
                // result only once.
                ClientDataManager.CurrNewPlayerData.m_haveFightRes = false;
                ClientDataManager.CurrNewPlayerData.m_currFightPos = 0;
                // The chess position is recorded as the box cell, matching where GetBoxRewardMove
                // will carry the piece.
                ClientDataManager.CurrNewPlayerData.UpdateDiscoveryPos(ClientDataManager.CurrNewPlayerData.m_currDiscoveryID, m_targetCell.m_pos);


                // Queues the just-acquired items for display straight away.
                ShowItem_Begin();
            }
        }
    }

    ////////////////////////start/////////////////////

    private void Awake()
    {
        // Awake guarantees Active is set before Start runs on any component.
        if(Active == null)
        {
            Active = this;
        }

        // Called before Start has built anything.
        LoadScene.disableLoadingListener();
    }

    /// <summary>
    /// Builds everything in order: cells, chess, prefabs, button handlers, zone list and reward
    /// slots. Only then does it call InitDiscovery, which needs the cell array and chess to exist.
    /// </summary>
    private void Start()
    {
        // Found by absolute path, so the scene must contain a root object named TBCellArray.
        m_CellArrayPos = GameObject.Find("/TBCellArray");

        for (int i = 0; i < MaxCellNumX; ++i)
        {
            for (int j = 0; j < MaxCellNumY; ++j)
            {
                GameObject tbCell = NGUITools.AddChild(m_CellArrayPos, (GameObject)Resources.Load("ScenePrefab/Discovery/TBCell"));
                // For i = 1, j = 2: x = 2.37 - 2 * 1.19 = -0.01 and z = -2.37 + 1.19 = -1.18.
                tbCell.transform.localPosition = new Vector3(m_InitPos.x - j * m_WidthY, m_InitPos.y, m_InitPos.z + i * m_WidthX);
                tbCell.transform.localScale = new Vector3(5.0f, 5.0f, 5.0f);
                m_cellArray[i, j] = tbCell;
                tbCell.name += "_" + i.ToString() + "_" + j.ToString();

                TBCell cell = tbCell.GetComponent<TBCell>();
                cell.m_x = i;
                cell.m_y = j;
                // Positions are 1-based, so cell [0,0] is 1 and cell [4,4] is 25. This is the
                // value the server messages and S_Box.m_pos use.
                cell.m_pos = (short)(i * MaxCellNumX + j + 1);
            }
        }

        // The piece is instantiated with no parent. Its localPosition therefore equals its world
        // position, which lets the world-space MoveTo and the local hop tweens share one
        // coordinate space.
        GameObject chessPrefab = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_chess");
        m_chess.obj = (GameObject)GameObject.Instantiate(chessPrefab);
        m_chess.obj.transform.localPosition = new Vector3(m_InitPos.x, m_InitPos.y, m_InitPos.z);

        m_goldBoxPrefab = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxGold");
        m_silverBoxPrefab = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxSilver");
        m_copperBoxPrefab = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxCopper");

        m_uiGoldBoxPrefab = (GameObject)Resources.Load("UI/Discovery/GoldBox");
        m_uiSilverBoxPrefab = (GameObject)Resources.Load("UI/Discovery/SilverBox");
        m_uiCopperBoxPrefab = (GameObject)Resources.Load("UI/Discovery/CopperBox");

        m_itemPrefab = (GameObject)Resources.Load("UI/Discovery/Item");

        // NGUI onClick is assigned, not added, so each button has exactly one handler from this
        // class.
        UIEventListener.Get(m_FreshButton).onClick = FreshCell;
        UIEventListener.Get(m_BackButton).onClick = BackMainCity;
        UIEventListener.Get(m_AddStamina).onClick = AddStamina;
        UIEventListener.Get(m_OpenSelectPanel).onClick = OpenSelectPanel;
        UIEventListener.Get(m_CloseSelectPanel).onClick = CloseSelectPanel;

        UIEventListener.Get(m_PreZoneBtn).onClick = EnterPreDiscovery;
        UIEventListener.Get(m_NextZoneBtn).onClick = EnterNextDiscovery;

        // One DiscoveryZone per table row, in the table's enumeration order. That order later
        // decides which closed zone becomes m_nextZone.
        foreach(DiscoveryData data in DataTables.GetDiscoveryTable().Values )
        {
            DiscoveryZone discoveryZone = new DiscoveryZone();
            discoveryZone.id = data.m_ID;

            GameObject discovery = (GameObject)Resources.Load("UI/Discovery/Discovery");
            discoveryZone.panel = NGUITools.AddChild(m_DiscoveryGrid, discovery );
            UIEventListener.Get(discoveryZone.panel).onClick = ReviewDiscovery;
            discoveryZone.name = discoveryZone.panel.transform.FindChild("Name").GetComponent<UILabel>();
            // The label is a localized prefix, looked up by key, followed by the zone id.
            discoveryZone.name.text = Global.GetErrorString("28157") + data.m_ID.ToString();
            discoveryZone.newMark = discoveryZone.panel.transform.FindChild("New").gameObject;
            NGUITools.SetActive(discoveryZone.newMark, false);
            discoveryZone.background = discoveryZone.panel.transform.FindChild("Background").GetComponent<UISprite>();
            // Open zones use the "Discovery" sprite and the current zone uses "CurrDiscovery".
            // Closed zones use "DiscoveryDisable". OpenSelectPanel recomputes these each time the
            // panel opens.
            if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(data.m_ID) == true)
            {
                if (ClientDataManager.CurrNewPlayerData.m_currDiscoveryID == data.m_ID)
                {
                    discoveryZone.panel.GetComponent<UIButton>().normalSprite = "CurrDiscovery";
                }
                else
                {
                    discoveryZone.panel.GetComponent<UIButton>().normalSprite = "Discovery";
                }
            }
            else
            {
                discoveryZone.panel.GetComponent<UIButton>().normalSprite = "DiscoveryDisable";
            }


            m_zoneList.Add(discoveryZone);
        }

        // Fixed to eight slots. ReviewDiscovery indexes this list by drop position, so a zone with
        // more than eight drop IDs would overrun it.
        for (int i = 0 ; i < 8; ++i )
        {
            RewardItem rewardItem = new RewardItem();
            GameObject reward = (GameObject)Resources.Load("UI/Discovery/RewardItem");
            rewardItem.panel = NGUITools.AddChild(m_RewardListPos, reward);
            rewardItem.icon = rewardItem.panel.transform.FindChild("Icon").GetComponent<UITexture>();

            //点击 tips
            UIEventListener.Get(rewardItem.icon.gameObject).onClick = TipsQuYuClick;
            UIEventListener.Get(rewardItem.icon.gameObject).onPress = Hover1;

            rewardItem.frame = rewardItem.panel.transform.FindChild("Frame").GetComponent<UISprite>();
            rewardItem.bg = rewardItem.panel.transform.FindChild("IconBG").GetComponent<UISprite>();
            rewardItem.ItemNum = rewardItem.panel.transform.FindChild("ItemNum").GetComponent<UISprite>().gameObject;
            rewardItem.CurrentNum = rewardItem.panel.transform.FindChild("ItemNum/CurrentNum").GetComponent<UILabel>();
            rewardItem.Need = rewardItem.panel.transform.FindChild("ItemNum/Need").GetComponent<UILabel>();

            // Two columns of four. Even i gets x = -100 and odd i keeps x = 0, and y drops 85 per
            // pair. For example, i = 3 lands at (0, 270) and i = 4 at (-100, 185).
            Vector3 position = new Vector3(0.0f, 355.0f + -85 * (i / 2));

            int flag = i % 2;
            if (flag == 0)
            {
                position.x = -100.0f;
            }

            rewardItem.panel.transform.localPosition = position;

            m_rewardList.Add(rewardItem);
        }

        UIEventListener.Get(m_EnterButton).onClick = EnterDiscovery;

        // Loads the current zone and enters Born. This must come after the cells and the chess
        // object exist.
        InitDiscovery(ClientDataManager.CurrNewPlayerData.m_currDiscoveryID);

        // Step 1105 is the one finished in MoveChessToPos_Begin on the first move.
        TutorialManager.showStep(1105);

        // The cost index is the refresh count clamped to the last table entry. With 10 costs and
        // 12 refreshes it reads cost[9].
        int n = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryRefreshNum;
        if (n >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost.Count)
        {
            n = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost.Count - 1;
        }
        m_RefreshCost.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost[n].ToString();

        // Hidden only after setup, so the board is not visible half-built.
        LoadScene.hideLoadingMask();

        // All static labels are localized lookups keyed by these string ids.
        m_StaminaLabel.text = Global.GetErrorString("28151");
        m_TimeLabel.text = Global.GetErrorString("28152");
        m_BackLabel.text = Global.GetErrorString("28153");
        m_SelectDiscoveryLabel.text = Global.GetErrorString("28154");
        m_SelectTitle.text = Global.GetErrorString("28154");
        m_RewardTitle.text = Global.GetErrorString("28155");
        m_SelectRightTitle.text = Global.GetErrorString("28154");
        m_EnterName.text =  Global.GetErrorString("28156");
    }

    /// <summary>
    /// Expired items are removed and the timer text updated before the state machine runs for this
    /// frame.
    /// </summary>
    private void Update()
    {
        UpdateUI();
        UpdateRecoverTime();
        UpdateState();

    }

    /// <summary>
    /// Shows the stamina recovery countdown as mm:ss from the value kept in player data. This
    /// method does not count down itself.
    /// </summary>
    private void UpdateRecoverTime()
    {
        m_recoverSecond = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStaminaSecond;

        // Exactly zero triggers a new time request to the server. That happens on every frame the
        // stored value stays at zero.
        if (m_recoverSecond == 0.0f )
        {
            DynamicTimeRequest();
        }

        // The float is truncated before dividing: 125.7 gives 2 minutes and 5 seconds, shown as
        // "02:05". Values of 100 minutes or more show three minute digits.
        int minute = (int)m_recoverSecond / 60;
        int second = (int)m_recoverSecond % 60;

        string strMin = minute.ToString();
        string strSecond = second.ToString();

        if (minute < 10)
        {
            strMin = "0" + strMin;
        }

        if (second < 10)
        {
            strSecond = "0" + strSecond;
        }

        m_RecoverTime.text = strMin + ":" + strSecond;
    }

    /// <summary>
    /// Ages every visible item, marks the ones past ShowItemLifeTime, then starts their fades in a
    /// separate pass.
    /// </summary>
    private void UpdateUI()
    {
        foreach (ShowItem showItem in m_showItemList)
        {
            showItem.lifeTime += Time.deltaTime;
            // isDead keeps an item from being queued again on later frames, because it stays in
            // m_showItemList, still ageing, until its fade finishes.
            if (showItem.lifeTime >= ShowItemLifeTime && showItem.isDead == false)
            {
                //先标记
                m_delItemList.Add(showItem);
                //防止生命结束后多次添加
                showItem.isDead = true;
            }
        }

        //真正delete，不能在遍历时直接调用delete，否则下一次遍历会报错 index out of range
        foreach(ShowItem showItem in m_delItemList)
        {
            //延迟执行，确保被销毁的对象存在。
            if (showItem != null )
            {
                DeleteOneShowItem(showItem);
            }
        }

        // Cleared every frame, so each item is passed to DeleteOneShowItem once.
        m_delItemList.Clear();

    }

    /// <summary>
    /// Shows the zone picker and refreshes every zone's open flag and sprite from player data, then
    /// previews the current zone.
    /// </summary>
    private void OpenSelectPanel(GameObject clickObj)
    {
        NGUITools.SetActive(m_SelectPanel, true);
        NGUITools.SetActive(m_DarkBG, true);

        bool isFirst = false;
        DiscoveryZone openZone = null;

        foreach(DiscoveryZone zone in m_zoneList )
        {
            bool isOpen = ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(zone.id);
            zone.isOpen = isOpen;
            if (isOpen == true )
            {
                if(zone.id == ClientDataManager.CurrNewPlayerData.m_currDiscoveryID )
                {
                    zone.panel.GetComponent<UIToggle>().value = true;
                    zone.panel.GetComponent<UIButton>().normalSprite = "CurrDiscovery";
                    openZone = zone;
                }
                else
                {
                    zone.panel.GetComponent<UIButton>().normalSprite = "Discovery";
                }
            }
            else
            {
                // Only the first closed zone in list order is recorded, giving the boundary used
                // by the reward tooltips.
                if (isFirst == false )
                {
                    isFirst = true;
                    m_nextZone = zone;
                }
                zone.panel.GetComponent<UIButton>().normalSprite = "DiscoveryDisable";
            }
        }

        // When no open zone matches the current id, no preview is drawn and the reward slots keep
        // their previous content.
        if (openZone != null)
        {
            ReviewDiscovery(openZone);

        }

    }

    /// <summary>
    /// Also called with null from the public EnterDiscovery, so it must not use clickObj.
    /// </summary>
    private void CloseSelectPanel(GameObject clickObj)
    {
        NGUITools.SetActive(m_SelectPanel, false);
        NGUITools.SetActive(m_DarkBG, false);

    }


    private void AddStamina(GameObject clickObj)
    {
        AddStaminaMsgBox();
    }


	/// <summary>
	/// The price index is the purchase count clamped to the last entry of m_BuyTanSuoCost. The
	/// dialog text gets price, amount, purchases so far and the VIP limit, in that order.
	/// </summary>
	public void AddStaminaMsgBox()
    {
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.m_sPlayer;
        VipInfo.VIPLevel curVipInfo = VipInfo.VipLevels[(int)player.m_vip];
        int i = 0;
        // With three prices and five purchases this picks i = 2, the last price.
        if (player.m_DiscoveryTiliBuyNum < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost.Count)
        {
            i = player.m_DiscoveryTiliBuyNum;
        }
        else
        {
            i = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost.Count - 1;
        }

        string resultString = Global.GetErrorString("1000004");

        // The cost and amount are passed a second time as strings for the dialog's confirm logic,
        // with MsgBoxType.TanSuoXingDongLi selecting the purchase.
        MsgBox.Active.SetMsgBoxNew(string.Format(resultString, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost[i].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoXingDongLiNum, player.m_DiscoveryTiliBuyNum.ToString(), curVipInfo.buyDiscoveryStaminaLimit.ToString()), MsgBox.MsgBoxType.TanSuoXingDongLi,MsgBox.CostType.Diamond, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoCost[i].ToString(), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_BuyTanSuoXingDongLiNum.ToString());
    }

    /// <summary>
    /// Only asks for confirmation. The refresh itself is left to the DiscoveryRefresh message box,
    /// and a click during Fresh is ignored.
    /// </summary>
    private void FreshCell(GameObject clickObj)
    {
        if (m_currState == State.Fresh )
        {
            return;
        }

        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.m_sPlayer;
        VipInfo.VIPLevel curVipInfo = VipInfo.VipLevels[(int)player.m_vip];

            // Clamped to a fixed 9 here, while Start and ChooseDiscovery clamp to the cost list's
            // length. The two agree only when the list has ten entries.
            int n = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryRefreshNum;
            if (n >= 10)
            {
                n = 9;
            }

        // Not enough diamonds: the recharge panel is refreshed if it exists and no dialog is
        // shown.
        if (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond < ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost[n])
        {
            if (GoRecharge.Active)
            {
                GoRecharge.Active.RefreshUI();
            }
            return;
        }

        // The dialog gets cost, refresh count and VIP refresh limit as format arguments.
        if (MsgBox.Active)
        {
            string resultString = string.Format(Global.GetErrorString("RefreshWarning"), ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost[n], ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryRefreshNum, curVipInfo.discoveryRefreshLimit);

            MsgBox.Active.SetMsgBox(resultString, MsgBox.MsgBoxType.DiscoveryRefresh);
        }
    }

    //暂定有多个副本，先放到list中
    //有特定输入
    //进入游戏时
    //更改副本
    private void InitDiscovery(int discoveryID)
    {
        // Finds the zone with the given id in player data. When none matches, nothing changes and
        // m_discoveryData stays as it was, null at startup.
        foreach (ClientDefine.S_Discovery discovery in ClientDataManager.CurrNewPlayerData.m_sDiscoveryList)
        {
            if (discovery.m_ID == discoveryID)
            {
                m_discoveryData = discovery;
                
                m_Stamina.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina.ToString();
                m_recoverSecond = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStaminaSecond;

                if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(discovery.m_ID - 1) == true)
                {
                    NGUITools.SetActive(m_PreZoneBtn, true);
                }
                else
                {
                    NGUITools.SetActive(m_PreZoneBtn, false);
                }

                if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(discovery.m_ID + 1) == true)
                {
                    NGUITools.SetActive(m_NextZoneBtn, true);
                }
                else
                {
                    NGUITools.SetActive(m_NextZoneBtn, false);
                }

                // Born first, so the cells are set up. RefreshBoxInfo then rebuilds the box strip
                // from the same m_discoveryData.
                EnterState(State.Born);
                RefreshBoxInfo();
                break;
            }
        }
    }

    /// <summary>
    /// Previews the first zone whose toggle is on. The clicked object is not used, since the toggle
    /// group decides the selection.
    /// </summary>
    private void ReviewDiscovery(GameObject clickObj)
    {
        foreach (DiscoveryZone zone in m_zoneList )
        {
            if (zone.panel.GetComponent<UIToggle>().value == true )
            {
                ReviewDiscovery(zone);
                break;
            }
        }
    }

    /// <summary>
    /// Fills the reward slots for a zone: real icons and counts when it is open, an "Item_unknown"
    /// icon with counts hidden when closed, and a locked-zone description.
    /// </summary>
    private void ReviewDiscovery(DiscoveryZone zone)
    {
        m_reviewDiscoveryData = DataTables.GetDiscoveryData(zone.id);
        if (m_reviewDiscoveryData == null)
        {
            return;
        }

        // Every slot is hidden first, so slots past this zone's drop count stay hidden.
        foreach (RewardItem rewardItem in m_rewardList)
        {
            NGUITools.SetActive(rewardItem.panel, false);
        }

        if (zone.isOpen)
        {
           // Slot i shows drop i. A drop id missing from the item table leaves its slot hidden
           // without shifting later drops.
           for (int i = 0; i < m_reviewDiscoveryData.m_DropItemIDList.Count; ++i)
            {
                int dropItemID = m_reviewDiscoveryData.m_DropItemIDList[i];
                ItemData data = DataTables.GetItemData(dropItemID);

                if (data == null)
                {
                    NGUITools.SetActive(m_rewardList[i].panel, false);
                }
                else
                {
                    NGUITools.SetActive(m_rewardList[i].panel, true);

                    ABLoader.setItemIcon(m_rewardList[i].icon, data.m_Icon);

                    //图标底板
                    m_rewardList[i].frame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);

                    //图标框
                    m_rewardList[i].bg.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);

                    //数量转为对齐方式
                    UIGlobal.DropItemNum(data, m_rewardList[i].ItemNum, m_rewardList[i].CurrentNum, m_rewardList[i].Need);
                }
            }
                
        }
        else
        {
        // Frames and backgrounds still reveal each drop's quality, but the icon is a placeholder.
        for (int i = 0; i < m_reviewDiscoveryData.m_DropItemIDList.Count; ++i)
            {
            int dropItemID = m_reviewDiscoveryData.m_DropItemIDList[i];
            ItemData data = DataTables.GetItemData(dropItemID);

            if (data == null)
            {
                NGUITools.SetActive(m_rewardList[i].panel, false);
            }
            else
            {
                NGUITools.SetActive(m_rewardList[i].panel, true);

                ABLoader.setItemIcon(m_rewardList[i].icon, "Item_unknown");
                
                //图标底板
                m_rewardList[i].frame.spriteName = UIGlobal.FrameNameFromQuality(data.m_Quality, data.m_ClassValue1, data.m_Type);

                //图标框
                m_rewardList[i].bg.spriteName = UIGlobal.BGNameFromQuality(data.m_Quality);

                //数量转为对齐方式
                UIGlobal.DropItemNum(data, m_rewardList[i].ItemNum, m_rewardList[i].CurrentNum, m_rewardList[i].Need);

                // DropItemNum may turn the count widget on, so for closed zones it is forced off
                // afterwards.
                if (m_rewardList[i].ItemNum.activeSelf == true)
                {
                    m_rewardList[i].ItemNum.SetActive(false);
                }
            }
            }
        }

        // isOpen comes from the last OpenSelectPanel pass. Zones start with isOpen false.
        if (zone.isOpen == false)
        {
            NGUITools.SetActive(m_ZoneDesc.gameObject, true);

            // The zone's required chapter is looked up and its name wrapped in NGUI colour markup
            // before being inserted into the localized description.
            MainPlotData ValueData = DataTables.GetFirstMainPlotData(m_reviewDiscoveryData.m_ChapterIDLimited);

            string ChapterName = Global.GetString((int)ValueData.m_ChapterName);
            ChapterName = "[fff09a][" + ChapterName + "][-]";
            m_ZoneDesc.text = string.Format(Global.GetErrorString("3000095"), ChapterName);
        }
        else
        {
            NGUITools.SetActive(m_ZoneDesc.gameObject, false);
        }
    }

    /// <summary>
    /// Sends the set-current request only for an open zone different from the current one. The
    /// switch itself happens when EnterDiscovery(int) is later called.
    /// </summary>
    private void EnterDiscovery(GameObject clickObj)
    {
        if (m_reviewDiscoveryData.m_ID != ClientDataManager.CurrNewPlayerData.m_currDiscoveryID && ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(m_reviewDiscoveryData.m_ID) == true)
        {
            CXDiscoverySetCur msg = new CXDiscoverySetCur();
            msg.m_ID = m_reviewDiscoveryData.m_ID;
            msg.SetHeaderData();
            ClientDataManager.SendGamePacket(msg);

        }
    }

    /// <summary>
    /// Requests the zone with the next id, which must itself be open. It does not look at the
    /// m_zoneList order.
    /// </summary>
    private void EnterNextDiscovery(GameObject clickObj)
    {
        int zoneID = ClientDataManager.CurrNewPlayerData.m_currDiscoveryID + 1;
        if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(zoneID) == true)
        {
            CXDiscoverySetCur msg = new CXDiscoverySetCur();
            msg.m_ID = zoneID;
            msg.SetHeaderData();
            ClientDataManager.SendGamePacket(msg);

        }
    }

    /// <summary>
    /// Same as EnterNextDiscovery, one id down.
    /// </summary>
    private void EnterPreDiscovery(GameObject clickObj)
    {
        int zoneID = ClientDataManager.CurrNewPlayerData.m_currDiscoveryID - 1;
        if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(zoneID) == true)
        {
            CXDiscoverySetCur msg = new CXDiscoverySetCur();
            msg.m_ID = zoneID;
            msg.SetHeaderData();
            ClientDataManager.SendGamePacket(msg);

        }
    }

    /// <summary>
    /// Public entry point for switching zones: closes the picker, then loads the zone.
    /// </summary>
    public void EnterDiscovery(int discoveryID)
    {
        CloseSelectPanel(null);
        ChooseDiscovery(discoveryID);
    }
    /// <summary>
    /// Ignored during Fresh. Otherwise the current id in player data is updated, even when no
    /// matching zone exists in the list.
    /// </summary>
    private void ChooseDiscovery(int discoveryID)
    {
        if (m_currState == State.Fresh)
        {
            return;
        }

        ClientDataManager.CurrNewPlayerData.m_currDiscoveryID = discoveryID;

        foreach (ClientDefine.S_Discovery discovery in ClientDataManager.CurrNewPlayerData.m_sDiscoveryList)
        {
            if (discovery.m_ID == discoveryID)
            {
                ChooseDiscovery(discovery);
                break;
            }
        }
    }

    /// <summary>
    /// Reloads a zone into the board with the refresh animation (Fresh), not the instant Born setup
    /// that InitDiscovery uses.
    /// </summary>
    public void ChooseDiscovery(ClientDefine.S_Discovery discovery)
    {
        if (m_currState == State.Fresh)
        {
            return;
        }

        m_discoveryData = discovery;

        m_Stamina.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina.ToString();
        m_recoverSecond = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStaminaSecond;

        // Same clamp as in Start: an index past the end reads the last cost.
        int n = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryRefreshNum;
        if (n >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost.Count)
        {
            n = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost.Count - 1;
        }
        m_RefreshCost.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshDiscoveryCost[n].ToString();

        if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(discovery.m_ID - 1) == true)
        {
            NGUITools.SetActive(m_PreZoneBtn, true);
        }
        else
        {
            NGUITools.SetActive(m_PreZoneBtn, false);
        }

        if (ClientDataManager.CurrNewPlayerData.IsDiscoveryOpen(discovery.m_ID + 1) == true)
        {
            NGUITools.SetActive(m_NextZoneBtn, true);
        }
        else
        {
            NGUITools.SetActive(m_NextZoneBtn, false);
        }

        // Fresh destroys any box and closes the chess before starting the tile wave.
        EnterState(State.Fresh);
        Debug.Log("discoveryID: " + discovery.m_ID.ToString());

        RefreshBoxInfo();
    }
    
	/// <summary>
	/// Marks the return as coming from exploration and asks the book menu to open the explore page
	/// after the scene change.
	/// </summary>
	private void BackMainCity(GameObject clickObj)
    {
        ClientDataManager.CurrNewPlayerData.m_fromToMainCity = ClientDefine.FromToMainCity.Explore;
        LoadScene.GotoScene("MainCity", false);
        BookMenu.Active.SetNextState(BookMenu.BookMenuState.ExplorePage);
    }

    /// <summary>
    /// Converts the 1-based m_surPos into grid coordinates and snaps the piece onto that cell.
    /// </summary>
    private void OpenChess()
    {
        m_chess.pos = m_discoveryData.m_surPos;
        // For pos 14: x = 13 / 5 = 2 and y = 13 % 5 = 3, which is cell [2,3].
        m_chess.x = (m_chess.pos - 1) / MaxCellNumX;
        m_chess.y = (m_chess.pos - 1) % MaxCellNumY;

        m_chess.obj.transform.localPosition = m_cellArray[m_chess.x, m_chess.y].transform.localPosition;
        // Plays "Open" on every entry to Normal, including right after Born.
        m_chess.obj.GetComponent<Animation>().Play("Open");
    }

    /// <summary>
    /// Stops the neighbour pulse before playing "Close", so the old board's cells do not keep
    /// flashing.
    /// </summary>
    private void CloseChess()
    {
        FlashCanMovePos_End();
        m_chess.obj.GetComponent<Animation>().Play("Close");
    }

    /// <summary>
    /// Clears the reference so later code sees that no box is present.
    /// </summary>
    private void DestroyBox()
    {
        GameObject.Destroy(m_boxObj);
        m_boxObj = null;
    }

    /// <summary>
    /// Stores all four orthogonal neighbours without bounds checks. At cell [0,0] the entries
    /// (0,-1) and (-1,0) are kept, but they never match a real cell.
    /// </summary>
    private void RefreshAroundCellPos()
    {
        m_aroundCellPos.Clear();
        ArrayPos cellPos = new ArrayPos(m_chess.x, m_chess.y + 1);
        m_aroundCellPos.Add(cellPos);

        cellPos = new ArrayPos(m_chess.x, m_chess.y - 1);
        m_aroundCellPos.Add(cellPos);

        cellPos = new ArrayPos(m_chess.x + 1, m_chess.y);
        m_aroundCellPos.Add(cellPos);

        cellPos = new ArrayPos(m_chess.x - 1, m_chess.y);
        m_aroundCellPos.Add(cellPos);
    }
    /// <summary>
    /// Linear match on grid coordinates against the last RefreshAroundCellPos result. It is only
    /// correct after that list was rebuilt for the piece's current cell.
    /// </summary>
    private bool IsAroundCell(TBCell tbCell)
    {
        foreach (ArrayPos arrayPos in m_aroundCellPos)
        {
            if (arrayPos.x == tbCell.m_x && arrayPos.y == tbCell.m_y)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Collects the materials of the neighbours the piece can step onto and starts the brightness
    /// pulse that animates them.
    /// </summary>
    private void FlashCanMovePos_Begin()
    {
        RefreshAroundCellPos();
        m_chess.materialList.Clear();
        foreach (ArrayPos arrayPos in m_aroundCellPos)
        {
            // Off-board neighbours are skipped, which is where the unchecked list from
            // RefreshAroundCellPos gets filtered.
            if (arrayPos.x < 0 || arrayPos.x >= MaxCellNumX || arrayPos.y < 0 || arrayPos.y >= MaxCellNumY)
            {
                continue;
            }
            else
            {
                TBCell tbCell = m_cellArray[arrayPos.x, arrayPos.y].GetComponent<TBCell>();
                if (tbCell.IsCanMove() == false)
                {
                    continue;
                }

                // Renderer.material gives this renderer its own material instance, so changing
                // _AttackSet affects only this tile.
                Material material = tbCell.m_groundObj.GetComponent<Renderer>().material;
                // Each call stops the current pulse tween and starts a fresh one.
                // FlashCanMovePos_Update walks the whole list, so one running tween drives every
                // collected material.
                TurnDarkEnd();

                m_chess.materialList.Add(material);
            }
        }
    }

    /// <summary>
    /// Despite the names, this starts a 0.5 s rise from 0 to 1 named "TurnDark" and hands over to
    /// TurnDarkEnd when done. Together the pair loop with a one-second period.
    /// </summary>
    private void TurnLightEnd()
    {
        iTween.StopByName(this.gameObject, "TurnLight");

        Hashtable hashTable = new Hashtable();
        hashTable["onupdate"] = "FlashCanMovePos_Update";
        hashTable["onupdatetarget"] = this.gameObject;
        hashTable["from"] = 0.0f;
        hashTable["to"] = 1.0f;
        hashTable["time"] = 0.5f;
        hashTable["easetype"] = iTween.EaseType.easeInOutQuad;
        hashTable["oncompletetarget"] = this.gameObject;
        hashTable["oncomplete"] = "TurnDarkEnd";
        hashTable["name"] = "TurnDark";
        iTween.ValueTo(this.gameObject, hashTable);
    }

    /// <summary>
    /// Starts a 0.5 s fall from 1 to 0 named "TurnLight", then calls TurnLightEnd. Stopping the
    /// other name first keeps only one of the pair running.
    /// </summary>
    private void TurnDarkEnd()
    {
        iTween.StopByName(this.gameObject, "TurnDark");

        Hashtable hashTable = new Hashtable();
        hashTable["onupdate"] = "FlashCanMovePos_Update";
        hashTable["onupdatetarget"] = this.gameObject;
        hashTable["from"] = 1.0f;
        hashTable["to"] = 0.0f;
        hashTable["time"] = 0.5f;
        hashTable["easetype"] = iTween.EaseType.easeInOutQuad;
        hashTable["oncompletetarget"] = this.gameObject;
        hashTable["oncomplete"] = "TurnLightEnd";
        hashTable["name"] = "TurnLight";
        iTween.ValueTo(this.gameObject, hashTable);
    }

    /// <summary>
    /// iTween update callback: writes the current pulse value into every collected material.
    /// </summary>
    private void FlashCanMovePos_Update(float value)
    {
        foreach (Material material in m_chess.materialList)
        {
            material.SetFloat("_AttackSet", value);
        }
    }

    /// <summary>
    /// Stopping both names breaks the loop whichever half is running. The shader value is then
    /// reset to 0. The material list is left as it is.
    /// </summary>
    private void FlashCanMovePos_End()
    {
        iTween.StopByName(this.gameObject, "TurnLight");
        iTween.StopByName(this.gameObject, "TurnDark");

        foreach (Material material in m_chess.materialList)
        {
            material.SetFloat("_AttackSet", 0.0f);
        }
    }

    /// <summary>
    /// Public move trigger. It acts only if pos matches the last clicked cell, that cell is an
    /// adjacent walkable neighbour, and no move is in progress.
    /// </summary>
    public void MoveChessToPos_Begin(int pos)
    {
        if (m_currState == State.Move)
        {
            return;
        }
        // The first successful move completes tutorial step 1105.
        TutorialManager.finishStep(1105,false);

        int index = 0;
        Vector3 vDirection = m_targetCell.m_ItemPos.transform.position - m_chess.obj.transform.position;
        float fAngle = Vector3.Angle(m_chess.obj.transform.forward, vDirection);
        // The pos check ties this call to the cell clicked in MoveEnd, so a pos for a different
        // cell does nothing.
        if (m_targetCell.m_pos == pos && IsAroundCell(m_targetCell) && m_targetCell.IsCanMove() )
        {
            m_Stamina.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina.ToString();
            //先进入Move状态，提前播放大地图的动画
            EnterState(State.Move);

            if (fAngle > 5.0f)
            {
                Hashtable hashTable = new Hashtable();
                hashTable["looktarget"] = m_targetCell.m_ItemPos.transform.position;
                hashTable["time"] = 0.5f;
                hashTable["easetype"] = iTween.EaseType.easeInCubic;
                hashTable["oncompletetarget"] = this.gameObject;
                hashTable["oncomplete"] = "MoveChessToPos_Deal";
                iTween.LookTo(m_chess.obj, hashTable);
            }
            else
            {
                MoveChessToPos_Deal();
            }
        }
    }

    //因为需要先播放转身，然后在修改m_chess，故提取该函数
    public void MoveChessToPos_Deal()
    {
        // A closed box (status 0) on the target turns the move into a box opening, and the piece
        // stays on its current cell.
        foreach (ClientDefine.S_Box box in m_discoveryData.m_boxList)
        {
            //箱子即将开启
            if (m_targetCell.m_pos == box.m_pos && box.m_status == 0)
            {
                OpenBox();
                return;
            }
        }

        // A 0.6 s linear slide to the target's item anchor. Its oncomplete callback
        // MoveChessToPos_End commits the new position.
        Hashtable hashTable = new Hashtable();
        Vector3 vChessPosition = m_targetCell.m_ItemPos.transform.position;
        hashTable["position"] = vChessPosition;
        hashTable["time"] =0.6f;
        hashTable["easetype"] = iTween.EaseType.linear ;
        hashTable["oncompletetarget"] = this.gameObject;
        hashTable["oncomplete"] = "MoveChessToPos_End";
        iTween.MoveTo(m_chess.obj, hashTable);

        //策划要求：跳跃2次
        MoveChessUpDown(StepNumOneMove);
    }

    /// <summary>
    /// Starts a chain of up/down tweens that runs step times. It runs alongside the slide and only
    /// changes y.
    /// </summary>
    private void MoveChessUpDown(int step)
    {
        m_stepNumOneMove = step;
        //执行
        MoveChessUp();
    }
    /// <summary>
    /// Ends the chain once the counter reaches zero. Otherwise it raises the piece m_stepHigh over
    /// m_stepTime and then calls MoveChessDown.
    /// </summary>
    private void MoveChessUp()
    {
        if (m_stepNumOneMove <= 0)
        {
            return;
        }

        // Counted down before the tween starts, so with 2 the chain runs up, down, up, down and
        // then stops at the third MoveChessUp call.
        m_stepNumOneMove--;

        Hashtable hashTable = new Hashtable();
        hashTable["from"] = m_chess.obj.transform.localPosition.y;
        hashTable["to"] = m_chess.obj.transform.localPosition.y + m_stepHigh;
        hashTable["time"] = m_stepTime;
        hashTable["onupdate"] = "MoveChessUpDownUpdate";
        hashTable["onupdatetarget"] = this.gameObject;
        hashTable["easetype"] = iTween.EaseType.easeOutCubic;
        hashTable["oncompletetarget"] = this.gameObject;
        hashTable["oncomplete"] = "MoveChessDown";
        iTween.ValueTo(m_chess.obj, hashTable);
    }

    /// <summary>
    /// Lowers the piece by m_stepHigh from wherever it is now, then calls MoveChessUp for the next
    /// hop.
    /// </summary>
    private void MoveChessDown()
    {
        Hashtable hashTable = new Hashtable();
        hashTable["from"] = m_chess.obj.transform.localPosition.y;
        hashTable["to"] = m_chess.obj.transform.localPosition.y - m_stepHigh;
        hashTable["time"] = m_stepTime;
        hashTable["onupdate"] = "MoveChessUpDownUpdate";
        hashTable["onupdatetarget"] = this.gameObject;
        hashTable["easetype"] = iTween.EaseType.easeInCubic;
        hashTable["oncompletetarget"] = this.gameObject;
        hashTable["oncomplete"] = "MoveChessUp";
        iTween.ValueTo(m_chess.obj, hashTable);
    }

    /// <summary>
    /// Writes only y, reading x and z back each frame, so the concurrent MoveTo slide keeps control
    /// of the horizontal path.
    /// </summary>
    private void MoveChessUpDownUpdate(float value)
    {
        m_chess.obj.transform.localPosition = new Vector3(m_chess.obj.transform.localPosition.x, value, m_chess.obj.transform.localPosition.z);
    }

    /// <summary>
    /// Commits the move into m_chess, rebuilds the neighbour set for the new cell and restarts the
    /// pulse before changing state.
    /// </summary>
    private void MoveChessToPos_End()
    {
        m_chess.pos = m_targetCell.m_pos;
        m_chess.x = m_targetCell.m_x;
        m_chess.y = m_targetCell.m_y;

        RefreshAroundCellPos();
        FlashCanMovePos_Begin();

        // Chooses GetBoxRewardMoveEnd if the state is still GetBoxRewardMove. Otherwise it returns
        // to MoveEnd and waits for the next click.
        if (m_currState == State.GetBoxRewardMove)
        {
            EnterState(State.GetBoxRewardMoveEnd);
        }
        else
        {
            EnterState(State.MoveEnd);
        }
    }

    /// <summary>
    /// Called from MoveChessToPos_Deal when the target holds a closed box.
    /// </summary>
    private void OpenBox()
    {
        EnterState(State.OpenBoxBegin);
    }

    /// <summary>
    /// Picks the 3D model matching the type of the box on the target cell. It returns null when no
    /// box is there or the type is not 1, 2 or 3.
    /// </summary>
    private GameObject GetBoxPrefab()
    {
        foreach (ClientDefine.S_Box box in m_discoveryData.m_boxList)
        {
            if (box.m_pos == m_targetCell.m_pos)
            {
                if (box.m_type == m_goldBoxID)
                {
                    return m_goldBoxPrefab;
                }
                else if (box.m_type == m_silverBoxID)
                {
                    return m_silverBoxPrefab;
                }
                else if (box.m_type == m_copperBoxID)
                {
                    return m_copperBoxPrefab;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the type of the box on the target cell, or 0 when none is there.
    /// </summary>
    private int GetBoxType()
    {
        foreach (ClientDefine.S_Box box in m_discoveryData.m_boxList)
        {
            if (box.m_pos == m_targetCell.m_pos)
            {
                return box.m_type;
            }
        }

        return 0;
    }

    /// <summary>
    /// Maps the target box's type to the zone table's dungeon id for that box type. It returns 0
    /// for no box or an unknown type.
    /// </summary>
    private int GetDungeonID()
    {
        int dungeonID = 0;

        DiscoveryData discoveryData = DataTables.GetDiscoveryData(m_discoveryData.m_ID);

        int boxType = GetBoxType();
        if (boxType == m_goldBoxID)
        {
            dungeonID = discoveryData.m_GoldenBoxDungeonID;
        }
        else if (boxType == m_silverBoxID)
        {
            dungeonID = discoveryData.m_SilverBoxDungeonID;
        }
        else if (boxType == m_copperBoxID)
        {
            dungeonID = discoveryData.m_CopperBoxDungeonID;
        }
        return dungeonID;
    }

    private void RefreshReward()
    {
        
    }

    /// <summary>
    /// Rebuilds the box strip: old children are destroyed, then one icon is added per box, centred
    /// horizontally at 100 units apart, with its open/found overlays set from status.
    /// </summary>
    private void RefreshBoxInfo()
    {
        int count = m_discoveryData.m_boxList.Count;
        float spaceX = 100.0f;
        int singleDouble      =   count % 2;
        float pos = 0.0f;
        DiscoveryData dcData = null;
        
        dcData = DataTables.GetDiscoveryData(ClientDataManager.CurrNewPlayerData.m_currDiscoveryID);

        // Centring offset. For 4 boxes, pos = (2 - 1) * -100 - 50 = -150, giving -150, -50, 50 and
        // 150. For 3 boxes, pos = 1 * -100 = -100, giving -100, 0 and 100.
        if (singleDouble == 0)
        {
            pos = (count / 2 - 1) * -spaceX - spaceX / 2;
        }
        else if (singleDouble == 1)
        {
            pos = (count - 1) / 2 * -spaceX;
        }

        // Unity destroys objects at the end of the frame, so childCount does not shrink during
        // this loop and every old child is visited.
        for (int i = 0; i < m_BoxListPos.transform.childCount; i++)
        {
            GameObject go = m_BoxListPos.transform.GetChild(i).gameObject;
            GameObject.Destroy(go);
        }
        m_BoxList.Clear();

        for (int i = 0; i < count; ++i)
        {
            ClientDefine.S_Box box = m_discoveryData.m_boxList[i];
            GameObject boxUIObj=null ;
            ItemData itemData = null;
            // Types 1, 2 and 3 are the gold, silver and copper ids declared at the top.
            if(box.m_type == 1)
            {
                boxUIObj = NGUITools.AddChild(m_BoxListPos, m_uiGoldBoxPrefab);
                // The object's name holds the drop item id. MyHover later parses it from the
                // icon's parent name to look up the tooltip.
                boxUIObj.name = dcData.m_GoldenBoxDropID.ToString();
                if (dcData != null)
                {
                    itemData = DataTables.GetItemData(dcData.m_GoldenBoxDropID);
                    if (itemData != null)
                    {
                        boxUIObj.transform.FindChild("IconBG").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                        boxUIObj.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                        ABLoader.setItemIcon(boxUIObj.transform.FindChild("Icon").GetComponent<UITexture>(), itemData.m_Icon);
                        UIEventListener.Get(boxUIObj.transform.FindChild("Icon").GetComponent<UITexture>().gameObject).onPress += MyHover;
                    }
                }
            }
            else if(box.m_type == 2)
            {
                boxUIObj = NGUITools.AddChild(m_BoxListPos, m_uiSilverBoxPrefab);
                boxUIObj.name = dcData.m_SilverBoxDropID.ToString();
                if (dcData != null)
                {
                    itemData = DataTables.GetItemData(dcData.m_SilverBoxDropID);
                    if (itemData != null)
                    {
                        boxUIObj.transform.FindChild("IconBG").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                        boxUIObj.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                        ABLoader.setItemIcon(boxUIObj.transform.FindChild("Icon").GetComponent<UITexture>(), itemData.m_Icon);
                        UIEventListener.Get(boxUIObj.transform.FindChild("Icon").GetComponent<UITexture>().gameObject).onPress += MyHover;
                    }
                }
            }
            else if(box.m_type == 3)
            {
                boxUIObj = NGUITools.AddChild(m_BoxListPos, m_uiCopperBoxPrefab);
                boxUIObj.name = dcData.m_CopperBoxDropID.ToString();
                if (dcData != null)
                {
                    itemData = DataTables.GetItemData(dcData.m_CopperBoxDropID);
                    if (itemData != null)
                    {
                        boxUIObj.transform.FindChild("IconBG").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                        boxUIObj.transform.FindChild("Frame").GetComponent<UISprite>().spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                        ABLoader.setItemIcon(boxUIObj.transform.FindChild("Icon").GetComponent<UITexture>(), itemData.m_Icon);
                        UIEventListener.Get(boxUIObj.transform.FindChild("Icon").GetComponent<UITexture>().gameObject).onPress += MyHover;
                    }
                }
            }
            // Placed at pos + i * 100 along x, using the offset computed above.
            boxUIObj.transform.localPosition = new Vector3(pos + i * spaceX, 0.0f,0.0f);
            // Status 0 shows OpenBox only, 1 shows none of the overlays and 2 shows OpenBox plus
            // Finded. CloseBox is hidden in every case.
            if (box.m_status == 0)
            {
                NGUITools.SetActive(boxUIObj.transform.FindChild("CloseBox").gameObject, false);
                NGUITools.SetActive(boxUIObj.transform.FindChild("OpenBox").gameObject, true);
                NGUITools.SetActive(boxUIObj.transform.FindChild("Finded").gameObject, false);
            }
            else if (box.m_status == 1)
            {
                NGUITools.SetActive(boxUIObj.transform.FindChild("CloseBox").gameObject, false);
                NGUITools.SetActive(boxUIObj.transform.FindChild("OpenBox").gameObject, false);
                NGUITools.SetActive(boxUIObj.transform.FindChild("Finded").gameObject, false);
            }
            else if (box.m_status == 2)
            {
                NGUITools.SetActive(boxUIObj.transform.FindChild("CloseBox").gameObject, false);
                NGUITools.SetActive(boxUIObj.transform.FindChild("OpenBox").gameObject, true);
                NGUITools.SetActive(boxUIObj.transform.FindChild("Finded").gameObject, true);
            }

            m_BoxList.Add(boxUIObj);

        }

    }

    /// <summary>
    /// Re-applies the status overlays without rebuilding. It relies on m_BoxList having been built
    /// by RefreshBoxInfo from the same box list in the same order.
    /// </summary>
    private void RefreshBoxStatus()
    {
        int count = m_discoveryData.m_boxList.Count;
        for (int i = 0; i < count; ++i)
        {
            ClientDefine.S_Box box = m_discoveryData.m_boxList[i];
            GameObject boxUIObj=null ;
            boxUIObj = m_BoxList[i];
            if (boxUIObj != null)
            {
                if (box.m_status == 0)
                {
                    NGUITools.SetActive(boxUIObj.transform.FindChild("CloseBox").gameObject, false);
                    NGUITools.SetActive(boxUIObj.transform.FindChild("OpenBox").gameObject, true);
                    NGUITools.SetActive(boxUIObj.transform.FindChild("Finded").gameObject, false);
                }
                else if (box.m_status == 1)
                {
                    NGUITools.SetActive(boxUIObj.transform.FindChild("CloseBox").gameObject, false);
                    NGUITools.SetActive(boxUIObj.transform.FindChild("OpenBox").gameObject, false);
                    NGUITools.SetActive(boxUIObj.transform.FindChild("Finded").gameObject, false);
                }
                else if (box.m_status == 2)
                {
                    NGUITools.SetActive(boxUIObj.transform.FindChild("CloseBox").gameObject, false);
                    NGUITools.SetActive(boxUIObj.transform.FindChild("OpenBox").gameObject, true);
                    NGUITools.SetActive(boxUIObj.transform.FindChild("Finded").gameObject, true);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the queue with one entry per guid. Data comes from the inventory item when the guid
    /// is found, otherwise from the item table by tableID. The three lists must have at least as
    /// many entries as itemGuidList.
    /// </summary>
    public void AcquireItem(List<UInt64> itemGuidList, List<int> tableIDList, List<int> itemNumList)
    {
        m_acquireItemList.Clear();

        for (int i = 0; i < itemGuidList.Count; ++i )
        {
            UInt64 guid = itemGuidList[i];
            int tableID = tableIDList[i];
            int itemNum = itemNumList[i];

            ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(guid);
            if (item != null)
            {
                ShowItem showItem = new ShowItem();
                showItem.itemData = item.m_data;
                showItem.itemNum = itemNum;
                m_acquireItemList.Add(showItem);
            }
            else
            {
                ShowItem showItem = new ShowItem();
                showItem.itemData = DataTables.GetItemData(tableID);
                showItem.itemNum = itemNum; 
                m_acquireItemList.Add(showItem);
            }
        }
    }

    /// <summary>
    /// Queues a single table item. itemNum keeps its default of 0.
    /// </summary>
    public void AcquireItem(int tableID)
    {
        m_acquireItemList.Clear();

        {
            ShowItem showItem = new ShowItem();
            showItem.itemData = DataTables.GetItemData(tableID);
            
            m_acquireItemList.Add(showItem);
        }
    }

    /// <summary>
    /// Queues a single inventory item by guid. Nothing is queued if the guid is not found, though
    /// the queue is still cleared.
    /// </summary>
    public void AcquireItem(UInt64 itemGuid)
    {
        m_acquireItemList.Clear();

        ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromGuid(itemGuid);
        if (item != null)
        {
            ShowItem showItem = new ShowItem();
            showItem.itemData = item.m_data;

            m_acquireItemList.Add(showItem);
        }
    }

    /// <summary>
    /// Moves queued rewards into the visible list. Each gets a panel starting at local y 375 that
    /// slides into slot Count * 75. A fourth item instead becomes m_showItem and triggers the
    /// oldest item's removal.
    /// </summary>
    private void ShowItem_Begin()
    {
        //经过移除的showItem
        List<ShowItem> removeShowItemList = new List<ShowItem>();

        foreach (ShowItem showItem in m_acquireItemList)
        {
            // Entries with no item data are skipped and left in the queue.
            if (showItem.itemData == null)
            {
                continue;
            }

            // While an overflow swap is pending, every remaining entry waits in the queue for a
            // later call.
            if (m_showItem != null)
            {
                continue;
            }

            //获得道具
            GetItem.instanceInDiscovery.@get(showItem.itemData.m_ID, showItem.itemNum);

            showItem.panel = NGUITools.AddChild(m_ItemListPos, m_itemPrefab);
            showItem.icon = showItem.panel.transform.FindChild("Icon").GetComponent<UITexture>();
            ABLoader.setItemIcon(showItem.icon, showItem.itemData.m_Icon);

            showItem.frame = showItem.panel.transform.FindChild("Frame").GetComponent<UISprite>();
            showItem.frame.spriteName = UIGlobal.FrameNameFromQuality(showItem.itemData.m_Quality, showItem.itemData.m_ClassValue1, showItem.itemData.m_Type);

            showItem.bg = showItem.panel.transform.FindChild("IconBG").GetComponent<UISprite>();
            showItem.bg.spriteName = UIGlobal.BGNameFromQuality(showItem.itemData.m_Quality);

            showItem.name = showItem.panel.transform.FindChild("Name").GetComponent<UILabel>();
            showItem.name.text = Global.GetString(showItem.itemData.m_Name);
            showItem.name.color = UIGlobal.colorOfQuality(showItem.itemData.m_Quality);

            // Start point above the list. The iTween call below slides the panel to its slot in
            // world space.
            showItem.panel.transform.localPosition = new Vector3(0.0f, 375.0f, 0.0f);

            showItem.lifeTime = 0.0f;

            ///添加T点
            UIEventListener.Get(showItem.panel).onClick = TipsClick;
            UIEventListener.Get(showItem.panel).onPress = Hover;


            // Free slot: a slide to the first empty slot. Farther slots get shorter times, 0.2 *
            // (3 - Count): 0.6 s into slot 0, 0.4 s into slot 1 and 0.2 s into slot 2.
            if (m_showItemList.Count < 3) //添加移动
            {
                Hashtable hashTable = new Hashtable();
                Vector3 vPosition = new Vector3(0.0f, m_showItemList.Count * 75.0f, 0.0f);
                vPosition = m_ItemListPos.transform.TransformPoint(vPosition);
                hashTable["position"] = vPosition;
                hashTable["time"] = (m_delayTime * (3 - m_showItemList.Count));
                hashTable["easetype"] = iTween.EaseType.easeInCubic;
                iTween.MoveTo(showItem.panel, hashTable);
                m_showItemList.Add(showItem);
                removeShowItemList.Add(showItem);

                for (int i = 0; i < m_showItemList.Count; ++i)
                {
                    m_showItemList[i].panel.name = i.ToString();
                }
            }
            else // 移除 添加 移动
            {
                // List full: this item waits in m_showItem while it slides to slot 3 (y 225), and
                // ShowItem_Remove then fades out slot 0.
                m_showItem = showItem;
                removeShowItemList.Add(showItem);

                Hashtable hashTable = new Hashtable();
                Vector3 vPosition = new Vector3(0.0f, m_showItemList.Count * 75.0f, 0.0f);
                vPosition = m_ItemListPos.transform.TransformPoint(vPosition);
                hashTable["position"] = vPosition;
                hashTable["time"] = m_delayTime;
                hashTable["easetype"] = iTween.EaseType.easeInCubic;
                hashTable["oncompletetarget"] = this.gameObject;
                hashTable["oncomplete"] = "ShowItem_Remove";
                iTween.MoveTo(showItem.panel, hashTable);
            }
        } //foreach

        // Removed after the loop because removing from a List during foreach throws.
        foreach (ShowItem showItem in removeShowItemList)
        {
            //移除
            m_acquireItemList.Remove(showItem);
        }
    }

    /// <summary>
    /// Fades out the oldest item. It only runs while at most three items are visible; the fade's
    /// finish handler completes the swap.
    /// </summary>
    private void ShowItem_Remove()
    {
        if (m_showItemList.Count <= 3)
        {
            TweenAlpha tweenAlpha = m_showItemList[0].panel.GetComponent<TweenAlpha>();
            tweenAlpha.enabled = true;
            tweenAlpha.PlayForward();

            tweenAlpha.AddOnFinished(ShowItem_RemoveOver);
        }
    }

    /// <summary>
    /// Completes the swap: the oldest panel is destroyed, the pending item is appended, every panel
    /// slides to index * 75, and the names are reset to the new indices.
    /// </summary>
    private void ShowItem_RemoveOver()
    {
        GameObject.Destroy(m_showItemList[0].panel);
        m_showItemList.RemoveAt(0);
        m_showItemList.Add(m_showItem);
        m_acquireItemList.Remove(m_showItem);

        foreach (ShowItem showItem in m_showItemList)
        {
            int index = m_showItemList.IndexOf(showItem);

            Hashtable hashTable = new Hashtable();
            Vector3 vPosition = new Vector3(0.0f, index * 75.0f, 0.0f);
            vPosition = m_ItemListPos.transform.TransformPoint(vPosition);
            hashTable["position"] = vPosition;
            hashTable["time"] = m_delayTime;
            hashTable["easetype"] = iTween.EaseType.easeInCubic;
            iTween.MoveTo(showItem.panel, hashTable);
        }

        m_showItem = null;
        for (int i = 0; i < m_showItemList.Count; ++i)
        {
            m_showItemList[i].panel.name = i.ToString();
        }
    }

    /// <summary>
    /// Starts a fade on an expired item. The panel stays in m_showItemList and keeps its slot until
    /// the fade-finished callback removes it.
    /// </summary>
    private void DeleteOneShowItem(ShowItem showItem)
    {
        // The item being faded is put in a single field just before DeleteOneShowItemOver reads it
        // when its own fade ends.
        TweenAlpha tweenAlpha = showItem.panel.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = true;
        tweenAlpha.PlayForward();

        tweenAlpha.AddOnFinished(delegate()
        {
            m_autoDelShowItem = showItem;
            DeleteOneShowItemOver();
        });
    }

    /// <summary>
    /// Removes the faded item and slides the rest down to close the gap. If the item at index 1 of
    /// three expires, the former index-2 item moves from y 150 to 75.
    /// </summary>
    private void DeleteOneShowItemOver()
    {
        GameObject.Destroy(m_autoDelShowItem.panel);
        m_showItemList.Remove(m_autoDelShowItem);

        foreach (ShowItem showItem in m_showItemList)
        {
            int index = m_showItemList.IndexOf(showItem);

            Hashtable hashTable = new Hashtable();
            Vector3 vPosition = new Vector3(0.0f, index * 75.0f, 0.0f);
            vPosition = m_ItemListPos.transform.TransformPoint(vPosition);
            hashTable["position"] = vPosition;
            hashTable["time"] = m_delayTime;
            hashTable["easetype"] = iTween.EaseType.easeInCubic;
            iTween.MoveTo(showItem.panel, hashTable);
        }

        m_autoDelShowItem = null;
        for (int i = 0; i < m_showItemList.Count; ++i)
        {
            m_showItemList[i].panel.name = i.ToString();
        }
    }

    /// <summary>
    /// Public hook to redraw the stamina label from player data.
    /// </summary>
    public void RefreshStamina()
    {
        m_Stamina.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_discoveryStamina.ToString();
    }

    private void TipsClick(GameObject objBtn)
    {
    }

    private void Hover(GameObject objBtn, bool IsOver)
    {
    }

    /// <summary>
    /// Tooltip for a box strip icon. It expects the icon's parent to be named with an item id, as
    /// RefreshBoxInfo sets, and closes the tooltip on release.
    /// </summary>
    private void MyHover(GameObject Button, bool IsOver)
    {
        if (IsOver)
        {
            // int.Parse throws if the parent name is not numeric, so every object wired to this
            // handler must follow that naming.
            int itemId = int.Parse(Button.transform.parent.name);
            ItemData data = DataTables.GetItemData(itemId);
            if (data != null)
            {
                ItemToolTips.Active.ShowTips(Button, data);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
    /// <summary>
    /// On a reward icon click in a locked zone (id at or above m_nextZone), shows the limited-tips
    /// message. Open zones do nothing.
    /// </summary>
    private void TipsQuYuClick(GameObject objBtn)
    {
        if (m_nextZone == null || m_reviewDiscoveryData.m_ID < m_nextZone.id)
        {

        }
        else
        {
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("OpenItemTipsLimited");
            }
        }
            
    }

    /// <summary>
    /// Shows a reward tooltip on press, but only for zones below m_nextZone. Release always closes
    /// the tooltip.
    /// </summary>
    private void Hover1(GameObject objBtn, bool IsOver)
    {
        if (IsOver)
        {
            if (m_nextZone == null || m_reviewDiscoveryData.m_ID < m_nextZone.id)
            {
                int index = -1;
                foreach (RewardItem item in m_rewardList)
                {
                    if (item.icon.gameObject == objBtn)
                    {
                        index = m_rewardList.IndexOf(item);
                        break;
                    }
                }

                // The slot index found above doubles as the drop index, matching how
                // ReviewDiscovery filled slot i with drop i.
                ItemData data = DataTables.GetItemData(m_reviewDiscoveryData.m_DropItemIDList[index]);
                ItemToolTips.Active.ShowTips(objBtn, data);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    //认为玩家在地下城中，是连续操作的，不用反向校准
    public static void DynamicTimeRequest()
    {
        // Static so it can be called without a scene instance. UpdateRecoverTime sends it whenever
        // the stored recovery seconds read zero.
        CXMjlmDynamicTime msg = new CXMjlmDynamicTime();
        //体力时间
        msg.TimeType = 2;
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }

    /// <summary>
    /// One reward row. It is built in ShowItem_Begin, aged by UpdateUI, and destroyed by
    /// ShowItem_RemoveOver or DeleteOneShowItemOver.
    /// </summary>
    public class ShowItem
    {
        public GameObject panel = null;

        public UITexture icon = null;
        public UISprite frame = null;
        public UISprite bg = null;
        public UILabel name = null;

        public ItemData itemData = null;
        public int itemNum = 0;

        /// <summary>
        /// Seconds since ShowItem_Begin placed it. Compared against ShowItemLifeTime.
        /// </summary>
        public float lifeTime = 0.0f;
        /// <summary>
        /// True once the item is queued for its fade, so UpdateUI does not queue it twice.
        /// </summary>
        public bool isDead = false;
    }

    /// <summary>
    /// One entry in the zone picker, holding its table id and the widgets built in Start.
    /// </summary>
    public class DiscoveryZone
    {
        public int id = 0;
        public GameObject panel = null;
        public UISprite background = null;
        public UILabel name = null;
        public GameObject newMark = null;

        /// <summary>
        /// Refreshed only by OpenSelectPanel. ReviewDiscovery reads it to choose real or
        /// placeholder reward icons.
        /// </summary>
        public bool isOpen = false;
    }

    //////////////////////////////////////////////////
    public class RewardItem
    {
        /// <summary>
        /// One of the eight reward preview slots laid out in Start.
        /// </summary>
        public GameObject panel = null;

        public UITexture icon = null;
        public UISprite frame = null;
        public UISprite bg = null;

        public GameObject ItemNum = null;
        public UILabel CurrentNum = null;
        public UILabel Need = null;

    }
    /// <summary>
    /// Serializable so the m_chess field is created and shown by Unity without code allocating it.
    /// </summary>
    [System.Serializable]
    public class Chess
    {
        /// <summary>
        /// 1-based board position, the same encoding as TBCell.m_pos. x and y are its grid
        /// coordinates from OpenChess or MoveChessToPos_End.
        /// </summary>
        public int pos = 0;
        public int x = 0;
        public int y = 0;
        public GameObject obj = null;

        /// <summary>
        /// Materials of the currently walkable neighbours. They are pulsed by
        /// FlashCanMovePos_Update and reset by FlashCanMovePos_End.
        /// </summary>
        public List<Material> materialList = new List<Material>();
    }

    /// <summary>
    /// Grid coordinate pair. Values may lie outside 0..4 when they name a neighbour past the board
    /// edge.
    /// </summary>
    public class ArrayPos
    {
        public ArrayPos(int _x, int _y)
        {
            x = _x;
            y = _y;
        }
        public int x = 0;
        public int y = 0;
    }
}
