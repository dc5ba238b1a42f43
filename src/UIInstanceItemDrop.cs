/*
 * Shows a pop-up panel that lists up to five stages dropping a chosen material, item or equipment
 * part. It also has a detail view of the selected stage and buttons to fight, sweep or close.
 * Callers reach the panel through Active and then call one of the Open methods. Each Open method
 * builds stage rows through a RefreshInstance overload, which selects the first row and passes it
 * to Refresh, which fills the drop slots through RefreshCurrentItem. Open methods record the
 * requested ID in m_currMaterialID or m_currPartID and raise a matching flag on the player data;
 * CloseInstanceItemDrop clears both IDs and the six source flags, then starts the hide tween,
 * whose completion destroys the panel. m_InstanceList and m_InstanceObj are kept as parallel lists
 * so RefreshCellData can later rewrite row labels in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIInstanceItemDrop : MonoBehaviour {

    

    /// <summary>
    /// Inspector-wired widgets for one drop slot; Hover and RefreshCurrentItem match slot i in
    /// m_ItemList to entry i of the current stage's item ID list.
    /// </summary>
    [System.Serializable]
    public class UIItem
    {
        public UISprite frame;
        public UITexture icon;
        public UISprite iconBG;
        public GameObject m_ItemNum;
        public UILabel m_CurrentNum;
        public UILabel m_Need;
    }

    /// <summary>
    /// One stage row: every entry built here has plotData set, while instanceData is null when the
    /// player has no record for that stage, which the rows show as a disabled, greyed entry.
    /// </summary>
    public class Instance
    {
        public MainPlotData plotData;
        public ClientDefine.S_Instance instanceData;
    }

    /// <summary>
    /// Show is entered by the Open methods; Hide starts the shrink tween that ends with the panel
    /// being destroyed.
    /// </summary>
    public enum State
    {
        Hide,
        Show,
        
    };

    /// <summary>
    /// Upper bound on the rows built by either RefreshInstance overload; when more stages qualify,
    /// the last five of a group are kept.
    /// </summary>
    public const int MaxInstanceNum = 5;

    public GameObject m_Book;

    public GameObject m_ScaleRoot;
    
    public UIScrollView m_InstanceScrollView;

    public UIGrid m_InstanceGrid;

    public GameObject m_SweepBtn;

    public GameObject m_FightBtn;

    public GameObject m_CloseBtn;

    public UILabel m_ChapterName;

    public UITexture m_Illustration;

    public UILabel m_SceneExplain;

    /// <summary>
    /// Row GameObjects in the same order as m_InstanceList, so index i of one matches index i of
    /// the other.
    /// </summary>
    List<GameObject> m_InstanceObj = new List<GameObject>();

    public List<Instance> m_InstanceList = new List<Instance>();

    public List<UIItem> m_ItemList;

    public UILabel m_Gold;

    public UILabel m_TeamExp;

    public UILabel m_DropTitle;

    public UILabel m_Combat_PKLabel;

    public UILabel m_Combat_PK_SweepLabel;

    /// <summary>
    /// Stage data for the selected row, stored by Refresh and read by RefreshCurrentItem.
    /// </summary>
    MainPlotData m_currPlotData = null;

    DungeonsData m_currDungenData = null;

    public State m_currState = State.Hide;

    /// <summary>
    /// ID that opened the panel through a material, item or recruit path; 0 means none, and a
    /// repeat open with the same ID returns early.
    /// </summary>
    public int m_currMaterialID = 0;

    public int m_currInstanceID = 0;

    /// <summary>
    /// Equipment part that opened the panel; the material paths reset it to 0 and
    /// OpenInstanceGainEquip resets m_currMaterialID, so after a successful open at most one of the
    /// two is non-zero.
    /// </summary>
    public int m_currPartID = 0;
    #region 装备掉落
    /// <summary>
    /// Reused buffer of IDs passed to the equipment stage lookup; cleared on every equipment open
    /// that gets past the same-part check.
    /// </summary>
    List<int> OpenInstanceGainEquipItemIDList = new List<int>();
    #endregion
    public static UIInstanceItemDrop _Active = null;
    /// <summary>
    /// Lazy accessor: when no live instance exists, it asks UIBagFuntionClick to create the panel
    /// prefab, then returns _Active, which is non-null only if an instance's Awake has assigned it
    /// by then. After ScaleComplete destroys the panel, Unity's null comparison treats _Active as
    /// null, so the next access creates a fresh panel.
    /// </summary>
    public static UIInstanceItemDrop Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/DropItem");
            }
            return _Active;
        }
    }

    /// <summary>
    /// Hide shrinks m_ScaleRoot to zero over 0.1 s and, through iTween's oncomplete, calls
    /// ScaleComplete on this GameObject by name, so renaming that method breaks closing. Show
    /// activates m_Book first and grows m_ScaleRoot back to full size after a 0.01 s delay.
    /// m_currState changes immediately, before either tween finishes.
    /// </summary>
    public void EnterState(State state)
    {
        m_currState = state;

        if (state == State.Hide)
        {
            Hashtable ht = new Hashtable();
            ht["scale"] = new Vector3(0, 0, 0);
            ht["islocal"] = true;
            ht["easetype"] = iTween.EaseType.easeOutQuad;
            ht["time"] = 0.1f;
            ht["oncomplete"] = "ScaleComplete";
            ht["oncompletetarget"] = this.gameObject;


            iTween.ScaleTo(m_ScaleRoot, ht);
        }
        else if (state == State.Show)
        {
            NGUITools.SetActive(m_Book, true);
            Hashtable ht = new Hashtable();
            ht["delay"] = 0.01f;
            ht["scale"] = new Vector3(1, 1, 1);
            ht["islocal"] = true;
            ht["easetype"] = iTween.EaseType.easeOutQuad;
            ht["time"] = 0.1f;

            iTween.ScaleTo(m_ScaleRoot, ht);
        }
    }

    /// <summary>
    /// Runs as the Hide tween's completion callback; because the panel is destroyed here, every
    /// reopen goes through Active and builds a new one.
    /// </summary>
    void ScaleComplete()
    {
        NGUITools.SetActive(m_Book, false);
        Destroy(this.gameObject);
    }

    public void UpdateState()
    {
        if (m_currState == State.Hide)
        {
            
        }
        else if (m_currState == State.Show)
        {
            
        }
    }

    // Use this for initialization   
    void Awake()
    {
        // The first instance to wake claims the static slot; a later instance leaves it pointing
        // at the existing panel.
        if (_Active == null)
        {
            _Active = this;
        }
    }

	/// <summary>
	/// Close, fight and sweep clicks are routed to this panel's handlers, and pressing any drop
	/// slot frame calls Hover. Every entry in m_ItemList needs its frame set, or the loop throws.
	/// </summary>
	void Start () {
        UIEventListener.Get(m_CloseBtn).onClick = CloseInstanceItemDrop;
        UIEventListener.Get(m_FightBtn).onClick = StartFight;
        UIEventListener.Get(m_SweepBtn).onClick = SweepFight;

        foreach (UIItem item in m_ItemList)
        {
            UIEventListener listen = UIEventListener.Get(item.frame.gameObject);
            listen.onPress += Hover;
        }

        m_DropTitle.text = Global.GetErrorString("28138");
        m_Combat_PKLabel.text = Global.GetErrorString("28148");
        m_Combat_PK_SweepLabel.text = Global.GetErrorString("28158");
	}
	
	// Update is called once per frame
	void Update () {
        UpdateState();
	}


    /// <summary>
    /// Asks the server whether the selected stage may be entered. m_currInstanceID stays 0 until a
    /// RefreshInstance run selects a first row; in that case only a log message is written.
    /// </summary>
    void StartFight(GameObject clickObj)
    {

        if (m_currInstanceID > 0)
        {
            CXCanInstance canInstance = new CXCanInstance();
            canInstance.InstanceID = m_currInstanceID;
            canInstance.SetHeaderData();
            canInstance.FillRoleObjID();
            ClientDataManager.SendGamePacket(canInstance);
        }
        else
        {
            Debug.Log("please select Instance then press fight button!!!");
        }


    }


    /// <summary>
    /// The sweep panel is refused only when the team level is below 10 and the VIP level is below
    /// 1; level 8 with VIP 1, or level 12 with VIP 0, both pass. On success the shared Sweep panel
    /// is moved to z -700, activated, loaded with the selected stage and opened, in that order.
    /// </summary>
    void SweepFight(GameObject clickObj)
    {
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if(player.m_teamLevel<10 && player.m_vip < 1)
        {
            TextLabel.Active.getTextLabel("2000014");
            return;
        }
        Sweep.Active.MainObj.transform.localPosition = new Vector3(0, 0, -700);
        Sweep.Active.MainObj.SetActive(true);
        Sweep.Active.RefreshUI(m_currInstanceID);
        Sweep.Active.Open();
    }

    

    /// <summary>
    /// Bound to onPress, so IsOver is true while a slot frame is held down (tooltip shown) and
    /// false on release (tooltip closed). The slot index comes from the frame's name, which must be
    /// SpoilsPropsBorder_ followed by an integer; SpoilsPropsBorder_2 gives 2. That index is used
    /// into the stage's m_ItemIDList, so it must be in range.
    /// </summary>
    void Hover(GameObject itemObj, bool IsOver)
    { 
        if (IsOver)
        {
            int itemIndex = int.Parse(itemObj.name.Replace("SpoilsPropsBorder_", string.Empty));
            // The stage is looked up again from m_currInstanceID rather than reusing
            // m_currDungenData; missing plot or dungeon rows end the handler silently.
            MainPlotData mainPlotData = DataTables.GetMainPlotData(m_currInstanceID);
            if (mainPlotData == null) return;

            DungeonsData dungeonsData = DataTables.GetDungeonsData((int)mainPlotData.m_DungeonID);
            if (dungeonsData == null)
                return;
            int itemID = (int)dungeonsData.m_ItemIDList[itemIndex];
            ItemData itemData = DataTables.GetItemData(itemID);
            if (itemData != null)
            {
                ItemToolTips.Active.ShowTips(itemObj, itemData);
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }

    /// <summary>
    /// Opens the panel for an equipment part. Each recognised part value adds six fixed IDs, which
    /// DataTables.GetMainPlotDatalistByEquipID uses to find matching stages. The chapter title is
    /// set even when the same part is already open and the method returns early.
    /// </summary>
    public void OpenInstanceGainEquip(int partID)
    {
        m_ChapterName.text = Global.GetErrorString("GetEquip");
        if (partID == m_currPartID)
        {
            return;
        }
        gameObject.SetActive(true);
        OpenInstanceGainEquipItemIDList.Clear();
        // A partID matching none of the branches leaves the ID list empty before the lookup.
        if (partID == (int)MaterialType.s_WeaponBegin)
        {
            OpenInstanceGainEquipItemIDList.Add(1001);
            OpenInstanceGainEquipItemIDList.Add(1999);
            OpenInstanceGainEquipItemIDList.Add(10001);
            OpenInstanceGainEquipItemIDList.Add(19999);
            OpenInstanceGainEquipItemIDList.Add(100001);
            OpenInstanceGainEquipItemIDList.Add(199999);
        }
        else if (partID == (int)MaterialType.s_ArmorBegin)
        {
           
            OpenInstanceGainEquipItemIDList.Add(2001);
            OpenInstanceGainEquipItemIDList.Add(2999);
            
            OpenInstanceGainEquipItemIDList.Add(20001);
            OpenInstanceGainEquipItemIDList.Add(29999);
           
            OpenInstanceGainEquipItemIDList.Add(200001);
            OpenInstanceGainEquipItemIDList.Add(299999);
        }
        else if (partID == (int)MaterialType.s_ShoesBegin)
        {

            OpenInstanceGainEquipItemIDList.Add(3001);
            OpenInstanceGainEquipItemIDList.Add(3999);

            OpenInstanceGainEquipItemIDList.Add(30001);
            OpenInstanceGainEquipItemIDList.Add(39999);

            OpenInstanceGainEquipItemIDList.Add(300001);
            OpenInstanceGainEquipItemIDList.Add(399999);
        }
        else if (partID == (int)MaterialType.s_ITEMBegin)
        {

            OpenInstanceGainEquipItemIDList.Add(4001);
            OpenInstanceGainEquipItemIDList.Add(4999);

            OpenInstanceGainEquipItemIDList.Add(40001);
            OpenInstanceGainEquipItemIDList.Add(49999);

            OpenInstanceGainEquipItemIDList.Add(400001);
            OpenInstanceGainEquipItemIDList.Add(499999);
        }
        else if (partID == (int)MaterialType.s_NeckaceBegin)
        {

            OpenInstanceGainEquipItemIDList.Add(5001);
            OpenInstanceGainEquipItemIDList.Add(5999);

            OpenInstanceGainEquipItemIDList.Add(50001);
            OpenInstanceGainEquipItemIDList.Add(59999);

            OpenInstanceGainEquipItemIDList.Add(500001);
            OpenInstanceGainEquipItemIDList.Add(599999);
        }
        else if (partID == (int)MaterialType.s_RingBegin)
        {

            OpenInstanceGainEquipItemIDList.Add(6001);
            OpenInstanceGainEquipItemIDList.Add(6999);

            OpenInstanceGainEquipItemIDList.Add(60001);
            OpenInstanceGainEquipItemIDList.Add(69999);

            OpenInstanceGainEquipItemIDList.Add(600001);
            OpenInstanceGainEquipItemIDList.Add(699999);
        }
        else if (partID == (int)MaterialType.s_BeltBegin)
        {

            OpenInstanceGainEquipItemIDList.Add(7001);
            OpenInstanceGainEquipItemIDList.Add(7999);

            OpenInstanceGainEquipItemIDList.Add(70001);
            OpenInstanceGainEquipItemIDList.Add(79999);

            OpenInstanceGainEquipItemIDList.Add(700001);
            OpenInstanceGainEquipItemIDList.Add(799999);
        }
        else if (partID == (int)MaterialType.s_EarringBegin)
        {
            OpenInstanceGainEquipItemIDList.Add(8001);
            OpenInstanceGainEquipItemIDList.Add(8999);

            OpenInstanceGainEquipItemIDList.Add(80001);
            OpenInstanceGainEquipItemIDList.Add(89999);

            OpenInstanceGainEquipItemIDList.Add(800001);
            OpenInstanceGainEquipItemIDList.Add(899999);
        }
        else if (partID == (int)MaterialType.s_AmuletBegin)
        {
            OpenInstanceGainEquipItemIDList.Add(9001);
            OpenInstanceGainEquipItemIDList.Add(9999);

            OpenInstanceGainEquipItemIDList.Add(90001);
            OpenInstanceGainEquipItemIDList.Add(99999);

            OpenInstanceGainEquipItemIDList.Add(900001);
            OpenInstanceGainEquipItemIDList.Add(999999);
        }
      

        // Success commits the part, clears the material ID so a later material open is not
        // mistaken for a repeat, and marks the player data as coming from equipment. On failure
        // only a message is shown, and the panel stays active.
        bool isOk = RefreshInstance(OpenInstanceGainEquipItemIDList);
        if (isOk)
        {
            EnterState(State.Show);
            m_currPartID = partID;
            m_currMaterialID = 0;
            ClientDataManager.CurrNewPlayerData.m_fromEquipToBattle = true;
        }
        else
            TextLabel.Active.getTextLabel("NoInstanceDrop");
    }

    /// <summary>
    /// Material open from the combine path: the main-city bag object is activated first, even on a
    /// repeat call.
    /// </summary>
    public void OpenInstanceItemDrop(int materialID)
    {
        if(MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(true);
        }
        if (materialID == m_currMaterialID)
        {
            return;
        }
        // The panel is activated before RefreshInstance because that method starts coroutines,
        // which Unity does not run on an inactive GameObject.
        gameObject.SetActive(true);
        bool isOk = RefreshInstance(materialID);
        if (isOk)
        {
            EnterState(State.Show);
            m_currMaterialID = materialID;
            m_currPartID = 0;
            ClientDataManager.CurrNewPlayerData.m_fromCombineToBattle = true;
        }
        else
        {
            // No stage drops the material, so the panel is hidden again and a message is shown.
            gameObject.SetActive(false);
            TextLabel.Active.getTextLabel("NoInstanceDrop");
        }
    }

    /// <summary>
    /// Same flow as OpenInstanceItemDrop, but it skips the main-city bag step, raises the promote
    /// flag, and leaves the panel active when no stage is found.
    /// </summary>
    public void OpenInstanceItemDropFromPromote(int materialID)
    {
        if (materialID == m_currMaterialID)
        {
            return;
        }
        gameObject.SetActive(true);
        bool isOk = RefreshInstance(materialID);
        if (isOk)
        {
            gameObject.SetActive(true);
            EnterState(State.Show);
            m_currMaterialID = materialID;
            m_currPartID = 0;
            ClientDataManager.CurrNewPlayerData.m_fromPromoteToBattle = true;
        }
        else
        {
            TextLabel.Active.getTextLabel("NoInstanceDrop");
        }
    }

    /// <summary>
    /// Mission variant: the same steps with the mission flag; on failure the panel also stays
    /// active.
    /// </summary>
    public void OpenInstanceItemDropFromMission(int MaterialID)
    {
        if (MaterialID == m_currMaterialID)
        {
            return;
        }
        gameObject.SetActive(true);
        bool isOk = RefreshInstance(MaterialID);
        if (isOk)
        {
            gameObject.SetActive(true);
            EnterState(State.Show);
            m_currMaterialID = MaterialID;
            m_currPartID = 0;
            ClientDataManager.CurrNewPlayerData.m_fromMissionToBattle = true;
        }
        else
        {
            TextLabel.Active.getTextLabel("NoInstanceDrop");
        }
    }

    /// <summary>
    /// Recruit variant: the item ID is stored in m_currMaterialID, so a later material open with
    /// the same ID counts as a repeat; on failure the panel is hidden.
    /// </summary>
    public void OpenInstanceItemDropFromRecruit(int itemID)
    {
        if (itemID == m_currMaterialID)
        {
            return;
        }
        gameObject.SetActive(true);
        bool isOk = RefreshInstance(itemID);
        if (isOk)
        {
            gameObject.SetActive(true);
            EnterState(State.Show);
            m_currMaterialID = itemID;
            m_currPartID = 0;
            ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle = true;
        }
        else
        {
            gameObject.SetActive(false);
            TextLabel.Active.getTextLabel("NoInstanceDrop");
        }
    }

    /// <summary>
    /// Bag variant: besides the bag flag, the item ID is stored on the player data as
    /// m_markBagItemID.
    /// </summary>
    public void OpenInstanceItemDropFromBag(int itemID)
    {
        if (itemID == m_currMaterialID)
        {
            return;
        }
        gameObject.SetActive(true);
        bool isOk = RefreshInstance(itemID);
        if (isOk)
        {
            
            gameObject.SetActive(true);
            EnterState(State.Show);
            m_currMaterialID = itemID;
            m_currPartID = 0;
            ClientDataManager.CurrNewPlayerData.m_fromBagToBattle = true;
            ClientDataManager.CurrNewPlayerData.m_markBagItemID = itemID;
        }
        else
        {
            gameObject.SetActive(false);
            TextLabel.Active.getTextLabel("NoInstanceDrop");
        }
    }
    /// <summary>
    /// Clears both remembered IDs so the next open of any ID rebuilds, resets all six source flags
    /// on the player data, then starts the hide tween, which ends by destroying the panel.
    /// </summary>
    public void CloseInstanceItemDrop(GameObject clickObj)
    {
        m_currMaterialID = 0;
        m_currPartID = 0;
        ClientDataManager.CurrNewPlayerData.m_fromEquipToBattle = false;
        ClientDataManager.CurrNewPlayerData.m_fromCombineToBattle = false;
        ClientDataManager.CurrNewPlayerData.m_fromPromoteToBattle = false;
        ClientDataManager.CurrNewPlayerData.m_fromMissionToBattle = false;
        ClientDataManager.CurrNewPlayerData.m_fromRecruitToBattle = false;
        ClientDataManager.CurrNewPlayerData.m_fromBagToBattle = false;
        EnterState(State.Hide);
    }

    /// <summary>
    /// True from the moment Show is entered until EnterState(Hide) runs, whatever the tween's
    /// progress.
    /// </summary>
    public bool IsInstanceItemDropOpen()
    {
        if (m_currState == State.Show)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Makes instanceID the selected stage and fills the detail view. HideCleanInstance and the
    /// field assignments run before the null checks, so the sweep button and current IDs update
    /// even when plot or dungeon data is missing. In that case the labels, illustration and drop
    /// slots keep their previous contents.
    /// </summary>
    public void Refresh(int instanceID, MainPlotData plotData, DungeonsData dungeonData )
    {
        HideCleanInstance(instanceID);
        m_currInstanceID = instanceID;
        m_currPlotData = plotData;
        m_currDungenData = dungeonData;
        
        
        if (plotData == null)
        {
            return;
        }
        if (dungeonData == null)
        {
            return;
        }

        m_TeamExp.text = dungeonData.m_TeamExp.ToString();
        // The gold label shows the dungeon's m_AchievePoint value.
        m_Gold.text = dungeonData.m_AchievePoint.ToString();

        m_SceneExplain.text = Global.GetString((int)plotData.m_Explain); 
        

        // The illustration loads asynchronously under the name Guan_ plus the plot's illustration
        // number, for example Guan_12 for 12. It is skipped while the panel is inactive, since the
        // coroutine could not start.
        ABLoader asyncLoader = new ABLoader();
        if(gameObject.activeSelf)
            StartCoroutine(asyncLoader.loadIllustration("Guan_"+ plotData.m_Illustration.ToString(), delegate(ABLoader loader, UITexture tex) {
            tex.mainTexture =  loader.loadedTexture;
        }, m_Illustration));

        RefreshCurrentItem();
    }

    /// <summary>
    /// Fills the drop slots from m_currDungenData: slot i shows item i of the stage's list. Frame
    /// and background sprites are chosen from the item's quality, and UIGlobal.DropItemNum draws
    /// the count widgets.
    /// </summary>
    public void RefreshCurrentItem()
    {
        if (m_currDungenData == null)
        {
            return;
        }

        // Slots past m_ItemIDList.Count are hidden, so nothing from the previous stage stays
        // shown. m_ItemList must have at least as many
        // entries as any stage's item list.
        for (int i = m_currDungenData.m_ItemIDList.Count; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].frame.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_currDungenData.m_ItemIDList.Count; i++)
        {
            int itemID = (int)m_currDungenData.m_ItemIDList[i];
            ItemData itemData = DataTables.GetItemData(itemID);
            // Items missing from the item table hide their slot instead of showing stale data, so
            // visible slots can have gaps.
            if (itemData != null)
            {
                m_ItemList[i].frame.gameObject.SetActive(true);
                ABLoader.setItemIcon(m_ItemList[i].icon, itemData.m_Icon);
                m_ItemList[i].frame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                m_ItemList[i].iconBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
                UIGlobal.DropItemNum(itemData, m_ItemList[i].m_ItemNum, m_ItemList[i].m_CurrentNum, m_ItemList[i].m_Need);
            }
            else
            {
                m_ItemList[i].frame.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the sweep button: hidden when the player has no record of the stage, otherwise shown
    /// only with at least 3 stars. A team level below 10 forces it visible, so a 2-star stage at
    /// team level 7 shows the button, and SweepFight then decides by VIP level.
    /// </summary>
    void HideCleanInstance(int instanceID)
    {
        if (ClientDataManager.CurrNewPlayerData.GetInstance(instanceID) == null)
        {
            m_SweepBtn.SetActive(false);
            return;
        }
        if (ClientDataManager.CurrNewPlayerData.GetInstance(instanceID).m_stars < 3)
            m_SweepBtn.SetActive(false);
        else
            m_SweepBtn.SetActive(true);
        ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (player.m_teamLevel < 10)
        {
            m_SweepBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds the rows for equipment lookups. Stages the player has a record for are collected in
    /// table order. With at least five, the last five are kept, such as entries 2 through 6 of
    /// seven. Otherwise all of them are kept, plus the first stage without a record as a disabled
    /// row. Returns false, with the grid already cleared, when the lookup finds no stage.
    /// </summary>
    bool RefreshInstance(List<int> itemIDList)
    {
        // Destroy is deferred by Unity until the end of the frame, so childCount does not shrink
        // while this loop walks the children by index.
        for (int i = 0; i < m_InstanceGrid.transform.childCount; i++)
        {
            GameObject child = m_InstanceGrid.transform.GetChild(i).gameObject;
            Destroy(child);
        }

        m_InstanceGrid.Reposition();
        m_InstanceScrollView.ResetPosition();
        m_InstanceList.Clear();

        List<Instance> instanceList = new List<Instance>();

        List<MainPlotData> plotList = DataTables.GetMainPlotDatalistByEquipID(itemIDList);
        if (plotList.Count <= 0)
        {
            return false;
        }
        foreach (MainPlotData md in plotList)
        {
            Instance ins = new Instance();
            ClientDefine.S_Instance instanceData = ClientDataManager.CurrNewPlayerData.GetInstance((int)md.m_ID);
            if (instanceData != null)
            {
                ins.plotData = md;
                ins.instanceData = instanceData;
                instanceList.Add(ins);
            }
        }
        if (instanceList.Count >= MaxInstanceNum)
        {
            m_InstanceList.AddRange(instanceList.GetRange(instanceList.Count - MaxInstanceNum, MaxInstanceNum));
        }
        else
        {
            m_InstanceList.AddRange(instanceList);
            foreach (MainPlotData md in plotList)
            {
                ClientDefine.S_Instance instanceData = ClientDataManager.CurrNewPlayerData.GetInstance((int)md.m_ID);
                if (instanceData == null)
                {
                    Instance ins = new Instance();
                    ins.plotData = md;
                    m_InstanceList.Add(ins);
                    break;
                }
            }
        }

        m_InstanceObj.Clear();
        // Each row is created from the Instance prefab and named after its stage ID. The first row
        // is toggled on and passed to Refresh, which makes it the selected stage and fills the
        // detail view, even when that row has no player record.
        foreach (Instance md in m_InstanceList)
        {
            GameObject newObj = NGUITools.AddChild(m_InstanceGrid.gameObject, Resources.Load("UI/UIControl/Book/Instance") as GameObject);
            newObj.name = md.plotData.m_ID.ToString();
            // IndexOf compares references, and each Instance is a separate object, so this gives
            // the row's position.
            int index = m_InstanceList.IndexOf(md);
            m_InstanceObj.Add(newObj);

            DungeonsData dungenData = DataTables.GetDungeonsData((int)md.plotData.m_DungeonID);
            if (index == 0)
            {
                newObj.GetComponent<UIToggle>().value = true;
                m_currInstanceID = (int)md.plotData.m_ID;
                Refresh(m_currInstanceID, md.plotData, dungenData);
            }

            // Rows without a player record are disabled and greyed.
            if (md.instanceData == null)
            {
                newObj.GetComponent<UIButton>().isEnabled = false;
                UIGlobal.SetChildrenColor(newObj, Color.grey);
            }

            InstanceData data = newObj.GetComponent<InstanceData>();
            data.SetData(md.plotData, dungenData);

            if (md.instanceData != null)
            {
                // Shows today's run count against the daily limit, such as 2/5; rows without a
                // record show 0 over the limit.
                data.DayLimited.text = md.instanceData.m_todayTimes.ToString() + "/" + md.plotData.m_DayLimited.ToString();
            }
            else
            {
                data.DayLimited.text = 0 + "/" + md.plotData.m_DayLimited.ToString();
            }

            data.InstanceIcon.spriteName = "Guanka_icon_" + md.plotData.m_BattleType.ToString();
            // Hard stages and any stage in a chapter above 50 get the NewRole background; the
            // chapter test runs last and overrides the battle-type choice.
            if (md.plotData.m_BattleType == (int)MainPlotData.BATTLETYPE.HARD)
            {
                data.BackGround.mainTexture = Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D)) as Texture2D;
            }
            else
            {
                data.BackGround.mainTexture = Resources.Load("UI/UITexture/Book/Guanka_Normal", typeof(Texture2D)) as Texture2D;
            }
            if (md.plotData.m_Chapter > 50)
                data.BackGround.mainTexture = Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D)) as Texture2D;
            if (dungenData != null)
            {
             
                data.InstanceName.text = Global.GetString((int)dungenData.m_Name);
                // Shows the player's current stamina over the stage's strength cost; when dungeon
                // data is missing, the name and cost labels keep the prefab's text.
                data.ConsumeStrength.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_stamina.ToString() + "/" + dungenData.m_ConsumeStrength.ToString();
            }
           
        }

        // The grid repositions on its next update, and the scroll bar is set after a short wait
        // once the rows exist.
        m_InstanceGrid.repositionNow = true;
        StartCoroutine(MoveScrollBar(0.01f));

        return true;
    }

    /// <summary>
    /// Rebuilds the rows for a material or item ID. Recorded stages are split into chapters up to
    /// 50 and chapters above 50. If the lower group has five or more, its last five are shown; else
    /// if the upper group has five or more, its last five. Otherwise every recorded stage is shown
    /// in table order, then unrecorded stages until five rows exist. Two recorded and four
    /// unrecorded stages give the two plus the first three unrecorded.
    /// </summary>
    bool RefreshInstance(int materialID)
    {
        m_ChapterName.text = Global.GetErrorString("GetMaterial");
        for (int i = 0; i < m_InstanceGrid.transform.childCount; i++)
        {
            GameObject child = m_InstanceGrid.transform.GetChild(i).gameObject;
            Destroy(child);
        }

        m_InstanceGrid.Reposition();
        m_InstanceScrollView.ResetPosition();
        m_InstanceList.Clear();

        List<Instance> Instance1_50 = new List<Instance>();
        List<Instance> instanceList = new List<Instance>();
        List<Instance> instanceList1 = new List<Instance>();//instanceList1存放P50开启前得关卡INFO

        List<MainPlotData> plotList = DataTables.GetMainPlotDatalistByMaterialID(materialID);
        if (plotList.Count <= 0)
        {
            return false;
        }
        foreach (MainPlotData md in plotList)
        {
            Instance ins = new Instance();
            ClientDefine.S_Instance instanceData = ClientDataManager.CurrNewPlayerData.GetInstance((int)md.m_ID);
            if (instanceData != null)
            {
                ins.plotData = md;
                ins.instanceData = instanceData;
                instanceList.Add(ins);
            }
        }

        
        for (int j = 0; j < instanceList.Count; j++)
        {
            if (instanceList[j].plotData.m_Chapter <= 50)
            {
                instanceList1.Add(instanceList[j]);
            }
            else
            {
                Instance1_50.Add(instanceList[j]);
            }
        }
        // When the lower-chapter group fills the rows, stages above chapter 50 are left out even
        // if the player has records for them.
        if (instanceList1.Count >= MaxInstanceNum)
        {
            m_InstanceList.AddRange(instanceList1.GetRange(instanceList1.Count - MaxInstanceNum, MaxInstanceNum));
        }
        else if (Instance1_50.Count >= MaxInstanceNum)
        {
            m_InstanceList.AddRange(Instance1_50.GetRange(Instance1_50.Count - MaxInstanceNum, MaxInstanceNum));
        }
        else
        {
            m_InstanceList.AddRange(instanceList);
            //取的 plotList的前面几个进入关卡 存入m_instanceList
            foreach (MainPlotData md in plotList)
            {
                ClientDefine.S_Instance instanceData = ClientDataManager.CurrNewPlayerData.GetInstance((int)md.m_ID);
                if (instanceData == null)
                {
                    Instance ins = new Instance();
                    ins.plotData = md;
                    m_InstanceList.Add(ins);
                    // The cap counts recorded rows already added, so with four recorded stages
                    // only one unrecorded stage is appended.
                    if (m_InstanceList.Count >= MaxInstanceNum)
                        break;  
                }
            }
        }

        m_InstanceObj.Clear();
        foreach (Instance md in m_InstanceList)
        {
            GameObject newObj = NGUITools.AddChild(m_InstanceGrid.gameObject, Resources.Load("UI/UIControl/Book/Instance") as GameObject);
            newObj.name = md.plotData.m_ID.ToString();
            int index = m_InstanceList.IndexOf(md);
            m_InstanceObj.Add(newObj);

            DungeonsData dungenData = DataTables.GetDungeonsData((int)md.plotData.m_DungeonID);
            if (index == 0)
            {
                newObj.GetComponent<UIToggle>().value = true;
                m_currInstanceID = (int)md.plotData.m_ID;
                Refresh(m_currInstanceID, md.plotData, dungenData);
            }

            if (md.instanceData == null)
            {
                newObj.GetComponent<UIButton>().isEnabled = false;
                UIGlobal.SetChildrenColor(newObj, Color.grey);
            }

            InstanceData data = newObj.GetComponent<InstanceData>();
            data.SetData(md.plotData, dungenData);

            if (md.instanceData != null)
            {
                data.DayLimited.text = md.instanceData.m_todayTimes.ToString() + "/" + md.plotData.m_DayLimited.ToString();
            }
            else
            {
                data.DayLimited.text = 0 + "/" + md.plotData.m_DayLimited.ToString();
            }

            data.InstanceIcon.spriteName = "Guanka_icon_" + md.plotData.m_BattleType.ToString();
            if (md.plotData.m_BattleType == (int)MainPlotData.BATTLETYPE.HARD)
            {
                data.BackGround.mainTexture = Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D)) as Texture2D;
            }
            else
            {
                data.BackGround.mainTexture = Resources.Load("UI/UITexture/Book/Guanka_Normal", typeof(Texture2D)) as Texture2D;
            }
            if (md.plotData.m_Chapter > 50)
                data.BackGround.mainTexture = Resources.Load("UI/UITexture/Book/Guanka_NewRole", typeof(Texture2D)) as Texture2D;
            if (dungenData != null)
            {
                data.InstanceName.text =  Global.GetString((int)dungenData.m_Name);
                data.ConsumeStrength.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_stamina.ToString() + "/" + dungenData.m_ConsumeStrength.ToString();
            }
           
        }

       
        m_InstanceGrid.repositionNow = true;
        // The scroll coroutine starts only while the panel is active, since Unity does not start
        // coroutines on inactive objects.
        if ( gameObject.activeSelf)
            StartCoroutine(MoveScrollBar(0.01f));

        return true;
    }


    /// <summary>
    /// After 0.1 s, sets the vertical scroll bar value to moveRate; callers pass 0.01. Does nothing
    /// when the scroll view has no vertical bar.
    /// </summary>
    IEnumerator MoveScrollBar(float moveRate)
    {

        yield return new WaitForSeconds(0.1f);
        UIScrollView scrollview = m_InstanceScrollView.GetComponent<UIScrollView>();

        if (scrollview.verticalScrollBar != null)
        {
            scrollview.verticalScrollBar.value = moveRate;
        }
    }

    /// <summary>
    /// Rewrites the daily-count and stamina labels of existing rows without rebuilding them, using
    /// the S_Instance each entry captured at its last rebuild. It walks m_InstanceList and
    /// m_InstanceObj in step, stops at the first index with no matching row object, and skips row
    /// objects that have been destroyed.
    /// </summary>
    public void RefreshCellData()
    {
        for (int i = 0; i < m_InstanceList.Count; ++i)
        {
            Instance data = m_InstanceList[i];
            int index = i;
            if (m_InstanceObj == null || index >= m_InstanceObj.Count)
                return;

            if (m_InstanceObj[index] == null)
                continue;

            InstanceData instanceData = m_InstanceObj[index].GetComponent<InstanceData>();
            if (data.instanceData != null)
            {
                instanceData.DayLimited.text = data.instanceData.m_todayTimes.ToString() + "/" + data.plotData.m_DayLimited.ToString();
            }
            else
            {
                instanceData.DayLimited.text = 0 + "/" + data.plotData.m_DayLimited.ToString();
            }
            DungeonsData dungenData = DataTables.GetDungeonsData((int)data.plotData.m_DungeonID);
            if (dungenData != null)
            {
                instanceData.ConsumeStrength.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_stamina.ToString() + "/" + dungenData.m_ConsumeStrength.ToString();
            }
        }
    }
}
