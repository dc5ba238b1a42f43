/*
 * Drives a prize-wheel panel. ShowTurnTable fills the slots from the player's turntable data, and
 * the draw button sends a luck request. TurnTableLuck, given the winning slot, item and count,
 * starts a timed spin. The spin is a chain of Invoke calls: SetRotation runs three fast laps, then
 * SetWinningRotation runs the slowing final steps. Both share ItemIndex, TurnNum, the two speeds,
 * MoreTimes and RandTimes. When the pointer stops, the prize popup and an effect prefab appear,
 * the button is re-enabled and a record request is sent; TurnTableRecord renders the sorted,
 * trimmed record list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static ClientDefine;


public class Turn : BasePanel {
	public static Turn Instance;
	public GameObject m_TurnButton;
	public GameObject Select;
	public GameObject m_Checked;
	private TweenRotation mNowTween;

	public GameObject m_GetItemObj;
	public GameObject m_GetItem;
	public UILabel m_GetItemName;
	public UISprite m_GetBackColor;
	public UITexture m_GetIcon;
	public UISprite m_GetColorFrame;
	public UILabel m_GetNum;

	public UILabel m_TurnTableRecord;

	private GameObject item;
	
	public GameObject m_DiamondButton;
	public GameObject m_GetItemClose;
	
	public UILabel m_DiamondNum;
	public UILabel m_ConsumItemNum;

	public UILabel m_drawBtn;
	public UILabel m_Title;
	public UILabel m_RuleBtn;
	public UILabel m_LogBtn;
	public UILabel m_RuleLabel;
	public UILabel m_GetItemTitle;


	public UISprite m_ConsumItem;
	public UILabel m_ConsumNum;
	public UILabel m_FreeLabel;


	//collection
	public GameObject[] m_ItemObj = new GameObject[12];
	public UISprite[] m_BackColor = new UISprite[12];
	public UITexture[] m_Icon = new UITexture[12];
	public UISprite[] m_ColorFrame = new UISprite[12];
	public UILabel[] m_Num = new UILabel[12];

	private int ItemIndex = 0;
	private int TurnNum = 0;
	/// <summary>
	/// Degrees per step; ItemIndex runs 0 to 9, so ten steps make one 360-degree lap.
	/// </summary>
	private float NormalAngle = 36.0f;
	private int TurnMaxNum = 3;				//The number of rotation
	/// <summary>
	/// Slot the spin stops at; SetWinningRotation's stop target is this value plus MoreTimes.
	/// </summary>
	public int GetItemIndex;
	/// <summary>
	/// Delay in seconds between fast-lap steps; set to 0.03 per spin and raised by 0.01 after each
	/// lap.
	/// </summary>
	public float Speed1 = 0f;
	/// <summary>
	/// Delay between final-phase steps; starts at 0.08 and grows as the stop target nears.
	/// </summary>
	public float Speed2 = 0f;
	private int getItemID;
	private int getItemNum;
	/// <summary>
	/// Sent as m_IsAll with the record request; set to 2 once a spin ends.
	/// </summary>
	private int isall;

	/// <summary>
	/// Extra steps added to the stop target: 10 (one more lap) when the winning slot is 5 or lower,
	/// otherwise 0.
	/// </summary>
	private int MoreTimes;
	/// <summary>
	/// Either 1 or 2 per spin, making the slow-down window the last 5 or 6 steps.
	/// </summary>
	private int RandTimes;

    void Awake() 
    {
        // The first instance to wake claims Instance; later instances leave it unchanged.
        if (Instance == null) {
            Instance = this;
        }
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// The draw button only sends the request; the animation itself starts in TurnTableLuck.
		UIEventListener.Get(m_TurnButton).onClick = SendTurnTableLuck;
		UIEventListener.Get(m_DiamondButton).onClick = ResIconClick;
		UIEventListener.Get(m_GetItemClose).onClick = GetItemClose;
		
		m_drawBtn.text = Global.GetErrorString("28732");
		m_Title.text = Global.GetErrorString("28733");
		m_RuleBtn.text = Global.GetErrorString("28630");
		m_LogBtn.text = Global.GetErrorString("28734");
		m_RuleLabel.text = Global.GetErrorString("28735");
		m_GetItemTitle.text = Global.GetErrorString("28736");
	}
	
	//Display the turntable items
    public void ShowTurnTable() 
    {
		ShowConsumItem();

        SMjlmTurnGetItem Turndata = ClientDataManager.CurrNewPlayerData.m_TurnGetItemData;

		List<int> ItemIDList = Turndata.m_ItemIDList;
		List<int> ItemNumList = Turndata.m_ItemNumList;

		// Expects at most 12 entries, the size of the slot arrays. The slot is named with the item
		// ID before the table lookup, so Press can parse it even when the item data is missing.
		for (int i = 0; i < ItemIDList.Count; i++)
		{
			UIEventListener Listener = UIEventListener.Get(m_ItemObj[i]);
			Listener.onPress = Press;
			m_ItemObj[i].name = ItemIDList[i].ToString();
			
			ItemData item = DataTables.GetItemData(ItemIDList[i]);
			if(item == null)
				continue;
			
			m_BackColor[i].spriteName = UIGlobal.BGNameFromQuality(item.m_Quality);
			ABLoader.setItemIcon(m_Icon[i], item.m_Icon);
			m_ColorFrame[i].spriteName = UIGlobal.FrameNameFromQuality(item.m_Quality, item.m_ClassValue1, item.m_Type);
			// ItemNumList is read at the same index as ItemIDList.
			m_Num[i].text = ItemNumList[i].ToString();
		}
    }
	
	//Roulette gifts
	public void TurnTableLuck(int m_Index, int getItemid, int getItemnum)
	{
		ShowConsumItem();
		// The pressed sprite and disabled collider block a new draw until SetWinningRotation
		// restores both.
		m_TurnButton.gameObject.GetComponent<UISprite>().spriteName = "LuckDraw_press";
		m_TurnButton.gameObject.GetComponent<BoxCollider>().enabled = false;
		m_Checked.SetActive(true);
		GetItemIndex = m_Index;
		//Luck Table index
		getItemID = getItemid;
		getItemNum = getItemnum;

		// Per-spin reset; TurnNum and ItemIndex are reset only when the previous spin finishes.
		Speed1 = 0.03f;
		MoreTimes = 0;
		// A roll above 0.5 gives 1, otherwise 2.
		RandTimes = 0.5 < UnityEngine.Random.Range(0f, 1f) ? 1 : 2;
		
		StartSetRotateion();
	}
	
	/// <summary>
	/// Refreshes the cost display and the diamond and ticket counts. The ticket count stays 0 when
	/// the configured item ID has no table entry or the player holds none.
	/// </summary>
	void ShowConsumItem()
	{
		S_Player PlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		SMjlmTurnGetItem Turndata = ClientDataManager.CurrNewPlayerData.m_TurnGetItemData;

   		S_Item item = null;
        ItemData CGameItem = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TurntableItemID);
		int CItemNum = 0;
   		if (CGameItem != null)
   		{
       		item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)CGameItem.m_ID);   
   		}
       	if (item != null) 
		{
			CItemNum = item.m_num;
		}

		// Cost shown: the free label while free draws remain, tickets when none are free and some
		// are held, diamonds when no tickets are held.
		if (Turndata.m_FreeNum > 0) 
		{
			m_ConsumItem.gameObject.SetActive(false);
			m_FreeLabel.gameObject.SetActive(true);
			m_FreeLabel.text = Global.GetErrorString("28738");
		}
		else if (Turndata.m_FreeNum == 0 && CItemNum > 0) 
		{
			m_FreeLabel.gameObject.SetActive(false);
			m_ConsumItem.gameObject.SetActive(true);
			m_ConsumItem.spriteName = "RaffleTickets";
			m_ConsumNum.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TurntableItemNum.ToString();
		}
		else if (CItemNum == 0) 
		{
			m_FreeLabel.gameObject.SetActive(false);
			m_ConsumItem.gameObject.SetActive(true);
			m_ConsumItem.spriteName = "Diamonds";
			m_ConsumNum.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_TurntableDiamond.ToString();
		}

	    // Above 999999 the count is shown in whole units of 10000 with a W suffix, so 1234567
	    // becomes 123W; 999999 itself is shown in full.
	    if (PlayerInfo.m_Diamond > 999999)
		{
			int iShowDiamond = PlayerInfo.m_Diamond / 10000;
			m_DiamondNum.text = iShowDiamond.ToString() + "W";
		}
		else 
		{
			m_DiamondNum.text = PlayerInfo.m_Diamond.ToString();
		}
		m_ConsumItemNum.text = CItemNum.ToString();
	}
	
	/// <summary>
	/// The popup is named and activated before the lookup, so with an unknown ID it shows the
	/// previous visuals.
	/// </summary>
	private void ShowGetItem(int getItemid, int getItemNum)
	{	
		m_GetItem.name = getItemid.ToString();
		UIEventListener Listener = UIEventListener.Get(m_GetItem);
		Listener.onPress = Press;

		m_GetItemObj.gameObject.SetActive(true);

		ItemData item = DataTables.GetItemData(getItemid);
		if(item == null)
			return;

		m_GetItemName.text = Global.GetString(item.m_Name);
		m_GetItemName.color = UIGlobal.colorOfQuality(item.m_Quality);
		m_GetBackColor.spriteName = UIGlobal.BGNameFromQuality(item.m_Quality);
		ABLoader.setItemIcon(m_GetIcon, item.m_Icon);
		m_GetColorFrame.spriteName = UIGlobal.FrameNameFromQuality(item.m_Quality, item.m_ClassValue1, item.m_Type);
		m_GetNum.text = getItemNum.ToString();
	}
	
	
	/// <summary>
	/// Sorts the shared record list newest first, trims it in place to 50 entries and rebuilds the
	/// label.
	/// </summary>
	public void TurnTableRecord()
	{
		SortByLuckTime(ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_m_sRecordList);
		List<SMjlmTurnTableRecrod> tempitem = ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_m_sRecordList;
		int num = ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_m_sRecordList.Count;
		if(num > 50) //max 50
		{
			// Drops every entry after index 49, so the stored list shrinks, not just the display.
			ClientDataManager.CurrNewPlayerData.m_TurnTableRecrodData.m_m_sRecordList.RemoveRange(50,num - 50);
		}
		string message = string.Empty;
		

        for (int i = 0; i < tempitem.Count; i++)
        {
            if (tempitem != null) 
            {
                SMjlmTurnTableRecrod item = tempitem[i];

                ItemData tempItemData = DataTables.GetItemData(item.m_nItemID);
                // A record whose item is not in the table ends the method before the label is
                // assigned, so the label keeps its earlier text.
                if(tempItemData == null)
                    return;
                
                DateTime getTime = Utility.DateTimeFromUnixTime(item.m_nLuckTime);
                // Hours and minutes only, zero-padded, so 9:05 becomes 09:05.
                string Time = (getTime.Hour).ToString("00") + ":" +  (getTime.Minute).ToString("00");
                // NGUI color markup: [66F5FF] colors the player name, and each [-] closes the most
                // recent color.
                message = message + Time + "　[66F5FF]" + item.m_cPlayerName + "[-]" + Global.GetErrorString("28737") + Global.colorQuality(tempItemData.m_Quality) + Global.GetString(tempItemData.m_Name) + "[-]*" + item.m_nItemNum + "。[-]" + "\n";
            }
        }

        m_TurnTableRecord.text = message;
	}
	
	
	//(Close) pops gift information
	void Press(GameObject ItemObj, bool IsOver)
	{
		// The name holds the item ID set by ShowTurnTable or ShowGetItem; a non-numeric name makes
		// int.Parse throw.
		int iItemID = int.Parse(ItemObj.name);
		
		// True on press shows the tooltip; false on release closes it.
		if (IsOver) 
		{
			ItemData data = DataTables.GetItemData(iItemID);
			if(data == null)
				return;
			ItemToolTips.Active.ShowTips(ItemObj, data);
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}
	
	
	//Send to play roulette
	void SendTurnTableLuck(GameObject obj)
	{
		CXMjlmTurnTableLuck CmdLTLuck = new CXMjlmTurnTableLuck();
		CmdLTLuck.SetHeaderData();
		ClientDataManager.SendGamePacket(CmdLTLuck);
	}
	
	//Schedule the next rotation step after Speed1 seconds
	void StartSetRotateion()
	{
		// Invoke finds the method by its name string, so the string must match SetRotation.
		Invoke("SetRotation", Speed1);
	}
	
	//Set The selection of rotation
	void SetRotation()
	{
		// A lap ends when ItemIndex wraps from 9 to 0, so this check always sees ItemIndex 0.
		// Example: GetItemIndex 3 gives MoreTimes 10 and a stop target of 13, while GetItemIndex 7
		// gives a target of 7. Either way the final phase has at least six steps.
		if (TurnNum == TurnMaxNum)
		{
			CancelInvoke("SetRotaion");

			Speed2 = 0.08f;
			if(GetItemIndex - ItemIndex <= 5)
			{
				MoreTimes = 10;
			}
			EndSetRotation();
		}
		else
		{
			// Each step points Select at slot ItemIndex, then advances. Each wrap adds 0.01 s, so
			// the three laps run at 0.03, 0.04 and 0.05 s per step.
			Select.transform.localEulerAngles = new Vector3 (0, 0, - NormalAngle * ItemIndex);
			if (ItemIndex < 9)
			{
				ItemIndex ++;
			}
			else
			{
				ItemIndex = 0;
				Speed1 += 0.01f;
				TurnNum ++;
			}
			StartSetRotateion();
		}
	}
	
	void EndSetRotation()
	{
		Invoke("SetWinningRotation", Speed2);
	}
	
	//The final prize rotation 
	void SetWinningRotation()
	{
		// The angle is written before the increment, so the last angle set is for target minus
		// one. With target 13 the final angle is -432 degrees, which equals -72.
		if (ItemIndex < GetItemIndex + MoreTimes) 
		{
			Select.transform.localEulerAngles = new Vector3 (0, 0, - NormalAngle * ItemIndex);
			ItemIndex ++;

			// Remaining steps after the increment. With RandTimes 1, the delay grows on the last
			// six steps, from 0.08 to 0.38 s.
			if (GetItemIndex + MoreTimes - ItemIndex <= 4 + RandTimes) 
			{
				Speed2 += 0.05f;
			}
			EndSetRotation();
		}
		else if(ItemIndex == GetItemIndex + MoreTimes)
		{
			CancelInvoke("SetWinningRotation");
			// Resets the counters so the next spin starts from slot 0 with zero laps.
			TurnNum = 0;
			ItemIndex = 0;

			GameObject _Prefab = Resources.Load("Special_caidai_170218/special_lihua") as GameObject;
			if (_Prefab != null) 
			{
				// Kept in item so Des can destroy it two seconds later.
				item = GameObject.Instantiate(_Prefab) as GameObject;
			}
			
			m_GetItemObj.gameObject.SetActive(true);
			ShowGetItem(getItemID,getItemNum);
			m_TurnButton.gameObject.GetComponent<UISprite>().spriteName = "LuckDraw_normal";
			m_TurnButton.gameObject.GetComponent<BoxCollider>().enabled = true;
			isall = 2;
			// Requests the record list, with m_IsAll 2, once the prize is shown.
			SendTurnTableRecord();
			Invoke("Des",2.0f);
		}
	}
	
	void Des()
	{
		if (item != null) 
		{
			Destroy(item);
		}
	}
	
	//request for record
	void SendTurnTableRecord()
	{
		CXMjlmTurnTableRecord CmdLTLuck = new CXMjlmTurnTableRecord();
		CmdLTLuck.m_IsAll = isall;
		CmdLTLuck.SetHeaderData();
		ClientDataManager.SendGamePacket(CmdLTLuck);
	}
	
	
	/// <summary>
	/// Bubble sort into descending m_nLuckTime, in place. Each pass carries the next largest time
	/// forward, so 5, 9, 7 becomes 9, 7, 5. Equal times are not swapped.
	/// </summary>
	void SortByLuckTime(List<SMjlmTurnTableRecrod> item)
	{
		if (item.Count < 2)
			return;
		for (int i = 0; i < item.Count; i++)
		{
			for(int j = item.Count - 1; j > 0; j--)
			{
				if(item[j].m_nLuckTime > item[j-1].m_nLuckTime)
				{
					SMjlmTurnTableRecrod temp;
					temp = item[j];
					item[j] = item[j-1];
					item[j-1] = temp;
				}
			}
		}
	}

	void ResIconClick(GameObject clickObj)
	{
		VIPPanel.ShowPanel();
	}
	
	/// <summary>
	/// Hides the popup and selector and turns the selector back to 0 degrees for the next spin.
	/// </summary>
	void GetItemClose(GameObject obj)
	{
		m_GetItemObj.SetActive(false);
		m_Checked.SetActive(false);
		Select.transform.localEulerAngles = new Vector3(0f,0f,0f);
	}
}
