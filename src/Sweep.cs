/*
 * Drives the sweep panel, which asks the server to clean the current instance once or ten times
 * and lists the rewards of each run. SweepAddObj.AddSweepObj builds or reactivates the panel, then
 * calls RefreshUI and Open. The click handlers compare the runs left today with the voucher count
 * cached by RefreshUI, and either show a diamond-cost message box or send a CXCleanInstance packet
 * while m_MengBan blocks input. SweepOnceResult and SweepTenResult then spawn staggered reward
 * cells and one extra-reward cell through coroutines, and CloseClick destroys them and hides the
 * panel. m_NameNum names each reward cell, and SweepCell uses that name as its key into
 * m_SweepAwardData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Sweep : MonoBehaviour
{
    public GameObject MainObj;

    public UIScrollView m_Scrollview;
    //列表对象 
    public UIGrid m_Grid;
    //扫荡一次按钮 
    public GameObject m_SweepOnce;
    //扫荡十次按钮 
    public GameObject m_SweepTen;
    //副本名称
    public UILabel m_Title;
    //副本次数
    public UILabel m_DungeonNum;
    //扫荡一次数字
    public UILabel m_SweepOnceNum;
    //扫荡十次数字
    public UILabel m_SweepTenNum;

    //扫荡券数量
    public UILabel m_ItemNum;
    //关闭 面板按钮 
    public GameObject m_Close;
    //黑色背景 
    public GameObject m_BlackBack;
    public TweenScale m_Scale;
    public UIScrollBar ScrollBar;

    public UILabel m_Tili;
    public GameObject m_MengBan;

    public bool m_IsSweep;
    public bool m_IsShowLvAnimate = false;

    GameObject Prefab;
    GameObject PrefabEWai;
    List<GameObject> m_FightCellObj = new List<GameObject>();
    List<GameObject> m_EwaiCellObj = new List<GameObject>();
    /// <summary>
    /// Per-run award lists keyed by the reward cell's name (1, 2, ... as set in RefreshSweepCell);
    /// SweepCell.Press reads them to show item tooltips, and a later run with the same number
    /// overwrites the entry.
    /// </summary>
    public Dictionary<int, SweepItemData> m_SweepAwardData = new Dictionary<int, SweepItemData>();
    /// <summary>
    /// Extra-reward lists keyed by the extra cell's name, which counts from 0; filled by
    /// SweepEWaiCell.RefreshUI.
    /// </summary>
    public Dictionary<int, SweepItemData> m_SweepAwardDataE = new Dictionary<int, SweepItemData>();

    /// <summary>
    /// Number of reward cells created since the panel was last closed. Each new cell takes the
    /// incremented value as its name, so the first is "1"; CloseClick resets it to 0.
    /// </summary>
    int m_NameNum = 0;

	public UILabel m_OnceBtnLabel;
	public UILabel m_TenBtnLabel;

    public UILabel m_OnceCostLabel;
    public UILabel m_TenCostLabel;
    
	/// <summary>
	/// True while an item tooltip from a reward cell is held open; set and cleared by the cells'
	/// Press handlers.
	/// </summary>
	public bool m_IsSweepTips = false;

    public class SweepItemData
    {
        public List<ItemData> m_ItemData = new List<ItemData>();
    }

    public static Sweep _Active = null;
    /// <summary>
    /// When no instance has registered yet, asks UIBagFuntionClick.createPanel to build the panel,
    /// then returns whatever _Active holds afterwards, which relies on the new panel's Awake having
    /// run.
    /// </summary>
    public static Sweep Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/Sweep/Sweep");
            }
            return _Active;
        }
    }
    void Awake()
    {
        // Only the first instance registers itself; a later copy leaves _Active pointing at the
        // earlier one.
        if (_Active == null)
        {
            _Active = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_SweepOnce).onClick = SweepOnceClick;
        UIEventListener.Get(m_SweepTen).onClick = SweepTenClick;
        UIEventListener.Get(m_Close).onClick = CloseClick;
        UIEventListener.Get(m_BlackBack).onClick = CloseClick;

        Prefab = (GameObject)Resources.Load("UI/Sweep/SweepCell");
        PrefabEWai = (GameObject)Resources.Load("UI/Sweep/SweepEWaiCell");
		m_OnceBtnLabel.text = Global.GetErrorString("28149");
		m_TenBtnLabel.text = Global.GetErrorString("28150");
        m_OnceCostLabel.text = Global.GetErrorString("28130");
        m_TenCostLabel.text = Global.GetErrorString("28130");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Instance being swept. RefreshUI sets it and both send methods put it in the packet, so
    /// RefreshUI must run before either sweep button is used.
    /// </summary>
    public int m_currentInstanceId = 0;
    public void RefreshUI(int instanceId)
    {
        ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        m_SweepTen.SetActive(true);
        m_currentInstanceId = instanceId;
        MainPlotData plotData = DataTables.GetMainPlotData(instanceId);
        DungeonsData dungeonsData = DataTables.GetDungeonsData((int)plotData.m_DungeonID);
        m_DungeonNum.text = ("");
        m_Title.text = (Global.GetString((int)dungeonsData.m_Name));
        m_SweepOnceNum.text = ("1");
        m_SweepTenNum.text = ("10");
        ClientDefine.S_Player data = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        m_Tili.text = (data.m_stamina.ToString()
            + "/" + DataTables.GetMaxEnerty(data.m_teamLevel).ToString());
        int itemNum = 0;
        // Scans every item category for table ID 110. If several entries match, the last one
        // visited wins; with no match the count stays 0.
        foreach (KeyValuePair<int, ClientDefine.S_ItemsType> pair in ClientDataManager.CurrNewPlayerData.m_sItemMap)
        {
            foreach (KeyValuePair<int, ClientDefine.S_Item> itemPair in pair.Value.m_itemMapType)
            {
                //扫荡券ID
                if (itemPair.Value.m_tableID == 110)
                {
                    itemNum = itemPair.Value.m_num;
                }
            }
        }
        // Cached here so the click handlers can compare vouchers with runs left without rescanning
        // the item map.
        m_CurrentItemNum = itemNum;
        m_ItemNum.text = itemNum.ToString();
    }

    public void doReconnect()
    {
        Debug.Log("Sweep doReconnect...");
        // Clears the input mask raised by the send methods so the panel can be used again, then
        // refreshes the dungeon book and re-reads each listed instance from player data before
        // redrawing the drop panel.
        m_MengBan.SetActive(false);
        if (Book_Dungeon.Active &&
            Book_Dungeon.Active.gameObject.activeInHierarchy)
            Book_Dungeon.Active.Refresh();
        if (UIInstanceItemDrop.Active
            && UIInstanceItemDrop.Active.gameObject.activeInHierarchy)
        {
            UIInstanceItemDrop idrop = UIInstanceItemDrop.Active;
            for (int i = 0; i < idrop.m_InstanceList.Count; i++)
            {
                if (idrop.m_InstanceList[i].instanceData != null)
                {
                    idrop.m_InstanceList[i].instanceData
                        = ClientDataManager.CurrNewPlayerData.GetInstance(idrop.m_InstanceList[i].instanceData.m_instanceID);
                }
            }
            idrop.RefreshCellData();
            idrop.RefreshCurrentItem();
        }
    }

    public void Open()
    {
        m_IsSweep = true;
        m_Scale.enabled = true;
        m_Scale.PlayForward();
        m_MengBan.SetActive(false);
    }

    public int m_CurrentItemNum = 0;
    void SweepOnceClick(GameObject OnceBtn)
    {
        ClientDefine.S_Instance daoTa = ClientDataManager.CurrNewPlayerData.GetInstance(m_currentInstanceId);
        if (daoTa != null)
        {
            // Runs left today, capped at one. Example: daily limit 3 and 1 used gives 2, capped to
            // 1.
            int canSweep = (int)daoTa.m_plotData.m_DayLimited - daoTa.m_todayTimes;
            if (canSweep >= 1)
                canSweep = 1;
            int deduct = 0;
            // With 0 vouchers and canSweep 1, deduct is 1 and the box shows ClearDiamond × 1 and
            // nothing is sent. A result of 0 or less passes this check with any non-negative
            // voucher count, and a null instance skips the check, so both send the request.
            if (m_CurrentItemNum < canSweep)
            {
                deduct = canSweep - m_CurrentItemNum;
                MsgBox.Active.SetMsgBox(
                    string.Format(Global.GetErrorString("28538"), (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClearDiamond * deduct).ToString(), canSweep.ToString())
                    , MsgBox.MsgBoxType.Onesweep);
                return;
            }
        }
        SendSweepOnceMsg();
    }

    public void SendSweepOnceMsg()
    {
        //Filter the touch
        m_MengBan.SetActive(true);

        // m_MengBan stays up until RefreshSweepEWaiCell finishes or doReconnect runs.
        CXCleanInstance p = new CXCleanInstance();
        p.InstanceID = m_currentInstanceId;
        p.Num = 1;
        p.SetHeaderData();
        ClientDataManager.SendGamePacket(p);
    }

    public void SweepOnceResult()
    {
        for (int i = 0; i < m_Grid.transform.childCount; i++)
		{
			m_Grid.Reposition();
		}

        if (Prefab == null)
        {
            Prefab = (GameObject)Resources.Load("UI/Sweep/SweepCell");
        }
        if (PrefabEWai == null)
        {
            PrefabEWai = (GameObject)Resources.Load("UI/Sweep/SweepEWaiCell");
        }

        // A single run gets one reward cell built from result index 0 at once, with its details
        // filled after 0.2 seconds, and the extra cell at 0.6 seconds. RefreshUI updates vouchers
        // and stamina immediately.
        StartCoroutine(RefreshSweepCell(0.2f, 0f, 1, 0));
        StartCoroutine(RefreshSweepEWaiCell(0.6f));
        RefreshUI(m_currentInstanceId);
    }
    /// <summary>
    /// Adds one reward cell after CurrentCellDelay, pops it in and fills it after RefreshDelay.
    /// SweepType is 1 or 10, and currentFightItem indexes m_CleanSingleInstanceData.
    /// </summary>
    IEnumerator RefreshSweepCell(float RefreshDelay, float CurrentCellDelay, int SweepType, int currentFightItem)
    {
        yield return new WaitForSeconds(CurrentCellDelay);
        GameObject SweepCellObj = NGUITools.AddChild(m_Grid.gameObject, Prefab);
        // The name becomes the row's key in m_SweepAwardData, through SweepCell.RefreshUI and
        // SweepCell.Press.
        m_NameNum += 1;
        SweepCellObj.name = m_NameNum.ToString();
        // The cell starts at 80% size, and ShowSweepCell grows it to full size.
        SweepCellObj.transform.localScale = new Vector3(0.8f * SweepCellObj.transform.localScale.x, 0.8f * SweepCellObj.transform.localScale.y, 0.8f * SweepCellObj.transform.localScale.z);

        // A single sweep scrolls once more than one cell exists; a ten sweep waits until the third
        // cell.
        if (SweepType == 1)
        {
            if (m_NameNum > 1)
            {
                StartCoroutine(MoveScrollBar(0.0f));
            }
        }
        else
        {
            if (m_NameNum > 2)
            {
                StartCoroutine(MoveScrollBar(0.0f));
            }
        }
        ShowSweepCell(SweepCellObj);
        m_FightCellObj.Add(SweepCellObj);
        m_Grid.repositionNow = true;
        yield return new WaitForSeconds(RefreshDelay);
        SweepCell m_SweepCell = SweepCellObj.transform.GetComponent<SweepCell>();
        // m_NameNum is read after the wait. In a ten sweep the next cell is added 0.6 seconds
        // later, so after 0.2 seconds it still holds this cell's number: the cell added at 0 s
        // reads 1 at 0.2 s.
        m_SweepCell.RefreshUI(m_NameNum, currentFightItem);
    }

    IEnumerator RefreshSweepEWaiCell(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        GameObject SweepEWaiCellobj = NGUITools.AddChild(m_Grid.gameObject, PrefabEWai);
        SweepEWaiCellobj.transform.localScale = new Vector3(0.8f * SweepEWaiCellobj.transform.localScale.x, 0.8f * SweepEWaiCellobj.transform.localScale.y, 0.8f * SweepEWaiCellobj.transform.localScale.z);
        // Named from the count of earlier extra cells, so the first is "0".
        // SweepEWaiCell.RefreshUI parses it as its key.
        SweepEWaiCellobj.name = m_EwaiCellObj.Count.ToString();
        m_EwaiCellObj.Add(SweepEWaiCellobj);

        if (m_NameNum > 1)
        {
            StartCoroutine(MoveScrollBar(0.0f));
        }

        ShowSweepCell(SweepEWaiCellobj);
        m_Grid.repositionNow = true;
        yield return new WaitForSeconds(0.2f);
        SweepEWaiCell m_SweepEWaiCell = SweepEWaiCellobj.transform.GetComponent<SweepEWaiCell>();
        m_SweepEWaiCell.RefreshUI();

        // This is the last step scheduled. For ten runs the last reward cell starts at 5.4 s and
        // is filled at 5.6 s; the extra cell starts at 6.0 s, and input is freed at 6.2 s.
        m_MengBan.SetActive(false);

        ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // The flag is cleared after one use, so the level-up animation plays once per raise of the
        // flag.
        if (m_IsShowLvAnimate)
        {
            TeamLvUp.showAnimation(playerInfo.m_teamLevel);
            m_IsShowLvAnimate = false;
        }

        HeroUnlockPrompt.CheckCanRecruitNewRole();
    }
    private void ShowSweepCell(GameObject SweepCellObj)
    {
        // Tweens the local scale to 1 over 0.2 seconds with an ease-in-out curve.
        Hashtable args = new Hashtable();
        args["scale"] = new Vector3(1.0f, 1.0f, 1.0f);
        args["islocal"] = true;
        args["easetype"] = iTween.EaseType.easeInOutQuad;
        args["time"] = 0.2f;
        iTween.ScaleTo(SweepCellObj, args);
    }

    IEnumerator MoveScrollBar(float Delay)
    {
        yield return new WaitForSeconds(Delay);
        // Resets the scroll view, then sets the bar to its end so the newest cell is in view.
        m_Scrollview.ResetPosition();
        ScrollBar.value = 1.0f;
    }

    void SweepTenClick(GameObject TenBtn)
    {
        ClientDefine.S_Player data = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // Ten sweeps need VIP level 4 or more; below that a text prompt with 4 is shown and
        // nothing else happens.
        if (data.m_vip < 4)
        {
			TextLabel.Active.SetTextLabel(String.Format(Global.GetErrorString("2000024"), 4)); 
			return;
		}

        ClientDefine.S_Instance daoTa = ClientDataManager.CurrNewPlayerData.GetInstance(m_currentInstanceId);
        if (daoTa != null)
        {
            // Runs left today, capped at ten. Example: limit 5 and 2 used gives 3; with 1 voucher,
            // deduct is 2, so the box shows ClearDiamond × 2 and 3 runs.
            int canSweep = (int)daoTa.m_plotData.m_DayLimited - daoTa.m_todayTimes;
            if (canSweep >= 10)
                canSweep = 10;
            int deduct = 0;
            if (m_CurrentItemNum < canSweep)
            {
                deduct = canSweep - m_CurrentItemNum;
                MsgBox.Active.SetMsgBox(
                    string.Format(Global.GetErrorString("28538"), (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ClearDiamond * deduct).ToString(), canSweep.ToString())
                    , MsgBox.MsgBoxType.Tensweep);
                return;
            }
        }
        SendSweepTenMsg();
    }

    public void SendSweepTenMsg()
    {
        //Filter the touch
        m_MengBan.SetActive(true);

        CXCleanInstance p = new CXCleanInstance();
        p.InstanceID = m_currentInstanceId;
        p.Num = 10;
        p.SetHeaderData();
        ClientDataManager.SendGamePacket(p);
    }

    public void SweepTenResult()
    {
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            m_Grid.Reposition();
        }

        if (Prefab == null)
        {
            Prefab = (GameObject)Resources.Load("UI/Sweep/SweepCell");
        }
        if (PrefabEWai == null)
        {
            PrefabEWai = (GameObject)Resources.Load("UI/Sweep/SweepEWaiCell");
        }

        // Builds one cell per run the reply reports in m_nNum, not a fixed ten, each started 0.6
        // seconds after the previous one and reading its own result index.
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_nNum; i++)
        {
            StartCoroutine(RefreshSweepCell(0.2f, i * 0.6f, 10, i));
        }
        // Starts after the last run cell: with m_nNum 4, the runs start at 0, 0.6, 1.2 and 1.8 s,
        // and the extra cell starts at 2.4 s.
        StartCoroutine(RefreshSweepEWaiCell(ClientDataManager.CurrNewPlayerData.m_CleanInstanceData.m_nNum * 0.6f));

        RefreshUI(m_currentInstanceId);
    }

    public void CloseClick(GameObject Close)
    {
        m_Scale.enabled = true;
        m_Scale.PlayReverse();
        // Destroy only takes effect later in the frame, so the children stay in place and
        // GetChild(i) keeps valid indices throughout the loop.
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            GameObject SweepCellobj = m_Grid.transform.GetChild(i).gameObject;
            Destroy(SweepCellobj);
        }

        // Resets the naming counter so the next sweep's first reward cell is named "1" again.
        m_NameNum = 0;
        m_Scrollview.ResetPosition();
        m_FightCellObj.Clear();
        m_EwaiCellObj.Clear();
        m_IsSweep = false;
        // Hides MainObj after 0.4 seconds, once the reverse scale tween has had time to play.
        StartCoroutine(CloseSweep(0.4f));
    }

    IEnumerator CloseSweep(float time)
    {
        yield return new WaitForSeconds(time);

        MainObj.SetActive(false);

        if (MainCityScene.Active != null)
        {
			// The bag object is hidden only when no item-drop panel exists or that panel is not
			// showing.
			if(UIInstanceItemDrop._Active == null || UIInstanceItemDrop._Active.m_currState != UIInstanceItemDrop.State.Show)
            	MainCityScene.Active.setBagObjActive(false);
        }
    }

    /// <summary>
    /// Refreshes only the stamina text, using the same current/max format as RefreshUI.
    /// </summary>
    public void RefreshTili()
    {
        ClientDefine.S_Player data = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        m_Tili.text = (data.m_stamina.ToString()
            + "/" + DataTables.GetMaxEnerty(data.m_teamLevel).ToString());
    }
}

/// <summary>
/// Holds the parent object for the sweep panel and creates the panel on first use.
/// </summary>
public class SweepAddObj : MonoBehaviour
{
    public static SweepAddObj Active = null;

    public GameObject m_Sweep;

    GameObject Prefab;

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddSweepObj(int m_currentInstanceID)
    {
        // A null Prefab means the first call: the panel is instantiated under m_Sweep, and its
        // Awake registers Sweep._Active for the calls that follow. Later calls reactivate MainObj
        // instead. Both paths run RefreshUI before Open.
        if (Prefab == null)
        {
            Prefab = (GameObject)Resources.Load("UI/Sweep/Sweep");
            GameObject SweepObj = NGUITools.AddChild(m_Sweep, Prefab);
            SweepObj.transform.localPosition = Vector3.zero;
			Sweep.Active.RefreshUI(m_currentInstanceID);
			Sweep.Active.Open();
        }
        else
        {
            Sweep.Active.MainObj.SetActive(true);
            Sweep.Active.RefreshUI(m_currentInstanceID);
            Sweep.Active.Open();
        }
    }
}
