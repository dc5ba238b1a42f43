/*
 * Drives a panel with a scrolling list of praise reward cells, a share section showing the reward
 * items of the first share table row, and like and share buttons that go through the SDK. A button
 * handler stores m_WebInteractionType and m_WebInteractionCount and then calls the SDK. When the
 * SDK callback reports success, SendWebInteractionMsg packs those two fields into a
 * CXMjlmWebInteraction packet, so they are the state shared between the click and the callback.
 * Claiming the share reward sends a separate CXMjlmWebInteractionReward packet. The red-dot hints
 * and the scroll target both read the player's m_MjlmWebInteractionData.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Cross;

public class FaceBook : BasePanel {
    /// <summary>
    /// Awake sets this only when no instance is registered yet, so later instances leave it
    /// unchanged.
    /// </summary>
    public static FaceBook Active = null;

    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
        // Label texts are fetched by key once in Awake, before Start wires the buttons.
        m_PraiseLabel.text = Global.GetErrorString("28581");
        m_ShareLabel.text = Global.GetErrorString("28582");
        m_LikeHint.text = Global.GetErrorString("28583");
        // The `as Texture` cast leaves the logo texture null if the loaded asset is missing or is
        // not a Texture.
        Logo.mainTexture = Resources.Load("LoadingScreen/" + Global.GetLoadingLogoTextureFileName(), typeof(Texture)) as Texture;
    }

	void Start () {
        // Assigning onClick replaces any handler already on the listener instead of adding to it.
        UIEventListener.Get(m_LikeButton).onClick = LikeBtn;
        UIEventListener.Get(m_ShareButton).onClick = ShareBtn;
	}
    /// <summary>
    /// Loaded from Resources on the first praise row that ShowPraiseData builds, then reused for
    /// every later row.
    /// </summary>
    private GameObject CellPrefab;
    /// <summary>
    /// Keeps the spawned cells so that the next ShowPraiseData call can destroy them before
    /// building new ones.
    /// </summary>
    private readonly List<PraiseCell> cells = new List<PraiseCell>();
    public UIScrollView m_Scrollview;
    public UIGrid m_Grid;
    public GameObject m_PraiseButton;
    public GameObject m_PraiseHintLabel;
    public GameObject m_LikeButton;
    [HideInInspector]
    public int m_WebInteractionType = 0;
    [HideInInspector]
    public int m_WebInteractionCount = 0;
    public UILabel m_ShareHintLabel;
    public GameObject m_ShareButton;
    public UILabel m_ShareButtonLabel;

    /// <summary>
    /// These five arrays are parallel, and slot i shows the i-th reward of the share row, so that
    /// row may list at most four items.
    /// </summary>
    public GameObject[] m_ItemObj = new GameObject[4]; //装备ObJ
    public UISprite[] m_BackColor = new UISprite[4];   //装备背景色
    public UITexture[] m_Icon = new UITexture[4];      //装备图标
    public UISprite[] m_ColorFrame = new UISprite[4];  //装备边框
    public UILabel[] m_Num = new UILabel[4];          //装备数量

    public UILabel m_PraiseCount;

    /// <summary>
    /// makePortraitVisible reads its Count, so ShowPraiseData must have run before any scroll
    /// positioning.
    /// </summary>
    private List<PraiseData> praisedata = null;
    /// <summary>
    /// Filled inside the ShowShareData loop and read by Hover, so it stays null when the share row
    /// has no items.
    /// </summary>
    private ShareData m_Shardata = null;
    private List<ShareData> sharedata = null;
    private bool m_IsHaveOver = false;

    public UISprite m_PraiseNewHint;//赞红点
    public UISprite m_ShareNewHint; 

    public UILabel m_PraiseLabel;
    public UILabel m_ShareLabel;

    public UILabel m_LikeHint;
    //显示点赞分享
    [HideInInspector]
    public List<int> m_OverIndexList = new List<int>();
    [HideInInspector]
    public List<int> m_NULLIndexList = new List<int>();

    public UITexture Logo;

    /// <summary>
    /// Holds the values 0 to 3, while the code below compares reward statuses with the literals 0
    /// and 1.
    /// </summary>
    enum E_MJLM_SHARE_STATUS
    {
        E_MJLM_SHARE_STATUS_NULL = 0,
        E_MJLM_SHARE_STATUS_OVER,
        E_MJLM_SHARE_STATUS_RECEIVE,
        E_MJLM_SHARE_STATUS_MAX
    }
    public void ShowPraiseData()
    {
        //动态的加载Item
        foreach (var c in cells)
        {
            Destroy(c.gameObject);
        }
        cells.Clear();
        // Rows follow the enumeration order of the table's Values, and position i in that order is
        // what RefreshUI receives.
        praisedata = new List<PraiseData>(DataTables.PraiseTable.Values);
        PraiseCell itemCell = null;
        for (int i = 0; i < praisedata.Count; i++)
        {
            // A row whose lookup returns null is skipped, but i still advances, so later cells get
            // indices that count the skipped rows.
            PraiseData d = DataTables.GetPraiseData(praisedata[i].m_ID);
            if (d != null)
            {
                if (CellPrefab == null)
                {
                    CellPrefab = Resources.Load("UI/UIRoot/PraiseItem") as GameObject;
                }
                GameObject obj = NGUITools.AddChild(m_Grid.gameObject, CellPrefab);
                itemCell = obj.GetComponent<PraiseCell>();
                obj.name = d.m_ID.ToString();
                itemCell.RefreshUI(d.m_ID, i);
                cells.Add(itemCell);
                // Runs once per added cell, and each call queues an end-of-frame grid reposition
                // while the panel is active.
                reposition();
            }
        }
        m_PraiseNewHint.gameObject.SetActive(CheckPraiseRedHint());

        m_PraiseCount.text = String.Format(Global.GetErrorString("28574"), ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_PraiseCount);
        // Unity cannot start a coroutine on an inactive object, so scrolling to a row is skipped
        // while the panel is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Reposition());
        }
    }


    public void ShowShareData()
    {
        sharedata = new List<ShareData>(DataTables.ShareTable.Values);
        if ((object)sharedata != null)
        {
            // Only the first share row is used, and its item list sets how many of the four slots
            // are filled.
            for (int i = 0; i < sharedata[0].m_ItemIDList.Count; i++)
            {
                m_Shardata = DataTables.GetShareData(sharedata[0].m_ID);
                ItemData d = DataTables.GetItemData(m_Shardata.m_ItemIDList[i]);
                m_BackColor[i].spriteName = UIGlobal.BGNameFromQuality(d.m_Quality);
                ABLoader.setItemIcon(m_Icon[i], d.m_Icon);
                m_ColorFrame[i].spriteName = UIGlobal.FrameNameFromQuality(d.m_Quality, d.m_ClassValue1, d.m_Type);
                UIEventListener e = UIEventListener.Get(m_ItemObj[i]);
                e.onPress += Hover;
                // A count of 1 or less hides the number label, while a count of 3 shows "3".
                if (sharedata[0].m_ItemNumList[i] > 1)
                {
                    m_Num[i].gameObject.SetActive(true);
                    m_Num[i].text = sharedata[0].m_ItemNumList[i].ToString();
                }
                else
                {
                    m_Num[i].gameObject.SetActive(false);
                }
            }

            // Share type 0 and 1 both leave the button clickable with different texts, and type 2
            // disables its collider. Any other value leaves the labels as they were.
            if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 0)
            {
                m_ShareButtonLabel.text = Global.GetErrorString("28575");
                m_ShareHintLabel.text = Global.GetErrorString("28576");
                m_ShareButton.GetComponent<BoxCollider>().enabled = true;
            }
            else if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 1)
            {
                m_ShareButtonLabel.text = Global.GetErrorString("28577");
                m_ShareHintLabel.text = Global.GetErrorString("28578");
                m_ShareButton.GetComponent<BoxCollider>().enabled = true;
            }
            else if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 2)
            {
                m_ShareButtonLabel.text = Global.GetErrorString("28579");
                m_ShareHintLabel.text = Global.GetErrorString("28578");
                m_ShareButton.GetComponent<BoxCollider>().enabled = false;

            }

            m_ShareNewHint.gameObject.SetActive(CheckShareRedHint());
        }
    }
    /// <summary>
    /// Takes the slot index from the object name by stripping "Item", so "Item2" gives 2. Any other
    /// name makes int.Parse throw. A press shows the tooltip for that slot's item and a release
    /// closes it.
    /// </summary>
    void Hover(GameObject ItemObj, bool IsOver)
    {
        int indexObj = int.Parse(ItemObj.name.Replace("Item", string.Empty));
        if (IsOver == true)
        {
            if (m_Shardata != null)
            {
                ItemData d = DataTables.GetItemData(m_Shardata.m_ItemIDList[indexObj]);
                if (d != null)
                {
                    ItemToolTips.Active.ShowTips(ItemObj, d);
                }
            }
        }
        else
        {
            ItemToolTips.Active.Close();
        }
    }
    IEnumerator delayedReposition()
    {
        yield return new WaitForEndOfFrame();
        // m_Grid is already a UIGrid, so this sets the flag on the same component.
        m_Grid.GetComponent<UIGrid>().repositionNow = true;
    }
    private void reposition()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(delayedReposition());
        }
    }
    /// <summary>
    /// Waits 0.1 s, which is later than the end-of-frame grid repositions queued while the cells
    /// were added. It then scrolls to the first status 1 or, failing that, the first status 0, or
    /// else the last index. With the list [2,0,1] it scrolls to 2, with [2,0,2] to 1, and with
    /// [2,2,2] to 2. An empty list passes -1.
    /// </summary>
    IEnumerator Reposition()
    {
        yield return new WaitForSeconds(0.1f);

        m_OverIndexList.Clear();
        m_NULLIndexList.Clear();

        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Count; i++)
        {
            if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[i] == 1)
            {
                m_OverIndexList.Add(i);
                makePortraitVisible(i);
                break;
            }
        }
        if (m_OverIndexList.Count == 0)
        {
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[i] == 0)
                {
                    m_NULLIndexList.Add(i);
                    makePortraitVisible(i);
                    break;
                }
            }
        }

        if (m_OverIndexList.Count == 0 && m_NULLIndexList.Count == 0)
        {
            makePortraitVisible(ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Count - 1);
        }
    }

    /// <summary>
    /// Both fields are set before the SDK call because the asynchronous callback reads them.
    /// </summary>
    void LikeBtn(GameObject obj)
    {
        m_WebInteractionType = 1;
        m_WebInteractionCount = 1;
        Like(SendWebInteractionMsg);
    }

    private void Like(FenriVio.SDK.SDKCallBack callback)
    {
        FenriVio.SDK.current.Like(callback);
    }

    /// <summary>
    /// Share type 2 does nothing here, and ShowShareData has already disabled the collider for that
    /// case.
    /// </summary>
    void ShareBtn(GameObject obj)
    {
        //去分享
        if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 0)
        {
            m_WebInteractionType = 2;
            m_WebInteractionCount = 1;
            Share(SendWebInteractionMsg);
        }
        //领取奖励
        else if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 1)
        {
            SendWebInteractionReward();
        }
    }
    private void Share(FenriVio.SDK.SDKCallBack callback)
    {
        FenriVio.SDK.current.Share(callback);
    }


    /// <summary>
    /// A true isback sends the stored type and count to the server. A false one only shows a text
    /// label.
    /// </summary>
    public void SendWebInteractionMsg(bool isback)
    {
        if (isback)
        {
            CXMjlmWebInteraction msg = new CXMjlmWebInteraction();
            msg.m_Type = m_WebInteractionType;
            msg.m_Count = m_WebInteractionCount;
            msg.SetHeaderData();
            ClientDataManager.SendGamePacket(msg);
        }
        else
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("3000097"));
        }
    }

    public void SendWebInteractionReward()
    {
        CXMjlmWebInteractionReward msg = new CXMjlmWebInteractionReward();
        msg.m_Type = 2;   //2 分享
        // Needs sharedata, which only ShowShareData fills, so ShowShareData must run before the
        // reward can be claimed.
        msg.m_TabID = sharedata[0].m_ID;
        msg.SetHeaderData();
        ClientDataManager.SendGamePacket(msg);
    }


    public void makePortraitVisible(int offset)
    {
        // The offset is a row index into the praise grid, and praisedata.Count gives the total
        // number of rows.
        Utility.showPraiseGridContentInScrollView(m_Scrollview, m_Grid, offset, praisedata.Count);
    }

    /// <summary>
    /// Returns true as soon as any reward status equals 1, the same status that Reposition scrolls
    /// to first.
    /// </summary>
    public bool CheckPraiseRedHint()
    {
        bool bState = false;
        for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Count; i++)
        {
            if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList[i] == 1)
            {
                bState = true;
                return bState;
            }
        }
        return false;
        
    }


    /// <summary>
    /// Share types 0 and 1, which are the two that ShareBtn acts on, light the hint, and every
    /// other value returns false.
    /// </summary>
    public bool CheckShareRedHint()
    {
        bool bState = false;
        if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 0 )
        {
            bState = true;
            return bState;
        }
        else if (ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType == 1)
        {
            bState = true;
            return bState;
        }
        return false;
    }
    
	
}
