/*
 * Renders one activity task as a row: a title with progress, an optional price block, up to five
 * reward slots and a status stamp label. RefreshUI reads the task from
 * ClientDataManager.CurrNewPlayerData.m_AllActivityData and picks the title and price layout from
 * the activity's m_IsSale value. It then fills each reward slot from parallel ID and count lists
 * and caches the task in m_ActivityTask. Press reads that cached task to show an item tooltip, and
 * it can only fire once RefreshUI has hooked the slot listeners. Start sets the description labels
 * from the activity selected in Activities.Active, not from the indices later passed to RefreshUI.
 */
using UnityEngine;

public class ActivitiesAwardsCell : MonoBehaviour 
{
	public UILabel YinZhangLabel;
	public GameObject m_Price;
	public UILabel m_Old;
	public UILabel m_Current;
	public UILabel m_nTitle;

	public UILabel m_OldDes;
	public UILabel m_NewDes;

    public UISprite m_OldObj;
    public UISprite m_NewObj;

	/// <summary>
	/// The five slot arrays are parallel. RefreshUI uses reward position i as the index into each
	/// one, and Press recovers i from the slot object's name, so element i of every array must
	/// belong to the same slot.
	/// </summary>
	public GameObject[] m_ItemObj = new GameObject[5];		// 奖励物品
	public UISprite[] m_BackColor = new UISprite[5];
	public UITexture[] m_Icon = new UITexture[5];
	public UISprite[] m_ColorFrame = new UISprite[5];
	public UILabel[] m_Num = new UILabel[5];
	/// <summary>
	/// Set by RefreshUI; Press looks up reward IDs in it by slot index.
	/// </summary>
	private ClientDefine.S_ActivityTask m_ActivityTask;

