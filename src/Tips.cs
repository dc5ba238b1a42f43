/*
 * Shows a detail popup for one bag item and routes its buttons to the matching action. Open fills
 * the labels from the item table and the owned stack. Use branches on the item's table ID, class
 * ID and owned count, and then sends a use packet directly, opens another panel (shop, drop
 * source, level-up, quantity input) or shows a message. When the UseItem quantity panel is opened,
 * m_buttonType records whether it was for using or selling, so SetTitle and SendMessage later pick
 * the title and the packet. Close plays the scale tween backwards and starts a two-stage timer
 * that Update runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tips : MonoBehaviour
{

	public UISprite BackColor;
	public UITexture Icon;
	public UISprite ColorFrame;
	public UILabel Num;
	public UILabel NameLabel;
	public UILabel DesLabel;
	
	public TweenPosition MainTween;
	public TweenAlpha m_Alpha;
	
	public GameObject m_Use;
	public GameObject m_Decompose;
	public GameObject m_Sell;
	
	/// <summary>
	/// Timer flags that Update drives after Close: b_ResetTipsPosition runs first, then hands over
	/// to b_ResetAlpha.
	/// </summary>
	public bool b_ResetTipsPosition = false;
	public bool b_ResetAlpha = false;
	[HideInInspector]
	public ClientDefine.S_Item m_itemData;
	
	/// <summary>
	/// Countdown seconds for the two stages; Close and ResetTipsPosition reset them to 0.3.
	/// </summary>
	public float m_ResetTime = 0.3f;
	public float m_AlphaTime = 0.3f;
	
	public TweenScale MainScale;

    public UILabel UseAndCombine;
	
	public UILabel m_UseLabel;
	public UILabel m_DecomposeLabel;
	public UILabel m_NumLabel;
	
	/// <summary>
	/// Use and Sell map to 0 and 1 and Decompose to 2, and UseItem is another name for Use, so
	/// SendMessage's check for 0 means Use.
	/// </summary>
	public enum ButtonType
	{
		None = -1,
		Use,
		Sell,
		Decompose,
		UseItem = Use,
	}
	
	/// <summary>
	/// Use, Sell and Decompose set it before opening another panel; SetTitle and SendMessage read
	/// it later. Nothing here sets it back to None, so it keeps the last button pressed.
	/// </summary>
	public ButtonType m_buttonType = ButtonType.None;
	
	static public Tips _Active = null;
	
	/// <summary>
	/// Lazy accessor: builds the panel from the prefab path when no instance has registered, and
	/// returns whatever _Active holds afterwards.
	/// </summary>
	static public Tips Active
	{
		get
		{
			if(_Active == null)
			{
				UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/Tips");
			}
			return _Active;
		}
	}
	
	/// <summary>
	/// Only the first instance registers as _Active.
	/// </summary>
	void Awake()
	{
		if(_Active == null)
		{
			_Active = this;	
		}
	}

	// Use this for initialization
	void Start ()
	{
		// m_Decompose and m_Sell both go to Sell, which picks the atlas decompose panel or the
		// sell panel by class ID.
		UIEventListener.Get(m_Use).onClick = Use;
		UIEventListener.Get(m_Decompose).onClick = Sell;
		UIEventListener.Get(m_Sell).onClick = 	Sell;
		
		m_UseLabel.text = Global.GetErrorString("28013");
		m_DecomposeLabel.text = Global.GetErrorString("28013");
		m_NumLabel.text = Global.GetErrorString("28014");

        // If RefreshUI ran before Start, the class 9999 caption is applied here too; RefreshUI
        // also sets it again on every refresh.
        if (m_itemData != null && m_itemData.m_data.m_ClassID == 9999)
        {
            m_DecomposeLabel.text = Global.GetErrorString("3000077");
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each stage counts its timer down by frame time and flips the flags when it reaches zero.
		// After Close, about 0.3 seconds pass before the alpha stage starts and 0.3 more before it
		// ends.
		if(b_ResetTipsPosition == true)
		{
            m_ResetTime -= Time.deltaTime;
            if (m_ResetTime <= 0.0f)
            {
                ResetTipsPosition();
            }
		}
		
		if(b_ResetAlpha == true)
		{
            m_AlphaTime -= Time.deltaTime;
            if (m_AlphaTime <= 0.0f)
            {
                ResetTipsAlpha();
            }
		}
	}
	
	/// <summary>
	/// Ends the first stage and starts the second with a fresh 0.3-second timer; neither stage
	/// changes any widget here.
	/// </summary>
	void ResetTipsPosition()
	{
        b_ResetTipsPosition = false;
        b_ResetAlpha = true;
        m_AlphaTime = 0.3f;
	}
	
	void ResetTipsAlpha()
	{
		b_ResetAlpha = false;
	}
	
	/// <summary>
	/// Shows the bag object on the main city scene when one exists, turns on the shared background,
	/// plays the scale tween forward, then fills the panel from the item.
	/// </summary>
	public void Open(ClientDefine.S_Item itemData)
	{
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(true);
        }
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
		this.MainScale.gameObject.SetActive(true);
		TweenScale MainScale = this.MainScale.gameObject.GetComponent<TweenScale>();
		MainScale.enabled = true;
		MainScale.PlayForward();
		RefreshUI(itemData);
	}
	
	public void BackGroundonClick()
	{
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);
	}
	
	/// <summary>
	/// Plays the open tween backwards instead of deactivating the window, then starts the Update
	/// timers.
	/// </summary>
	public void Close()
	{
		TweenScale MainScale = this.MainScale.gameObject.GetComponent<TweenScale>();
		MainScale.enabled = true;
		MainScale.PlayReverse();
		
		m_ResetTime = 0.3f;
		b_ResetTipsPosition = true;
	}
	public void SetCloseBackGround()
	{
		NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, false);
	}
	
	/// <summary>
	/// A null item or a missing table row leaves the panel and m_itemData as they were.
	/// </summary>
	public void RefreshUI(ClientDefine.S_Item itemData)
	{
		if(itemData == null)
		{
			return ;	
		}
		
		ItemData MyItemData = DataTables.GetItemData(itemData.m_tableID);
		if(MyItemData == null)
		{
			return ;	
		}

		// The use caption depends on the class ID. Class 601 reads 28015 while fewer are owned
		// than the instance's m_ClassValue1, and 3000071 otherwise; class 901 also reads 3000071,
		// and every other class reads 3000072.
		if (MyItemData.m_ClassID == 601)
		{
			if (itemData.m_data.m_ClassValue1 > itemData.m_num)
			{
				UseAndCombine.text = Global.GetErrorString("28015");
			}
			else
			{
				UseAndCombine.text = Global.GetErrorString("3000071");
			}
		}
        else if(MyItemData.m_ClassID == 901)
        {
			UseAndCombine.text = Global.GetErrorString("3000071");
		}	
		else
		{
			UseAndCombine.text = Global.GetErrorString("3000072");
		}
        
		
		m_itemData = itemData;
		// Class 9999 relabels the decompose button, matching Sell, which sends that class to
		// RoleAtlasDecompose.
		m_DecomposeLabel.text = Global.GetErrorString(MyItemData.m_ClassID == 9999 ? "3000077" : "28013");
		Bag.Active.SelectButton();
		//根据Quality切背景颜色
		BackColor.spriteName = UIGlobal.BGNameFromQuality(MyItemData.m_Quality);
		ColorFrame.spriteName = MailCell.frameNameFromQuality(MyItemData.m_Quality,MyItemData.m_ClassValue1,MyItemData.m_Type);
		ABLoader.setItemIcon(Icon, MyItemData.m_Icon);
		NameLabel.text = Global.GetString(MyItemData.m_Name);
		NameLabel.color = Global.colorOfQuality(MyItemData.m_Quality);
		Num.text = itemData.m_num.ToString();
		
		DesLabel.text = Global.GetString(MyItemData.m_Explain);
	}

    /// <summary>
    /// Returns true only for a class 601 item whose owned count is below the table's m_ClassValue1.
    /// Every other case returns false, including a null item or a missing row.
    /// </summary>
    public bool ShouldCloseTips(ClientDefine.S_Item itemData)
    {
        if (itemData == null)
        {
            return false;
        }

        ItemData MyItemData = DataTables.GetItemData(itemData.m_tableID);
        if (MyItemData == null)
        {
            return false;
        }
        
        if(MyItemData.m_ClassID == 601)
        {
            if(itemData.m_num < MyItemData.m_ClassValue1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        return false;
    }

	/// <summary>
	/// Opens panel 10 and requests shop type 0 with a CXMjlmShopInfo packet; without a
	/// UIPanelManager nothing happens.
	/// </summary>
	void EnterShop()
	{
        if ((bool)UIPanelManager.Active)
        {
            UIPanelManager.Active.createPanel(10);
            SecretShop.Active.m_ShopType = 0;
            CXMjlmShopInfo pak = new CXMjlmShopInfo();
            pak.m_ShopType = SecretShop.Active.m_ShopType;
            pak.SetHeaderData();
            ClientDataManager.SendGamePacket(pak);
        }
	}

	/// <summary>
	/// Branches first on the player's shop-refresh item ID, then on whether one item or more is
	/// owned, then on class ID or table ID. With one or none owned, most classes send CXMjlmUseItem
	/// at once; with more, classes not handled earlier open the UseItem quantity panel.
	/// </summary>
	void Use(GameObject use)
	{
		m_buttonType = ButtonType.Use;
		
		ItemData itemData = DataTables.GetItemData(m_itemData.m_tableID);
		if (itemData.m_ID == ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefreshShopItemID)
		{
			Close();
			UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
			if ((bool)UIPanelManager.Active)
			{
				UIPanelManager.Active.CloseCurrPanel();
				EnterShop();
			}
		}
		else if (m_itemData.m_num <= 1)
		{		
			// With a count of one or less, classes 601 and 901 send at most the table's
			// m_ClassValue1, classes 102 and 801 send 1, and the fallback sends the whole count.
			if(itemData.m_ClassID == 601) 
			{
				if(m_itemData.m_num >= m_itemData.m_data.m_ClassValue1)
				{
                CXMjlmUseItem pak = new CXMjlmUseItem();
                pak.ItemID = m_itemData.m_itemGuid;
                    // Num is the smaller of the owned count and the table's m_ClassValue1: owning
                    // 3 with an m_ClassValue1 of 5 sends 3.
                    if (m_itemData.m_num >= itemData.m_ClassValue1)
                        pak.Num = itemData.m_ClassValue1;
                    else
                        pak.Num = m_itemData.m_num;

					pak.HeroID = 0;
					pak.SetHeaderData();
					ClientDataManager.SendGamePacket(pak);
				}
				else
				{
					// When too few are owned, the drop source panel for this item opens and the
					// tips close.
					UIInstanceItemDrop.Active.OpenInstanceItemDropFromBag(m_itemData.m_data.m_ID);
					UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
					Close();
				}
			}
			else if(itemData.m_ClassID == 901)
			{
                CXMjlmUseItem pak = new CXMjlmUseItem();
                pak.ItemID = m_itemData.m_itemGuid;
                if (m_itemData.m_num >= itemData.m_ClassValue1)
                    pak.Num = itemData.m_ClassValue1;
                else
                    pak.Num = m_itemData.m_num;
				
				pak.HeroID = 0;
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
			else if (itemData.m_ClassID == 102 || itemData.m_ClassID == 801)
			{
				CXMjlmUseItem pak = new CXMjlmUseItem();
				pak.ItemID = m_itemData.m_itemGuid;
					
				pak.Num = 1;
				pak.HeroID = 0;
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
			else if(itemData.m_ClassID == 802)
			{
				// Class 802 uses the choose packet, with IsChoose 0 and no target.
				CXMjlmUseItemChoose pak = new CXMjlmUseItemChoose();
				pak.ItemID = m_itemData.m_itemGuid;
				pak.IsChoose = 0;
				pak.TargetID = 0;
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
			else if(itemData.m_ClassID == 701)
			{
				RoleLevelUp.Active.Open(m_itemData);
				Close();
			}
			else
			{
				CXMjlmUseItem pak = new CXMjlmUseItem();
				pak.ItemID = m_itemData.m_itemGuid;
				pak.Num = m_itemData.m_num;
				pak.HeroID = 0;
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
		}
		else//打开输入界面
		{
			// With more than one owned, the handling for 601, 102, 801 and 802 is the same as
			// above. This branch adds a quality check for 901, special cases for items 808 and
			// 811, and the quantity panel.
			if(itemData.m_ClassID == 601)
			{
				if(m_itemData.m_num >= m_itemData.m_data.m_ClassValue1)// m_data.m_ClassValue1 宝箱获得凡晶所需的钥匙数量
				{
					CXMjlmUseItem pak = new CXMjlmUseItem();
                    pak.ItemID = m_itemData.m_itemGuid;
					if (m_itemData.m_num >= itemData.m_ClassValue1)
						pak.Num = itemData.m_ClassValue1;
					else
						pak.Num = m_itemData.m_num;
					
					pak.HeroID = 0;
					pak.SetHeaderData();
					ClientDataManager.SendGamePacket(pak);
				}
				else
				{
                    UIInstanceItemDrop.Active.OpenInstanceItemDropFromBag(m_itemData.m_data.m_ID);
                    UIBagFuntionClick.Active.BackGround.gameObject.SetActive(false);
                    Close();
				}
			}
			//魔晶
			else if(itemData.m_ClassID == 901)
			{
				
                // Class 901 items of quality 5 or above are refused with message 27089, and
                // nothing is sent.
                if (itemData.m_Quality >= 5)
                {
                    TextLabel.Active.getTextLabel("27089");
                    return;
                }

                 CXMjlmUseItem pak = new CXMjlmUseItem();
                    pak.ItemID = m_itemData.m_itemGuid;
                    if (m_itemData.m_num >= itemData.m_ClassValue1)
                        pak.Num = itemData.m_ClassValue1;
                    else
                        pak.Num = m_itemData.m_num;

                    pak.HeroID = 0;
                    pak.SetHeaderData();
                    ClientDataManager.SendGamePacket(pak);
			}
			else if (itemData.m_ClassID == 102 || itemData.m_ClassID == 801)
			{
				CXMjlmUseItem pak = new CXMjlmUseItem();
				pak.ItemID = m_itemData.m_itemGuid;
				
				pak.Num = 1;
				pak.HeroID = 0;
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
            else if (itemData.m_ID == 808)
            {
                // Item 808 returns without action when Global.LevelAndPass is true for the
                // player's hero debris level and refine pass. Otherwise it closes the current
                // panel and the tips and opens shop type 4.
                if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_HeroDebrisLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_RefinePass) == true)
                {
                    return;
                }

                if ((bool)UIPanelManager.Active)
                {
                    UIPanelManager.Active.CloseCurrPanel();
                }
                Close();
                BackGroundonClick();
                // The shop request is sent only when panel 10 actually opens, and
                // b_IsCanDestryQuestAndTalk is set on the shop before the request.
                if ((bool)UIPanelManager.Active && UIPanelManager.Active.OpenPanel(10) == true)
                {
                    UIMainCity.Active.HideButtonList();
                    if (SecretShop.Active != null)
                    {
                        SecretShop.Active.m_ShopType = 4;
                        SecretShop.Active.b_IsCanDestryQuestAndTalk = true;
                    }
                    
                    CXMjlmShopInfo pak = new CXMjlmShopInfo();
                    pak.m_ShopType = 4;
                    pak.SetHeaderData();
                    ClientDataManager.SendGamePacket(pak);
                }
            }
			else if(itemData.m_ClassID == 802)
			{
				CXMjlmUseItemChoose pak = new CXMjlmUseItemChoose();
				pak.ItemID = m_itemData.m_itemGuid;
				pak.IsChoose = 0;
				pak.TargetID = 0;
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
			else if (itemData.m_ID == 811)
			{
				// Item 811 acts only when ClientDefine.m_IsOpen is 1; otherwise it shows message
				// 27081.
				if (ClientDefine.m_IsOpen == 1)
				{
					if ((bool)UIPanelManager.Active)
					{
						UIPanelManager.Active.CloseCurrPanel();
					}
					Close();
					BackGroundonClick();
					if (UIMainCity.Active != null)
					{
						UIMainCity.Active.GetTurn();
					}
				}
				else
				{
					TextLabel.Active.getTextLabel("27081");
				}
			}

            else
            {
                
                // Class 701 opens the role level-up panel, and every other class opens the UseItem
                // quantity panel; the tips close in both cases.
                if (itemData.m_ClassID == 701)
                {
                    RoleLevelUp.Active.Open(m_itemData);
                }
                else
                {
                    UseItem.Active.Open(m_itemData);
                }
                Close();
                
            }
		}
	}
	
	/// <summary>
	/// Sets Decompose mode and hands the item to EquipDecompose before closing.
	/// </summary>
	void Decompose(GameObject compose)
	{
		m_buttonType = ButtonType.Decompose ;
		EquipDecompose.Active.Open(m_itemData);
		Close();
	}
	
	/// <summary>
	/// Class 9999 items go to RoleAtlasDecompose without changing m_buttonType. All others set Sell
	/// and open UseItem, so SetTitle and SendMessage take the sell path.
	/// </summary>
	void Sell(GameObject sell)
	{
        ItemData itemData = DataTables.GetItemData(m_itemData.m_tableID);
        if (itemData.m_ClassID == 9999)
        {
            RoleAtlasDecompose.Active.Open(m_itemData);
            Close();
        }
        else
        {
            m_buttonType = ButtonType.Sell;
            UseItem.Active.Open(m_itemData);
            Close();
        }
	}
	
	/// <summary>
	/// Only Use and Sell set a title; Decompose and None leave UseItem's title unchanged.
	/// </summary>
	public void SetTitle()
	{
		switch(m_buttonType)
		{
		case ButtonType.Use:
            UseItem.Active.TitleLabel.text = Global.GetErrorString("3000073");
			break;
		case ButtonType.Sell:
			UseItem.Active.TitleLabel.text = Global.GetErrorString("3000074");
			break;
		}
	}
	
	/// <summary>
	/// Acts only for Use or Sell. It looks the item up again by GUID in the current player data, so
	/// a stack that has gone away shows message 27085 instead of a packet being sent. The count
	/// comes from parsing UseItem's Num label.
	/// </summary>
	public void SendMessage()
	{
		if ((int)m_buttonType == 0 || m_buttonType == ButtonType.Sell)
		{
			NewPlayerData sPlayerData = ClientDataManager.CurrNewPlayerData;
			if (sPlayerData == null || m_itemData == null)
			{
				return;
			}
			ClientDefine.S_Item temp = sPlayerData.itemDataFromGuid(m_itemData.m_itemGuid);
			if (temp == null)
			{
				if ((bool)TextLabel.Active)
				{
					TextLabel.Active.getTextLabel("27085");
				}
				return;
			}
			if ((int)m_buttonType == 0)
			{
				ItemData itemData = DataTables.GetItemData(temp.m_tableID);
				if (itemData == null)
				{
					return;
				}
				CXMjlmUseItem pak = new CXMjlmUseItem();
				pak.ItemID = m_itemData.m_itemGuid;
				pak.Num = int.Parse(UseItem.Active.Num.text);
				// For class 701 the hero ID is the m_objID of the role at RoleLevelUp's current
				// index in the player's role list.
				if (itemData.m_ClassID == 701)
				{
					List<ClientDefine.S_Role> MyRoleList = ClientDataManager.CurrNewPlayerData.m_sRoleList;
					pak.HeroID = (uint)MyRoleList[RoleLevelUp.Active.m_CurrentIndex].m_objID;
				}
				else
				{
					pak.HeroID = 0;
				}
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
			else
			{
				CXMjlmSaleItem pak = new CXMjlmSaleItem();
				pak.ItemID = m_itemData.m_itemGuid;
				pak.Num =  int.Parse(UseItem.Active.Num.text);
				pak.SetHeaderData();
				ClientDataManager.SendGamePacket(pak);
			}
		}
	}

    /// <summary>
    /// Shows a table item that is not tied to an owned stack. It fills only the visual fields,
    /// leaves Num and m_itemData untouched, and hides all three action buttons.
    /// </summary>
    public void OpenTips(ItemData itemData)
    {
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
        this.MainScale.gameObject.SetActive(true);
        TweenScale MainScale = this.MainScale.gameObject.GetComponent<TweenScale>();
        MainScale.enabled = true;
        MainScale.PlayForward();
        RefreshTipsUI(itemData);
    }

    void RefreshTipsUI(ItemData itemData)
    {
        BackColor.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
        ColorFrame.spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
        ABLoader.setItemIcon(Icon, itemData.m_Icon);
        NameLabel.text = Global.GetString(itemData.m_Name);
        NameLabel.color = Global.colorOfQuality(itemData.m_Quality);
        DesLabel.text = Global.GetString(itemData.m_Explain);

        m_Use.SetActive(false);
        m_Decompose.SetActive(false);
        m_Sell.SetActive(false);

    }
}
