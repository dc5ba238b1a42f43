/*
 * Drives the world-map page of the book. Each chapter button carries three star slots, a treasure
 * box and a name, and buttons are grouped ten to a map page with one background per page. Awake
 * builds a StarContainer for every button, adds its star objects and wires its click. Start then
 * fills in stars and boxes, and StarCount or RefreshMainMap reapply them when progress or the page
 * changes. Clicking a chapter selects it, shifted by 50 in elite mode, and moves to the dungeon
 * page with no replay instance set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Book_MainMap类，主要负责大地图书页的逻辑功能
/// </summary>
public class Book_MainMap : PageBase
{
	/// <summary>
	/// Index of the map page shown; button index i belongs to page i / 10.
	/// </summary>
	public int PageNum = 0;

	public new static Book_MainMap Active = null;

	/// <summary>
	/// Decorations for one button, built in Awake. Entry i of m_ContainerList belongs to m_Btns[i],
	/// so the two lists share indices.
	/// </summary>
	public class StarContainer
	{
		public GameObject panel = null;
		public UILabel chapterName = null;
		public GameObject box = null;

		public List<GameObject> starBrightList = new List<GameObject>();
		public List<GameObject> starDarkList = new List<GameObject>();
	}
	// 设置每个章节下面的装饰物
	public List<StarContainer> m_ContainerList = new List<StarContainer>();

	/// <summary>
	/// 15个按钮
	/// </summary>
	public List<UIButton> m_Btns = null;

	/// <summary>
	/// 15个背景
	/// </summary>
	public List<GameObject> m_MapBG = null;

	/// <summary>
	/// Chapter name labels filled in Awake, which writes indices 0 to 29, so the array needs at
	/// least 30 entries.
	/// </summary>
	public UILabel[] m_NameLabel;

	public static int m_StarCount;

	/******************************************************************************
		public function:游戏特定组件生命周期
	 ------------------------------------------------*

	 /// <summary>
	 /// 初始化
	 /// </summary>
	 /// <returns>void</returns>
	 /// <param name="void">
	 /// </param>
	 /// ------------------------------------------------*/
	void Awake()
	{
			// Any previous Active is replaced, so the most recently woken map page becomes Active.
			if (Active)
			{
					Active = null;
			}
			if (!Active)
			{
					Active = this;
			}
		
			// 章节名字
			m_NameLabel[0].text = Global.GetErrorString("28418");
			m_NameLabel[1].text = Global.GetErrorString("28419");
			m_NameLabel[2].text = Global.GetErrorString("28420");
			m_NameLabel[3].text = Global.GetErrorString("28421");
			m_NameLabel[4].text = Global.GetErrorString("28422");
			m_NameLabel[5].text = Global.GetErrorString("28423");
			m_NameLabel[6].text = Global.GetErrorString("28424");
			m_NameLabel[7].text = Global.GetErrorString("28425");
			m_NameLabel[8].text = Global.GetErrorString("28426");
			m_NameLabel[9].text = Global.GetErrorString("28427");
			m_NameLabel[10].text = Global.GetErrorString("28428");
			m_NameLabel[11].text = Global.GetErrorString("28429");
			m_NameLabel[12].text = Global.GetErrorString("28430");
			m_NameLabel[13].text = Global.GetErrorString("28431");
			m_NameLabel[14].text = Global.GetErrorString("28432");
			m_NameLabel[15].text = Global.GetErrorString("28433");
			m_NameLabel[16].text = Global.GetErrorString("28434");
			m_NameLabel[17].text = Global.GetErrorString("28435");
			m_NameLabel[18].text = Global.GetErrorString("28436");
			m_NameLabel[19].text = Global.GetErrorString("28437");
			m_NameLabel[20].text = Global.GetString(2921);
			m_NameLabel[21].text = Global.GetString(2922);
			m_NameLabel[22].text = Global.GetString(2923);
			m_NameLabel[23].text = Global.GetString(2924);
			m_NameLabel[24].text = Global.GetString(2925);
			m_NameLabel[25].text = Global.GetString(2926);
			m_NameLabel[26].text = Global.GetString(2927);
			m_NameLabel[27].text = Global.GetString(2928);
			m_NameLabel[28].text = Global.GetString(2929);
			m_NameLabel[29].text = Global.GetString(2930);
					

			// Builds one StarContainer per button, in button order. In elite mode, the localized
			// elite marker is prefixed to the label text if it is not already there.
			for(int i = 0; i < m_Btns.Count ; i++)
			{
					UIEventListener.Get(m_Btns[i].gameObject).onClick = OnClickChapter;
					
					StarContainer starContainer = new StarContainer();
					starContainer.panel = m_Btns[i].transform.GetChild(0).gameObject;
					starContainer.chapterName = m_Btns[i].transform.GetComponentInChildren<UILabel>();
					string chapterName = starContainer.chapterName.text;
					if (PageBase.m_FightType == PageBase.FightType.Normal)
					{
						if (chapterName.Contains(Global.GetErrorString("28137")))
						{
							chapterName.Replace(Global.GetErrorString("28137"), string.Empty);
						}
					}
					else if (PageBase.m_FightType == PageBase.FightType.Elite)
					{
						string temp = chapterName;
						if (!chapterName.Contains(Global.GetErrorString("28137")))
						{
							chapterName = Global.GetErrorString("28137") + temp;
						}
					}
					starContainer.chapterName.text = chapterName;
					// Each button needs a child named Box, and a first child carrying a UISprite
					// that serves as the star panel.
					starContainer.box = m_Btns[i].transform.FindChild("Box").gameObject;

					// 装饰物
					for (int j = 0; j < 3; j++)
					{
							// Three bright and three dark stars sit at x = -24, 0 and 24. Bright
							// stars are drawn one depth above dark ones, so a hidden bright star
							// leaves its dark star visible.
							GameObject starBrightObj = NGUITools.AddChild(starContainer.panel, (GameObject)Resources.Load("UI/UIControl/StarBright"));
							starBrightObj.name = "StarBright " + j.ToString() ;
							starBrightObj.transform.localPosition = new Vector3(-24 + 24 * j, 0, 0);
							starBrightObj.GetComponent<UITexture>().depth = starContainer.panel.GetComponent<UISprite>().depth + 2;
							starContainer.starBrightList.Add(starBrightObj);

							GameObject starDarkObj = NGUITools.AddChild(starContainer.panel, (GameObject)Resources.Load("UI/UIControl/StarDark"));
							starDarkObj.name = "StarDark" + j.ToString();
							starDarkObj.transform.localPosition = new Vector3(-24 + 24 * j, 0, 0);
							starDarkObj.GetComponent<UITexture>().depth = starContainer.panel.GetComponent<UISprite>().depth + 1;
							starContainer.starDarkList.Add(starDarkObj);
					}
					m_ContainerList.Add(starContainer);
			}

			if (BookMenu.Active)
			{
					int chapterNum = ClientDataManager.CurrNewPlayerData.GetChapterNum;
					// With 13 chapters available, (13 - 1) / 10 gives page 1, the page holding the
					// newest chapter.
					PageNum = (chapterNum - 1) / 10;

					BookMenu.Active.Refresh();
			}
			

			
	}

	private void OnClickChapter(GameObject clickObj)
	{
		TutorialManager.finishStep(305,false);
		TutorialManager.finishStep(1172,true);
		
        // 选择的章节ID
        int chapterID = 1;
        if (clickObj != null && clickObj.GetComponent<UIButton>() != null)
        {
            // The chapter ID is the button's position plus one; for example, the fourth button
            // gives chapter 4, or 54 in elite mode. A click from an object without a UIButton is
            // ignored.
            chapterID = m_Btns.IndexOf(clickObj.GetComponent<UIButton>())+1;
        }
        else
        {
            return;
        }
		if (PageBase.m_FightType == PageBase.FightType.Elite)
		{
			chapterID += 50;
		}
        ClientDataManager.CurrNewPlayerData.ChooseChapter(chapterID);
        ClientDataManager.CurrNewPlayerData.FirstLogin();
		EnterDungeonPage();
	
	}

	/******************************************************************************
		protected function:虚函数
	 ------------------------------------------------*

	 /// <summary>
	 /// 初始化
	 /// </summary>
	 /// <returns>void</returns>
	 /// <param name="void">
	 /// </param>
	 /// ------------------------------------------------*/
	new void Start()
	{
			base.PageInit();
			StarCount();
			RefreshBox();
	}

	private void EnterDungeonPage()
	{
        BookMenu.Active.SetNextState(BookMenu.BookMenuState.DungeonPage);
		// Clearing the replay instance makes the dungeon page show the player's own selection.
		Book_Dungeon.BoxInstanceID = 0;
        // 界面跳转
        PageManager.CloseBookAndChangePage(BookPageManager.BookPageType.Dungeons);

		
	}

	//星星计算
	public void StarCount()
	{
		// Shows only the background of the page holding the newest chapter. For each button it
		// lights the first N of its three stars, where N is that chapter's star count. A button is
		// shown only if it is on that page and its index is below the chapter count; for example,
		// with 13 chapters, buttons 10 to 12 are shown.
		int chapterNum = ClientDataManager.CurrNewPlayerData.GetChapterNum;
		PageNum = (chapterNum - 1) / 10;

		for(int i=0; i<m_MapBG.Count; i++)
		{
			if (m_MapBG[i] != null)
			{
				NGUITools.SetActive((GameObject)m_MapBG[i],(i == PageNum)? true : false);
			}
		}

		for (int i = 0; i < m_Btns.Count; i++)
		{
				int chapterStarCount = ClientDataManager.CurrNewPlayerData.GetChapterStarCount(i+1);
				for (int j = 0; j < chapterStarCount; j++)
				{
						m_ContainerList[i].starBrightList[j].SetActive(true);
				}
		        for (int j = chapterStarCount; j < 3; j++)
		        {
		            m_ContainerList[i].starBrightList[j].SetActive(false);
		        }

                if (m_Btns[i].gameObject)
                {
                    int btnPage = i / 10;
                    NGUITools.SetActive(m_Btns[i].gameObject, (btnPage == PageNum && i < chapterNum) ? true : false);
                }
		}
	}

    /// <summary>
    /// 刷新宝箱图片，只需要在完成一个章节时调用即可
    /// </summary>
    public void RefreshBox()
    {
        // Sets the box for chapter i + 1: hidden once both the chapter and its discovery are
        // complete, bright when only the chapter is complete, and dark otherwise.
        for (int i = 0; i < m_ContainerList.Count; i++)
        {
            if(ClientDataManager.CurrNewPlayerData.IsChapterComplete(i+1))
            {
                if(ClientDataManager.CurrNewPlayerData.IsDiscoveryComplete(i+1))
                {
                    NGUITools.SetActive(m_ContainerList[i].box, false);
                }
                else
                {
                    NGUITools.SetActive(m_ContainerList[i].box, true);
                    m_ContainerList[i].box.GetComponent<UISprite>().spriteName = "treasure chest bright";
                }
            }
            else
            {
                NGUITools.SetActive(m_ContainerList[i].box, true);
                m_ContainerList[i].box.GetComponent<UISprite>().spriteName = "treasure chest Dark";
            }
        }
    }

	/// <summary>
	/// 主要用于隐藏背景图，即弹出topBook 的时候
	/// </summary>
	/// <param name="index"></param>
	public void RefreshMainMap(int index)
	{
		// Applies the same layout as StarCount but for the given page index, which also becomes
		// PageNum; null buttons are skipped.
		for(int i=0; i<m_MapBG.Count; i++)
		{
			if (m_MapBG[i] != null)
			{
				NGUITools.SetActive((GameObject)m_MapBG[i], (i == index)? true : false);
			}
		}
		
		PageNum = index;
		
		int chapterNum = ClientDataManager.CurrNewPlayerData.GetChapterNum;
		for (int i = 0; i < m_Btns.Count; i++)
		{
			if(m_Btns[i]==null)
			{
				continue;
			}
			
			int btnPage = i / 10;
			NGUITools.SetActive(m_Btns[i].gameObject, (btnPage == PageNum && i < chapterNum) ? true : false);
			
			int chapterStarCount = ClientDataManager.CurrNewPlayerData.GetChapterStarCount(i+1);
			for (int j = 0; j < chapterStarCount; j++)
			{
				m_ContainerList[i].starBrightList[j].SetActive(true);
			}
			for (int j = chapterStarCount; j < 3; j++)
			{
				m_ContainerList[i].starBrightList[j].SetActive(false);
			}
		}
	}
}