	//------------------------------------------------------------------------------------//
	public static ActivitiesAwardsCell Active = null;           // 一个静态的该实例，以方便其它类的调用
	void Awake()                                                // Unity系统中的一个方法，每当该游戏对象被初始化
	{
		// Only the first instance to wake registers itself; later instances leave Active pointing
		// at the first.
		if (Active == null)
		{
            	Active = this;
		}
		
	}
	// Use this for initialization
	void Start () {
		// Sale types 2, 3 and 5 show a single description and hide the row holding the old
		// description; all other values show both.
		if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[Activities.Active.m_CurrentActivityIndex].m_IsSale == 2
		    || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[Activities.Active.m_CurrentActivityIndex].m_IsSale == 3
		    || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[Activities.Active.m_CurrentActivityIndex].m_IsSale == 5){
			m_OldDes.transform.parent.gameObject.SetActive(false);
			m_NewDes.text = Global.GetErrorString("28287");
		}else{
			m_OldDes.transform.parent.gameObject.SetActive(true);
			m_OldDes.text = Global.GetErrorString("28045");
			m_NewDes.text = Global.GetErrorString("28046");
		}
	}
	
	public void RefreshUI(int ActivityIndex,int TaskIndex)
	{
		if( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 2
		   || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 3
		   || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 5 )
        {
            // SpName does not depend on i, so the loop has the effect of one assignment when the
            // reward-count list is non-empty and of none when it is empty.
            for(int i = 0; i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_RawardDataNum.Count; ++i )
            {
                string SpName = UIGlobal.GetCurrentType( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nRawardType );
                {
                    m_OldObj.spriteName = SpName;
                    m_NewObj.spriteName = SpName;
                }
            }
            
            // Example: title "Pack", tempPlus 3 and old price 10 give "Pack(" + text 28304 +
            // "3/10)".
            int tempPlus = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskOverReality1;
            m_nTitle.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_szTaskTitle
                +"(" + Global.GetErrorString("28304") + tempPlus.ToString() + "/" + ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nOldPrice.ToString()+ ")";
        }
        else if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 4)
        {
            m_nTitle.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_szTaskTitle;
        }
        else
        {
            // A negative progress value drops the counter: progress 2 of 5 shows "Title(2/5)",
            // while -1 shows just "Title".
            if ( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskOverReality1 >= 0 )
            {
                m_nTitle.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_szTaskTitle
                    +"(" + ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskOverReality1.ToString() + "/"+ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskOverParam1.ToString()+")";
            }
            else
            {
                m_nTitle.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_szTaskTitle;
            }
        }
        
		m_ActivityTask = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex];
		// The price block is recomputed on every reward pass with the same result. With an empty
		// reward list neither the price nor any slot is touched, so they keep whatever the
		// previous refresh set.
		for(int i = 0;i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_RawardDataID.Count;i++){
			if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 0)
			{
				// Sale types 0 and 4 hide the price block entirely.
				m_Price.SetActive(false);
			}else if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 4)
			{
				m_Price.SetActive(false);
			}
			else
			{
				m_Price.SetActive(true);
			    if( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 2
                   || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 3
			       || ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 5 )
                {
                    for(int j = 0; j < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_RawardDataNum.Count; ++j )
                    {
                        string SpName = UIGlobal.GetCurrentType( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nRawardType );
                        {
                            m_OldObj.spriteName = SpName;
                            m_NewObj.spriteName = SpName;
                        }
                    }
                    
                    int tempPlus = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskOverReality1;
                    // The base is the current price, not the old one, and m_Old is left unchanged
                    // in this branch.
                    int tempOld = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nCurrentPrice;
                    float tempFloat = 0;
                    if( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 3 )
                    {
                        tempFloat = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ItemShopRate;     //增加系数
                    }
                    else if( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 2 )
                    {
                        tempFloat = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ActivityHeroPriceRate;
                    }
                    else if( ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 5 )
                    {
                        tempFloat = 0;
                    }
                    
                    // Price grows linearly with the progress count: current 100, rate 0.1 and
                    // progress 3 give floor(100 + 100*0.1*3) = 130. Type 5 uses rate 0 and stays
                    // at 100, and progress of 0 or below skips the formula.
                    int tempNew = tempPlus > 0 ? Mathf.FloorToInt(tempOld + tempOld * tempFloat * tempPlus) : tempOld;
                    
                    m_Current.text = tempNew.ToString();
                }
                else
                {
                    m_Old.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nOldPrice.ToString();
                    m_Current.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nCurrentPrice.ToString();
                }
			}
			
			// An ID of 0 or less marks an empty slot and hides its visuals. An ID with no item
			// data is skipped with continue, which leaves that slot as the previous refresh left
			// it.
			if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_RawardDataID[i].m_nRawardDataID > 0)
			{
				ItemData it = DataTables.GetItemData(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_RawardDataID[i].m_nRawardDataID);
				if(it == null)
				{
					continue;
				}
				
				// Enabling the collider here lets the press listener fire; the OVER case below may
				// disable it again.
				UIEventListener listener = UIEventListener.Get(m_ItemObj[i]);
				listener.onPress = Press;
				BoxCollider box =  m_ItemObj[i].GetComponent<BoxCollider>();
				box.enabled = true;
				
				m_BackColor[i].gameObject.SetActive(true);
				m_Icon[i].gameObject.SetActive(true);
				m_ColorFrame[i].gameObject.SetActive(true);
				m_Num[i].gameObject.SetActive(true);
				
				m_BackColor[i].spriteName = UIGlobal.BGNameFromQuality(it.m_Quality);
				ABLoader.setItemIcon(m_Icon[i], it.m_Icon);
				m_ColorFrame[i].spriteName = UIGlobal.FrameNameFromQuality(it.m_Quality,it.m_ClassValue1,it.m_Type);
				// The count comes from m_RawardDataNum at the same index, so that list must be at
				// least as long as the ID list.
				m_Num[i].text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_RawardDataNum[i].m_nRawardDataNum.ToString();
				// The stamp is one label shared by all slots, but every pass reads the same task
				// status, so every pass gives the same result. Statuses above 0 that the switch
				// does not handle, such as CANTSHOW, leave the label visible with its previous
				// text and colour.
				if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskStatus <= 0)
				{	
					YinZhangLabel.gameObject.SetActive(false);
				}else
				{
					YinZhangLabel.gameObject.SetActive(true);
				}
				switch(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_aTaskData[TaskIndex].m_nTaskStatus)
				{
					case (int)ActivityTaskStatus.E_MJLM_ACTIVITY_TASK_STATUS_OPEN:
						YinZhangLabel.gameObject.SetActive(false);
					break;
					
					case (int)ActivityTaskStatus.E_MJLM_ACTIVITY_TASK_STATUS_OVER:
						YinZhangLabel.gameObject.SetActive(true);
						if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 0){
							// Among type-0 activities, open type 1 with open status 0 gets an
							// empty stamp and the rest show string 3000042. Every non-zero sale
							// type shows an empty stamp.
							if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_nOpenType == 1 && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_nOpenStatus == 0){
								YinZhangLabel.text = string.Empty;
							}else{
								YinZhangLabel.text = Global.GetErrorString("3000042");
							}
						}else{
							YinZhangLabel.text = string.Empty;
						}
						YinZhangLabel.color = Color.green;
						
						// A finished task's reward slot stops taking presses, so it shows no
						// tooltip, except for sale type 4, which stays pressable.
						box.enabled = false;
						 if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 4){
							box.enabled = true;
						}
					break;
					
					case (int)ActivityTaskStatus.E_MJLM_ACTIVITY_TASK_STATUS_RECEIVE:
						YinZhangLabel.gameObject.SetActive(true);
						// Type 0 uses string 3000043 and all other sale types use 3000044; the
						// collider stays enabled.
						if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[ActivityIndex].m_IsSale == 0)
							YinZhangLabel.text = Global.GetErrorString("3000043");
						else
							YinZhangLabel.text = Global.GetErrorString("3000044");
						YinZhangLabel.color = Color.red;
						
					break;	
				}
			}
			else
			{
				m_BackColor[i].gameObject.SetActive(false);
				m_Icon[i].gameObject.SetActive(false);
				m_ColorFrame[i].gameObject.SetActive(false);
				m_Num[i].gameObject.SetActive(false);
			}
		}
		
	}
	void Press(GameObject ItemObj,bool IsOver)
	{
		// The slot index comes from the object name, so "Item2" gives 2. Slots must be named Item
		// plus their array index, because any other text left in the name makes int.Parse throw.
		int Index = int.Parse(ItemObj.name.Replace("Item",string.Empty));
		// IsOver is true on press down, which shows the tooltip, and false on release, which
		// closes it.
		if(IsOver)
		{
			ItemData temp = DataTables.GetItemData(m_ActivityTask.m_RawardDataID[Index].m_nRawardDataID);
			
			if(temp == null)
			{
				return;
			}
			ItemToolTips.Active.ShowTips(ItemObj,temp);
		}else
		{
			ItemToolTips.Active.Close();
		}
	}

	/// <summary>
	/// Members take the values 0 to 4 and are cast to int for comparison with the task's
	/// m_nTaskStatus.
	/// </summary>
	public enum ActivityTaskStatus
	{
		E_MJLM_ACTIVITY_TASK_STATUS_OPEN,
		E_MJLM_ACTIVITY_TASK_STATUS_OVER,
		E_MJLM_ACTIVITY_TASK_STATUS_RECEIVE,
		E_MJLM_ACTIVITY_TASK_STATUS_CANTSHOW,
		E_MJLM_ACTIVITY_TASK_STATUS_MAX,
	};
}
