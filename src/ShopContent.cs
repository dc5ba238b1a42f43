/*
 * Drives a shop screen where the player picks one of four chest tiers, sees that tier's price and
 * details, and watches reward cards fly in. Selecting a tier calls setBox, which moves the glow
 * onto that button, stores the tier index in ShopPanel.instance.currentBoxLevel and slides the
 * info panel down. When that slide ends, transitBack builds a BoxData for the stored index and
 * slides the panel back up. BoxData prices a tier from fixed tables, a free-chest item check and
 * any active shop-discount activity. The preview list filters BoxPreviewTable by m_currentBoxType,
 * which is the tier index plus one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopContent : MonoBehaviour
{
	public Transform[] boxTransform;
	public Transform baseTransform;
	public Transform glowTransform;
	public GameObject	rewardCellPrefab;
	public GameObject	rewardBG;
	public UIButton[] boxButtons;
	public UILabel[] PriceLabels;
	public UILabel GoldNumLabel;
	public UILabel DiamondNumLabel;
	public UILabel DropDesc;

	public UILabel m_TitleName;
	public UILabel m_Label_Need;
	public UILabel m_ButtonNames1;
	public UILabel m_ButtonNames2;
	public UILabel m_ButtonNames3;
	public UILabel m_ButtonNames4;


	/// <summary>
	/// ShowBoxPreviewClose parks the preview panel at this Y offset, and ShowBoxPreviewBtn returns
	/// it to the origin.
	/// </summary>
	private const float firstY = 200f;
	private const float yStep = -160f;
	
	public GameObject m_BoxPreviewObj;
	private GameObject m_Prefab;
	public TGScrollView m_scrollView;
	public TGGrid m_Grid;
	public TweenScale m_BoxPreviewPanelTweenScale;
	/// <summary>
	/// Holds the tier index plus one, so 1 to 4. SortBoxPreViewByBoxType matches it against
	/// m_BoxType in BoxPreviewTable.
	/// </summary>
	public int m_currentBoxType = 1;

	public GameObject itemInfoPanel;
	public UILabel name;
	public UILabel desc;
	public UILabel cost;
	public UISprite costIcon;
	public UISprite itemFrame;
	public UISprite itemBG;
	public UITexture itemIcon;
	
	public UISprite FreeGoldChestIcon;
	public UISprite FreeDiamondChestIcon;
	
	

	
	/// <summary>
	/// Reports a free gold chest when the player owns an item with table ID 111. BoxData then
	/// prices tier 0 at zero, and checkFreeChests shows the free badge.
	/// </summary>
	public static bool hasFreeGoldChest()
	{
		ClientDefine.S_Item itemData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(111);
		if(itemData == null)
			return false;
		else
			return true;
	}
	
	
	/// <summary>
	/// Same check for the diamond chest, using table ID 112. It decides whether tier 2 is priced at
	/// zero.
	/// </summary>
	public static bool hasFreeDiamondChest()
	{
		ClientDefine.S_Item itemData = ClientDataManager.CurrNewPlayerData.itemDataFromTableID(112);
		if(itemData == null)
			return false;
		else
			return true;
	}

    public UILabel m_Label;

	public void checkFreeChests()
	{
		FreeGoldChestIcon.gameObject.SetActive(hasFreeGoldChest());
		FreeDiamondChestIcon.gameObject.SetActive(hasFreeDiamondChest());
	}
	
	/// <summary>
	/// Refreshes both free-chest badges and rebuilds the info panel for the tier stored in
	/// ShopPanel.instance.currentBoxLevel.
	/// </summary>
	public void refreshChestCost()
	{
		checkFreeChests();
		showItemInfo(new BoxData(ShopPanel.instance.currentBoxLevel));
	}
	
	/// <summary>
	/// Opens the panel if needed and fills it from a BoxData. A diamond cost type picks the diamond
	/// currency sprite; any other type picks the gold one.
	/// </summary>
	public void showItemInfo(BoxData bd)
	{
		if(!itemInfoPanel.activeSelf)
		{
			itemInfoPanel.SetActive(true);
		}
		name.text = bd.name;
		desc.text = bd.description;
		cost.text = bd.cost.ToString();
		costIcon.spriteName = bd.ct == BoxData.costType.diamond ? "currency_diamond" : "currency_gold";
		itemFrame.spriteName = UIGlobal.FrameNameFromQuality(bd.quality);
		itemBG.spriteName = UIGlobal.BGNameFromQuality(bd.quality);
		ABLoader.setItemIcon(itemIcon, bd.iconName);
	}
	
	/// <summary>
	/// Each select method sets m_currentBoxType to the tier index plus one, so wooden gives 1 and
	/// gold gives 4. Only the gold tier enables DropDesc.
	/// </summary>
	public void selectWooden()
	{
        DropDesc.enabled = false;  //隐藏大宝箱的掉落物品预览
		setBox(0);
		m_currentBoxType = 0;
		++m_currentBoxType;
        m_boxPreView.SetActive(true);
	}

	public void selectIron()
	{
        DropDesc.enabled = false;  //隐藏大宝箱的掉落物品预览
		setBox(1);
		m_currentBoxType = 0;
		m_currentBoxType += 2;
        m_boxPreView.SetActive(true);
	}

	public void selectSilver()
	{
        DropDesc.enabled = false;  //隐藏大宝箱的掉落物品预览
		setBox(2);
		m_currentBoxType = 0;
		m_currentBoxType += 3;
        m_boxPreView.SetActive(true);
	}
	
	public void selectGold()
	{
        DropDesc.enabled = true;  //显示大宝箱的掉落物品预览
		setBox(3);
		m_currentBoxType = 0;
		m_currentBoxType += 4;
        m_boxPreView.SetActive(true);
    }
	
	public void close()
	{
		ShopPanel.instance.onClose();
	}
	
	/// <summary>
	/// The tutorial steps are marked done before the transition check, so they complete even when
	/// this selection is ignored.
	/// </summary>
	void setBox(int i)
    {
        //新手教程
        TutorialManager.finishStep(TutorialManager.E_Name.Once_ReceiveFreeBox, true);
        TutorialManager.finishStep(TutorialManager.E_Name.Once_SelectBox, true);
		
		//if shops transition is still ongoing do not allow open
		if(ShopPanel.instance.transitioning)
			return;
		
		if(!glowTransform.gameObject.activeSelf)
		{
			glowTransform.gameObject.SetActive(true);
		}
		
		
		// transitBack reads this index when the slide finishes, so it must be set before the tween
		// starts.
		ShopPanel.instance.currentBoxLevel = i;
		
		// Reparenting the glow under the chosen button and resetting its local position and scale
		// centres it on that button.
		glowTransform.parent = boxButtons[i].transform;
		glowTransform.localPosition = Vector3.zero;
		glowTransform.localScale = Vector3.one;
		
		// Slides the info panel down to y -480 over one second. iTween then calls transitBack on
		// this object, which refills the panel and slides it back to -320, so the new tier's
		// details appear while the panel is lowered.
		Hashtable args = new Hashtable();
		Vector3 vec = itemInfoPanel.transform.localPosition;
		args["position"] = new Vector3(vec.x, -480, vec.z);
		args["time"] = 1.0f;
		args["islocal"] = true;
		args["oncomplete"] = "transitBack"; 
		args["oncompletetarget"] = this.gameObject; 
		args["easetype"] = iTween.EaseType.easeInOutCubic;
		iTween.MoveTo(itemInfoPanel, args);
	}
	
	public void transitBack()
	{
		showItemInfo(new BoxData(ShopPanel.instance.currentBoxLevel));
		Hashtable args = new Hashtable();
		Vector3 vec = itemInfoPanel.transform.localPosition;
		args["position"] = new Vector3(vec.x, -320, vec.z);
		args["time"] = 1.0f;
		args["islocal"] = true;
		args["easetype"] = iTween.EaseType.easeInOutCubic;
		iTween.MoveTo(itemInfoPanel, args);
	}

	/// <summary>
	/// _singlePosition is where a lone reward lands. cellPositions gives the five landing spots,
	/// used in the same order as the reward list.
	/// </summary>
	private readonly Vector3 _singlePosition = new Vector3(-290, 0, 0);
	private List<Vector3> cellPositions = new List<Vector3> 
	{
		new Vector3(0, 100, 0),
		new Vector3(-290, 150, 0),
		new Vector3(-580, 100, 0),
		new Vector3(-145, -200, 0),
		new Vector3(-435, -200, 0)
	};
	/// <summary>
	/// Cards start at x -290 at this Z depth and then tween to their landing spot.
	/// </summary>
	private readonly float _explosionZStart = 50000;
	public Transform rewardCellContainer;

	/// <summary>
	/// Handles one or five rewards, and itemCounts must be at least as long as itemIds. Any other
	/// count logs an error and shows just the first reward, with count 1 at normal size.
	/// </summary>
	public void showRewards(List<int> itemIds, List<int> itemCounts)
	{
		if(rewardCellPrefab == null)
			rewardCellPrefab = Resources.Load<GameObject>("UI/Shop/ShopResultCell") as GameObject;
		
		if(itemIds.Count == 1)
		{
			// A single reward is drawn 1.3 times larger than each card in a five-reward batch.
			showRewardCell(itemIds[0],_singlePosition,itemCounts[0],1.3f);
		}
		else if (itemIds.Count == 5)
		{	
			int i = 0;
			foreach(int reward in itemIds)
			{
				showRewardCell(reward,cellPositions[i],itemCounts[i],1f);
				i++;
			}
		}
		else
		{
			Debug.LogError("shop scene reward count error: should be 1 or 5, now: " + itemIds.Count);
			Debug.Log("temporary behaviour: show first reward");
			if(itemIds.Count > 0)
				showRewardCell(itemIds[0],_singlePosition);
		}
	}

	public GameObject SwipeFingerHintGameObject;
	bool showingFingerPath;
	
	/// <summary>
	/// Uses the first child of ShopPanel's reward container as the swipe hint when none is
	/// assigned.
	/// </summary>
	void showFingerPath()
	{
		if(SwipeFingerHintGameObject == null)
		{
			SwipeFingerHintGameObject = ShopPanel.instance.rewardCellContainer.transform.GetChild(0).gameObject;
		}
		
		SwipeFingerHintGameObject.SetActive(true);
		showingFingerPath = true;
	}
	
	/// <summary>
	/// Hides the hint once ShopPanel.instance.allCardsFlipped() returns true, and stores
	/// fingerShown in ObscuredPrefs.
	/// </summary>
	public void TryHideFingerPath()
	{
		if(showingFingerPath && ShopPanel.instance.allCardsFlipped())
		{
			SwipeFingerHintGameObject.SetActive(false);
			showingFingerPath = false;
			ObscuredPrefs.SetBool("fingerShown", true);
		}
	}
	
	/// <summary>
	/// Spawns a card under the container, turned 180 degrees about Y and placed at the starting
	/// depth. It then elastic-tweens to localPosition over 0.6 s, and iTween calls initMoveComplete
	/// on the card itself when the move ends.
	/// </summary>
	void showRewardCell(int itemID, Vector3 localPosition, int count = 1, float sizeModifier = 1f){
		GameObject rewardCellGameObject = NGUITools.AddChild(rewardCellContainer.gameObject,rewardCellPrefab);
		
		rewardCellGameObject.transform.Rotate (0, 180, 0);
			
		rewardCellGameObject.transform.localPosition = new Vector3(-290, 0, _explosionZStart);
		rewardCellGameObject.transform.localScale = sizeModifier*Vector3.one;
		
		rewardCellGameObject.GetComponent<ShopCard>().showItem(itemID, count);

		
		// Hover looks up lastRewards at the card's index in m_TipsObj. The two lists line up only
		// if cards are added in reward order.
		UIEventListener listener = UIEventListener.Get(rewardCellGameObject);
		listener.onPress += Hover;
		ShopPanel.instance.m_TipsObj.Add(rewardCellGameObject);
		
		Hashtable args = new Hashtable();
		args["position"] = localPosition;
		args["time"] = 0.6f;
		args["islocal"] = true;
		args["easetype"] = iTween.EaseType.easeOutElastic;
		args["oncomplete"] = "initMoveComplete";
		args["oncompletetarget"] = rewardCellGameObject;
		
		iTween.MoveTo(rewardCellGameObject, args);
	}

	/// <summary>
	/// On press, finds the card's position in m_TipsObj and, if the card is flipped, shows a
	/// tooltip for the reward at that same position. On release, closes the tooltip.
	/// </summary>
	public void Hover(GameObject ObjBtn,bool IsOver)
	{
		if(IsOver)
		{
			int Index = -1;
			foreach(GameObject obj in ShopPanel.instance.m_TipsObj)
			{
				if(ObjBtn == obj)
				{
					Index = ShopPanel.instance.m_TipsObj.IndexOf(obj);
				}
			}
			ShopCard shopcard = ShopPanel.instance.m_TipsObj[Index].GetComponent<ShopCard>();
			if(shopcard.flipped)
			{
				// A reward ID with no item data shows no tooltip.
				ItemData itdata = DataTables.GetItemData(ShopPanel.instance.lastRewards[Index]);
				if (itdata == null)
    			    return;
				ItemToolTips.Active.ShowTips(ShopPanel.instance.m_TipsObj[Index],itdata);		
			}
		}
		else
		{
			ItemToolTips.Active.Close();
		}
	}
	
	
	
	public void hideRewards()
	{
		ShopPanel.instance.hideContents();
	}


    public GameObject m_boxPreView;


	
	// Use this for initialization
	void Start ()
	{
         // Takes the reward container from ShopPanel, refreshes badges, balances and prices, and
         // hides the glow until a tier is chosen. DropDesc stays hidden until the gold tier is
         // selected.
         rewardCellContainer = ShopPanel.instance.rewardCellContainer;
		
		checkFreeChests();
		showCostsAndCurrency();
		
		glowTransform.gameObject.SetActive(false);

		m_TitleName.text = Global.GetErrorString("28047");
		m_ButtonNames1.text = Global.GetErrorString("28048");
		m_ButtonNames2.text = Global.GetErrorString("28049");
		m_ButtonNames3.text = Global.GetErrorString("28050");
		m_ButtonNames4.text = Global.GetErrorString("28051");
		m_Label_Need.text = Global.GetErrorString("28052");
		m_Label.text =Global.GetErrorString("28563");
		if (DropDesc != null)
		{
			DropDesc.enabled = false;
			DropDesc.text = Global.GetErrorString("28267");
		}
	}
	
	/// <summary>
	/// Gold above 999,999 is shown in units of ten thousand with a W suffix and truncated, so
	/// 1,234,567 becomes 123W.
	/// </summary>
	public void showCostsAndCurrency()
	{
		if(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_gold > 999999)
		{
			int tempWgold =(int) (ClientDataManager.CurrNewPlayerData.PlayerInfo.m_gold /10000);
			GoldNumLabel.text = tempWgold.ToString()+"W";
		}
		else
		{
			GoldNumLabel.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_gold.ToString();
		}
						
		
		DiamondNumLabel.text = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond.ToString();
		
		// Price label j shows BoxData(j).cost rounded down after any discount; for example, a 0.85
		// discount on tier 1 shows 4250. BoxData's tables have four entries, so at most four
		// labels can be filled.
		for(int j = 0; j < PriceLabels.Length; j++)
		{
			PriceLabels[j].text = Mathf.FloorToInt(new BoxData(j).cost).ToString();
		}
	}
	
	
	private List<BoxPreviewData> orangedata = new List<BoxPreviewData>();
	private List<BoxPreviewData> purpledata=new List<BoxPreviewData>();
	private List<BoxPreviewData> bluedata=new List<BoxPreviewData>();
	public List<BoxPreviewData> m_boxPreviewData = new List<BoxPreviewData>();
	public List<GameObject> m_boxPreviewObj = new List<GameObject>();
	/// <summary>
	/// Sorts the filtered preview data highest quality first and loads the cell prefab once. TGGrid
	/// then builds one cell per entry through CreateItem; an empty list skips grid setup but still
	/// schedules the reposition.
	/// </summary>
	public void ShowBoxPreviewItemList()
	{
		orangedata.Clear();
		purpledata.Clear();
		bluedata.Clear();
		m_boxPreviewObj.Clear();
		SortByQuality(m_boxPreviewData);
			
		m_Prefab = m_Prefab??(GameObject)Resources.Load ("UI/Shop/BoxPreviewCell");
		
		if(m_boxPreviewData.Count>0)
			m_Grid.InitGrid(m_boxPreviewData.Count,CreateItem);
		repositionList();
	}
	private void repositionList ()
	{
		// Unity cannot start a coroutine on an inactive object, so the reposition is skipped while
		// this object is inactive.
		if ( gameObject.activeSelf )
			StartCoroutine( delayedRepositionList () );
	}
	private IEnumerator delayedRepositionList ()
	{
		// The reposition runs half a second after the grid build, not immediately.
		yield return new WaitForSeconds (.5f);
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}


	/// <summary>
	/// Grid factory that returns null for an index past the data, a null entry, or an item ID with
	/// no item data (that object is destroyed). Each cell is named after its preview row's ID so
	/// ShowLeftItemInfo can parse it back.
	/// </summary>
	private Transform CreateItem(int index)
	{
		if(m_boxPreviewData.Count<=index)
			return null;
		BoxPreviewData data = m_boxPreviewData[index];
		if(data == null)
			return null;
		GameObject obj = (GameObject)GameObject.Instantiate(m_Prefab);
		obj.name = data.m_ID.ToString();
		
        BoxPreviewItem item = obj.GetComponent<BoxPreviewItem>();
		m_boxPreviewObj.Add(obj);
		ItemData itembase = DataTables.GetItemData(data.m_ItemID);
		if(itembase == null)
		{
			Destroy (obj);
			return null;
		}
		
		ABLoader.setItemIcon(item.m_Icon, itembase.m_Icon);
		item.Name.text = Global.GetString(itembase.m_Name);
		item.Name.color = Global.colorOfQuality(itembase.m_Quality);
        item.m_Frame.spriteName = MailCell.frameNameFromQuality(itembase.m_Quality, itembase.m_ClassValue1, itembase.m_Type); ;
        item.m_IconBg.spriteName = UIGlobal.BGNameFromQuality(itembase.m_Quality);
			

        UIEventListener.Get(obj.gameObject).onClick = ShowLeftItemInfo;
		return obj.transform;
	}
	/// <summary>
	/// Rebuilds m_boxPreviewData from the BoxPreviewTable rows whose m_BoxType equals
	/// m_currentBoxType, keeping table order.
	/// </summary>
	private void SortBoxPreViewByBoxType()
	{
		m_boxPreviewData.Clear();
		for(int i=0;i<DataTables.BoxPreviewTable.Count;i++)
		{
			if(DataTables.BoxPreviewTable[i].m_BoxType==m_currentBoxType)
				m_boxPreviewData.Add(DataTables.BoxPreviewTable[i]);
		}
	}
	
	
	/// <summary>
	/// In-place bubble sort, highest m_Quality first. The strict comparison keeps equal-quality
	/// rows in their original order, so qualities 3,5,3 become 5,3,3.
	/// </summary>
	private void SortByQuality(List<BoxPreviewData> item)
	{
		if(item.Count>=2)
		{
			for(int k = 0;k<item.Count;k++)
			{
				for(int i = item.Count -1;i>0;i--)
				{
					if (item[i].m_Quality>item[i-1].m_Quality)
					{
						BoxPreviewData temp = item[i];
						item[i] = item[i-1];
						item[i-1] = temp;
					}
				}
			}
		}
	}
		
	private void ShowLeftItemInfo(GameObject obj)
	{
		
		int itempreviewid = 0;
		// Reads back the preview ID that CreateItem wrote into the cell's name.
		itempreviewid = int.Parse(obj.name);
		if(LeftItemInfo.Active)
		{
			LeftItemInfo.Active.ShowLeftItemInfo(itempreviewid);
		}	
	}

    public int m_currentId = 0;
	/// <summary>
	/// Opens the preview by moving its panel to the origin after refreshing its contents.
	/// </summary>
	public void ShowBoxPreviewBtn()
	{	
		RefreshBoxPreviewItem(); 
		m_BoxPreviewObj.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Reads the first preview row directly, so at least one row must exist for the current box
	/// type. That row's ID is what LeftItemInfo shows by default.
	/// </summary>
	public void RefreshBoxPreviewItem()
	{
		SortBoxPreViewByBoxType();
        m_currentId = m_boxPreviewData[0].m_ID;

		ShowBoxPreviewItemList();

		if(LeftItemInfo.Active != null)
		{
		    LeftItemInfo.Active.ShowLeftItemInfo(m_boxPreviewData[0].m_ID);
		}	
		
	}

	public void ShowBoxPreviewClose()
	{
        m_BoxPreviewObj.transform.localPosition = new Vector3(0, firstY, 0);
	}
}

/// <summary>
/// Price and display data for one chest tier. The offset 0 to 3 indexes parallel static tables.
/// </summary>
public class BoxData
{
	public float cost;
	public string name;
	public costType ct;
	public string description;
	public string iconName;
	public int quality;
	public enum costType
	{
		gold,
		diamond
	}

	public static List<string> names = new List<string>
	{
		{Global.GetErrorString("3000082")},
		{Global.GetErrorString("3000083")},
		{Global.GetErrorString("3000084")},
        { Global.GetErrorString("3000085") },
	};
	
	public static List<string> descriptions = new List<string> 
	{
		{Global.GetErrorString("3000086")},
		{Global.GetErrorString("3000087")},
		{Global.GetErrorString("3000088")},
		{ Global.GetErrorString("3000089") },
	};
	
	public static List<int> costTypes = new List<int>
	{
		(int)BoxData.costType.gold,
		(int)BoxData.costType.gold,
		(int)BoxData.costType.diamond,
		(int)BoxData.costType.diamond,
	};
	
	public static List<int> qualities = new List<int>
	{
		2,
		2,
		3, 
		3,
	};
	
	public static List<int> costs = new List<int>
	{
		1000,
		5000,
		250,
		1200
	};
	
	public static List<string> iconIDs = new List<string>
	{
		"Item_yaoshui1",
		"Item_yaoshui2",
		"Item_shu2",
		"Item_shu3"
	};
	
	
	/// <summary>
	/// Scans at most MJLM_PLAYER_ACTIVITY_MAXNUM activities and uses the first EACT_DISCOUNT_SHOP
	/// trigger it finds. That trigger's first value multiplies the price, so 0.8 turns tier 3's
	/// 1200 into 960.
	/// </summary>
	public BoxData(int offset)
	{
        float fShopDiscount = 0.0f;
        bool bResult = false;

	    for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_nActivityNum
		    && i < ClientDefine.MJLM_PLAYER_ACTIVITY_MAXNUM; ++i)
	    {
		    if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData != null
			    && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData.Count > 0)
		    {
				for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData.Count; ++j)
				{
					if (ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData[j].m_nTriggerType == (int)EM_ActivityTriggerType.EACT_DISCOUNT_SHOP)
					{
						fShopDiscount = (float)ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[i].m_aTriggerData[j].m_fTriggerValue1;
						bResult = true;
						break;
					}
				}

				if (bResult == true)
				{
					break;
				}
		    }
	    }//end of for

        // Tiers 1 and 3 always take their table price. Tier 0 is free with item 111 and tier 2
        // with item 112, and a free tier stays 0 after any discount.
        if (offset == 1 || offset == 3)
        {
            cost = costs[offset];
            if (bResult)
            {
                cost *= fShopDiscount;
            }
		}
        else if (offset == 0)
        {
            cost = ShopContent.hasFreeGoldChest()? 0: costs[offset];
            if (bResult)
            {
                cost *= fShopDiscount;
            }
        }
        else if (offset == 2)
        {
            cost = ShopContent.hasFreeDiamondChest()? 0:costs[offset];
            if (bResult)
            {
                cost *= fShopDiscount;
            }
        }

		ct = (costType)costTypes[offset];
		name = names[offset];
		description = descriptions[offset];
		iconName = iconIDs[offset];
		quality = qualities[offset];
	}
}
