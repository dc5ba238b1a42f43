/*
 * Fills one entry of an activity list: the title, a pair of background sprites chosen by the
 * activity's m_nIcon, and a coloured status label chosen by m_nStatus. Open type, open status,
 * task states and sale type refine the label text. RefreshUI reads everything from
 * ClientDataManager.CurrNewPlayerData.m_AllActivityData by list index, and Awake registers the
 * first instance as Active.
 */
using UnityEngine;

public class ActivitiesTem : MonoBehaviour 
{

	public UILabel NameLabel;
	public UILabel ActivityType;
	
	public UISprite ClickBackGround; 
	public UISprite TitleBackGround;
	
	//------------------------------------------------------------------------------------//
	public static ActivitiesTem Active = null;           // 一个静态的该实例，以方便其它类的调用
	
	void Awake()                                                // Unity系统中的一个方法，每当该游戏对象被初始化
	{
		if (Active == null)
        	Active = this;		
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void RefreshUI(int index)
	{
		NameLabel.text = ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_szTitle.ToString();
		// Only icon values 0, 1 and 2 are mapped; any other value leaves both sprites as they
		// were.
		if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nIcon == 0)
		{
			ClickBackGround.spriteName = "Chatu2";
			TitleBackGround.spriteName = "TouTiao2";
		}else if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nIcon == 1)
		{
			ClickBackGround.spriteName = "ChaTu1";
			TitleBackGround.spriteName = "TouTiao1";
		}
		else if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nIcon == 2)
		{
			ClickBackGround.spriteName = "Chatu3";
			TitleBackGround.spriteName = "TouTiao1";
		}
		// Status 0 is shown in red and statuses 1 to 3 in green; any other status leaves the label
		// text and colour unchanged.
		switch(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nStatus)
		{
			case 0:
				ActivityType.text =Global.GetErrorString("3000045");
				ActivityType.color = Color.red;
			break;
			case 1:
				// Open type 1 with open status 0 takes precedence over the task scan below.
				if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenType == 1 && ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenStatus == 0)
				{
					ActivityType.text = Global.GetErrorString("3000048");
				}else if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nOpenType == 1)
				{
					bool hasAward = false;
					// Looks for any task with status 1, the value the award cell treats as
					// finished. With m_nTaskNum 5 but only 3 loaded tasks, the bound test below
					// limits the check to those 3.
					for(int i = 0;i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_nTaskNum;i++)
					{
						if(i < ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData.Count)
						{
							if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_aTaskData[i].m_nTaskStatus == 1)
							{
								hasAward = true;
								break;
							}
						}
					}
					
					if(hasAward)
					{
						ActivityType.text = Global.GetErrorString("3000047");
					}else
					{
						ActivityType.text = Global.GetErrorString("3000046");
					}			
				}else
				{
					ActivityType.text = Global.GetErrorString("3000046");
				}
				ActivityType.color = Color.green;
			break;
			case 2:
				// Sale type 0 uses string 3000047, type 4 uses 3000046, and all other types use
				// 3000048.
				if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_IsSale == 0){
					ActivityType.text = Global.GetErrorString("3000047");	
				}else if(ClientDataManager.CurrNewPlayerData.m_AllActivityData.m_Activity[index].m_IsSale == 4)
				 {
					ActivityType.text = Global.GetErrorString("3000046");
				}else{
					ActivityType.text = Global.GetErrorString("3000048");
				}
				   
				ActivityType.color = Color.green;
			break;
			case 3:
				ActivityType.text = Global.GetErrorString("3000049");
				ActivityType.color = Color.green;
			break;
		}
	}
}
