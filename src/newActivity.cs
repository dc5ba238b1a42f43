/*
 * Shows a scrolling list of new activities from the player data and routes each row's button to
 * the matching game feature. A lazily created singleton, Active, opens the panel. RefreshUI
 * rebuilds the grid rows and stores each activity ID in its button's name, which QianWangClick
 * parses back to pick a destination by GoType. Destinations walk the player to a main-city NPC,
 * open the book page, send a server request or open a trial panel.
 */
using GameCmd;
using System.Collections;
using UnityEngine;
public class newActivity : MonoBehaviour
{
	/// <summary>
	/// Values are the activity IDs written into button names; any other ID, Max included, matches
	/// no case in QianWangClick.
	/// </summary>
	enum GoType
	{
		TanSuo = 105,       //游历  
		FuBen = 106,        //副本
		SecretShop = 107,   //神秘   商人
		GuanKaCiShu = 108,  //过关  奖励
		FuBenTiLi = 109,    //副本  试炼5
		Max = 110,
	}

	public GameObject m_MainObj;    
	public UIScrollView m_Scroll;   
	public UIGrid m_Grid;			

	public GameObject m_close;

	public static newActivity _Active = null;
	/// <summary>
	/// Returns null unless the created panel's Awake has run and set _Active during createPanel.
	/// </summary>
	public static newActivity Active
	{
		get {
			if (_Active==null)
			{
				UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/NewActivity");
			}            
			return _Active;
		}
	}

	void Awake()
	{
		// The first instance registers, and later ones never replace it.
		if (_Active==null)
		{
			_Active = this;
		}
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(m_close).onClick = Close;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Opens the list: one row a new activity the server announced (XCMjlmActivityNotice), its "go" button named by
	/// the activity's GoType number.
	/// </summary>
	public void RefreshUI()
	{
		if (MainCityScene.Active != null)
		{
			MainCityScene.Active.setBagObjActive(true);
		}
		gameObject.SetActive(true);
		m_MainObj.SetActive(true);
		foreach (Transform child in m_Grid.GetChildList())
		{
			Destroy(child.gameObject);
		}
		// The row's prefab, beside the panel's (guessed path).
		GameObject cellPrefab = Resources.Load<GameObject>("UI/UIRoot/BagClickProfab/NewActivityCell");
		foreach (ClientDefine.S_NewActivity activity in ClientDataManager.CurrNewPlayerData.m_AllNewActivity.m_SingleNewActivity)
		{
			newActivityCell cell = NGUITools.AddChild(m_Grid.gameObject, cellPrefab).GetComponent<newActivityCell>();
			cell.m_ActivityName.text = activity.m_NameStr;
			cell.m_Des.text = activity.m_DesCribeStr;
			ABLoader.setItemIcon(cell.m_Icon, activity.m_Icon);
			// The button's name carries the ID, e.g. ID 107 names it "107", which QianWangClick
			// parses into SecretShop.
			cell.m_QianWang.name = activity.m_ID.ToString();
			UIEventListener.Get(cell.m_QianWang).onClick = QianWangClick;
		}
		StartCoroutine(delayedReposition());
	}

	IEnumerator delayedReposition()
	{
		// Waits for the end of the frame, so that the rows destroyed above are gone before the grid lays out.
		yield return new WaitForEndOfFrame();
		m_Grid.repositionNow = true;
	}

	void Close(GameObject Btn)
	{
		// Only m_MainObj is hidden, so the panel object and the singleton stay alive.
		m_MainObj.SetActive(false);
	}

	void QianWangClick(GameObject btn)
	{
		/*
		105执行探索
		106副本按钮
		107神秘商人按钮
		108开始扫荡
		109副本试炼5 
		*/
		int i = int.Parse(btn.name);
		// The current panel is closed before any branch runs, even for unmatched IDs.
		if (UIPanelManager.Active) {
			UIPanelManager.Active.CloseCurrPanel();
		}
		switch ((GoType)i)
		{
			case GoType.TanSuo:
				// When LevelAndPass returns true, the case ends without a request and leaves the
				// list showing.
				if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_exploreOpenPass))
				{
					break;
				}
				CXGetDiscoveryInfo deDiscove = new CXGetDiscoveryInfo();
				deDiscove.SetHeaderData();
				ClientDataManager.SendGamePacket(deDiscove);
				m_MainObj.SetActive(false);
				break;
			case GoType.FuBen:
				if (MainCityScene.Active !=null && UIMainCity.Active !=null)
				{
					// Index 0 of m_NPCTalk is the NPC used by FuBen, GuanKaCiShu and the trial
					// fallback; SecretShop uses index 5.
					MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[0].NPCObj);
				}
				if ((BookPageManager.Active != null))
				{
					BookPageManager.Active.EnterNewActivityUI();
				}
				m_MainObj.SetActive(false);
				break;
			case GoType.SecretShop:
				if (MainCityScene.Active != null && UIMainCity.Active != null)
				{
					MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[5].NPCObj);
				}
				m_MainObj.SetActive(false);
				break;
			case GoType.GuanKaCiShu:
				if (MainCityScene.Active != null && UIMainCity.Active != null)
				{
					MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[0].NPCObj);
				}			
				if ((BookPageManager.Active != null))
				{
					BookPageManager.Active.EnterNewActivityUI();
				}
				m_MainObj.SetActive(false);
				break;
			case GoType.FuBenTiLi:
				m_MainObj.SetActive(false);
				// Looks first for trials with typeID below 10000 that have a positive todayTime; a
				// hit opens BasePanel14.
				bool isDefuTodayTimeNoZero = false;  
				for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_sAllTrail.Count; j++)
				{
					for (int k = 0; k < ClientDataManager.CurrNewPlayerData.m_sAllTrail[j].trialDataList.Count; k++)
					{
						if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[j].typeID < 10000)
						{
							if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[j].trialDataList[k].todayTime > 0)
							{
								isDefuTodayTimeNoZero = true;
								// This break leaves only the inner loop; the flag check below ends
								// the outer one.
								break;
							}
						}
					}
					if (isDefuTodayTimeNoZero) { break; }
				}
				if (isDefuTodayTimeNoZero)
				{
					if (UIPanelManager.Active) {
						UIPanelManager.Active.OpenPanel(UIPanelType.BasePanel14,true);
					}
				}
				else
				{
					// If there is none, trials with typeID 10000 or more are checked the same way,
					// and a hit opens BasePanel16; with neither, it falls back to the FuBen route.
					bool isTodayTimeNoZero = false;
					for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_sAllTrail.Count; j++)
					{
						for (int k = 0; k < ClientDataManager.CurrNewPlayerData.m_sAllTrail[j].trialDataList.Count; k++)
						{
							if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[j].typeID >= 10000)
							{
								if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[j].trialDataList[k].todayTime > 0)
								{
									isTodayTimeNoZero = true;
									break;
								}
							}
						}
						if (isTodayTimeNoZero) { break; }
					}
					if (isTodayTimeNoZero)
					{
						if (UIPanelManager.Active)
						{
							UIPanelManager.Active.OpenPanel(UIPanelType.BasePanel16, true);
						}
					}
					else
					{
						if (MainCityScene.Active != null && UIMainCity.Active != null)
						{
							MainCityScene.Active.MissionMove(UIMainCity.Active.m_NPCTalk[0].NPCObj);
						}
						if ((BookPageManager.Active != null))
						{
							BookPageManager.Active.EnterNewActivityUI();
						}
					}
				}
				break;
		}
	}
}
