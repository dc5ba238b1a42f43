/*
 * Drives a guild skill upgrade panel. Skills come from the player's guild data as SocialSkillInfo
 * records grouped by profession ID, with one left-hand tab per distinct profession; the selected
 * tab's skills fill a right-hand grid of icons. ShowSkillInfo finds the scroll view grid and calls
 * AddLeftItems, which selects tab 1 through TapLeftButton; that picks the first skill, rebuilds
 * the right grid with AddRightItems, and TapSkillButton then fills the detail area with level,
 * material cost and description. The selection lives in m_selectProfessionId and m_selectSkillId,
 * and the upgrade button sends both to the server. updateSkill copies a returned level into the
 * shared static m_SkillList and redraws.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

public class SocialCollege : MonoBehaviour
{
    public static SocialSkillInfo m_updateSkill = null;
    /// <summary>
    /// getSkillListByType replaces this with the player's m_nCollegeSkill list on every call, and
    /// getSkillDataBySkillId and updateSkill read it, so those lookups see whatever list the last
    /// getSkillListByType call stored.
    /// </summary>
    public static ArrayList m_SkillList = new ArrayList();
	/// <summary>
	/// One skill entry: the profession tab it belongs to, its table ID for GetGuildSkillData, and
	/// the player's current level, where level 0 draws the icon with its shader's _Enabled set to
	/// 0.
	/// </summary>
	public class SocialSkillInfo
	{
		public int m_nProfessionID = 0;
		public int m_nSkillID = 0;
		public int m_nSkillLevel = 0;
	};
	
	public GameObject scrollView;
	public UIGrid grid;

    public GameObject m_closeButton;
    public GameObject m_rightUpBg;
    public GameObject m_rightDownBg;
    public UILabel m_rightTitle;        //选中职业名称
    public UILabel m_rightDownLv;       //选中技能名称
    public UILabel m_rightContent;      //选中职业内容
    public UILabel m_rightContentnext;  //选中职业内容
    public UILabel m_Need;              //材料需求量
    public UILabel m_NeedLabel;         //材料文字
    public UITexture m_itemIcon;              //材料icon
    public GameObject m_update;//升级按钮
    public ArrayList m_rightList = new ArrayList();
    /// <summary>
    /// Set by the first instance to run Awake and read by SocialCollegeJobButton to route tab
    /// presses; later instances leave it unchanged.
    /// </summary>
    public static SocialCollege Active = null;
    /// <summary>
    /// Tab objects created by AddLeftItems, in profession order; CheckSocialCollegeJobRedPoint
    /// reads it by tab number minus one.
    /// </summary>
    private ArrayList m_LeftList = null;
    /// <summary>
    /// 1-based tab number from TapLeftButton; it is passed to getSkillListByType and sent as
    /// ProfessionID in the upgrade packet.
    /// </summary>
    private int m_selectProfessionId;
    private int m_selectSkillId;
    public UITexture m_DownSkillIcon;
    public UILabel m_Title;

    void Awake()
    {
        if (SocialCollege.Active == null)
        {
            SocialCollege.Active = this;
        }
    }

    /// <summary>
    /// Cached after the first Resources.Load in AddRightItems so later rebuilds reuse the same
    /// prefab.
    /// </summary>
    private GameObject skillIconPrefab;

    void Start()
    {
        UIEventListener.Get(m_update).onClick = TapUpdateButton;
        UIEventListener.Get(m_closeButton).onClick = TapCloseButton;
        m_Title.text = Global.GetErrorString("3000007");
        m_NeedLabel.text = Global.GetErrorString("27992");
    }

    void Update()
    {

    }
       
	
	public void refreshUI()
	{
		
	}

	//加载左边栏
	public void AddLeftItems()
	{
        int iLabelIndex = grid.transform.childCount + 1;
        // Old tab objects are destroyed before rebuilding so repeated calls do not stack duplicate
        // tabs.
        if (m_LeftList != null)
        {
            foreach (GameObject myObj in m_LeftList)
            {
                GameObject.Destroy(myObj);
            }
        }

        m_LeftList = new ArrayList();
        ArrayList types = SocialCollege.getAllTypeByList(m_SkillList);
        // j is 1-based and becomes the tab's jobIndex, while types[j - 1] is the profession ID
        // used for the label. Example: skills with profession IDs 2, 2, 3 give types {2, 3}, so
        // tab 1 is labelled by getNameByProfession(2) and tab 2 by getNameByProfession(3).
        for (int j = 1; j <= types.Count; j++)
        {
            GameObject prefab = (GameObject)Resources.Load("UI/Social/SocialCollegeJob");
            GameObject myObj = NGUITools.AddChild(grid.gameObject, prefab);
            m_LeftList.Add(myObj);
            int nType = int.Parse(types[j - 1].ToString());
            UIButton myBtn = myObj.GetComponent<UIButton>();
            String name = getNameByProfession(nType);
            UILabel lb = myObj.GetComponentInChildren<UILabel>();
            lb.text = name;
            SocialCollegeJobButton tsc = myObj.GetComponent<SocialCollegeJobButton>();
            tsc.jobIndex = j;
        }
          // Tab 1 is selected right away, so getSkillListByType(1) must return at least one skill,
          // since TapLeftButton reads its first entry.
          TapLeftButton(1);
        // repositionNow asks the UIGrid to lay out the new children on its next update.
        grid.repositionNow = true;

    }

    /// <summary>
    /// Turns on each tab's NewHint child when any skill in that tab's list has enough of its
    /// material to upgrade. Cost is the base count plus 40 percent of the base per level: with
    /// m_NeedItemNum 10 and level 3, 10 + (int)(3 * 4.0) = 22 items.
    /// </summary>
    void CheckSocialCollegeJobRedPoint()
    {
        
        ArrayList types = SocialCollege.getAllTypeByList(m_SkillList);
        // isUp is reset for each profession, so every tab is marked on its own skills only.
        bool isUp = false;
        for (int i = 1; i <= types.Count; i++)
        {
            isUp = false;
             ArrayList list = getSkillListByType(i);
           
            for (int j = 0; j < list.Count; j++)
            {
                SocialSkillInfo sSkillInfo = (SocialSkillInfo) list[j];
                if (sSkillInfo != null)
                {
                    GuildSkillData guildsd = DataTables.GetGuildSkillData(sSkillInfo.m_nSkillID);
                    if (guildsd != null)
                    {
                        int itemnum = 0;
                        int num = guildsd.m_NeedItemNum + (int)(sSkillInfo.m_nSkillLevel * (guildsd.m_NeedItemNum * 0.4));
                        ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)guildsd.m_NeedItemID);
                        if (item != null)
                        {
                            itemnum = item.m_num;
                        }
                        if (itemnum >= num)
                        {
                            isUp = true;
                            break;
                        }
                    }
                }
                if (isUp)
                    continue;
            }
            // Tab i maps to m_LeftList[i - 1], so AddLeftItems must have built as many tabs as
            // there are profession types.
            GameObject go =(GameObject) m_LeftList[i-1];
            go.transform.FindChild("NewHint").gameObject.SetActive(isUp);
        }
    }

    /// <summary>
    /// Static check for a badge outside the panel. It uses the same cost formula as
    /// CheckSocialCollegeJobRedPoint but reads the profession types from the player's guild data
    /// directly, and returns true on the first tab with an affordable skill.
    /// </summary>
    public static bool updateShowRedPoint()
    {
        ArrayList types = SocialCollege.getAllTypeByList(ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nCollegeSkill);
        bool isUp = false;
        if (types != null)
        {
            for (int i = 1; i <= types.Count; i++)
            {
                ArrayList list = getSkillListByType(i);

                for (int j = 0; j < list.Count; j++)
                {
                    SocialSkillInfo sSkillInfo = (SocialSkillInfo)list[j];
                    if (sSkillInfo != null)
                    {
                        GuildSkillData guildsd = DataTables.GetGuildSkillData(sSkillInfo.m_nSkillID);
                        if (guildsd != null)
                        {
                            int itemnum = 0;

                            int num = guildsd.m_NeedItemNum + (int)(sSkillInfo.m_nSkillLevel * (guildsd.m_NeedItemNum * 0.4));
                            ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)guildsd.m_NeedItemID);
                            if (item != null)
                            {
                                itemnum = item.m_num;
                            }
                            if (itemnum >= num)
                            {
                                isUp = true;
                                break;
                            }
                        }
                    }
                    if (isUp)
                        continue;
                }

                // The inner break only leaves the skill loop; this return ends the tab loop on the
                // first tab that qualifies.
                if (isUp)
                    return true;
            }
            return isUp;
        }

        
        return false;

    }

    /// <summary>
    /// index is a 1-based tab number. The first skill of that tab becomes the selection before the
    /// right grid is rebuilt, then the checkmarks are refreshed.
    /// </summary>
    public void TapLeftButton(int index)
    {
        m_selectProfessionId = index;
        ArrayList list = getSkillListByType(m_selectProfessionId);
        SocialSkillInfo sSkillInfo = (SocialSkillInfo)list[0];
        m_selectSkillId= sSkillInfo.m_nSkillID;
        AddRightItems();
        HighLight();
    }

    //加载右边栏
    void AddRightItems()
    {
        // Rebuilds one icon button per skill in the selected tab, each tagged with its skill ID
        // for HighLight, then shows the detail for m_selectSkillId.
        ArrayList list = getSkillListByType(m_selectProfessionId);
        // These placeholder icon paths are only read into fileName, which is never used. Skills
        // past the sixth get an empty fileName.
        ArrayList icons = new ArrayList() { "UI/UITexture/ItemIcon/Cailiao_mucai", "UI/UITexture/ItemIcon/Cailiao_kuangshi", "UI/UITexture/ItemIcon/Cailiao_buliao", "UI/UITexture/ItemIcon/Cailiao_baoshiyuanshi", "UI/UITexture/ItemIcon/Cailiao_heitiekuangshi", "UI/UITexture/ItemIcon/Cailiao_sichou" };       
      
        // Previous icons are destroyed and the list is replaced, so a rebuild after updateSkill
        // shows fresh levels without duplicates.
        if (m_rightList != null)
        {
            foreach (GameObject myObj in m_rightList)
            {

                GameObject.Destroy(myObj);
            }
        }
        m_rightList = new ArrayList();
        // The icon loads asynchronously. The callback uses the button it was created for and
        // skips it if that button has since been destroyed.
        for (int i = 0; i < list.Count; i++)
        {
            SocialSkillInfo data = (SocialSkillInfo)list[i];
            if (skillIconPrefab == null)
            {
                skillIconPrefab = Resources.Load("UI/Social/SocialCollegeSkillIcon") as GameObject;
            }
            GameObject myObj = NGUITools.AddChild(m_rightUpBg, skillIconPrefab);
            // Set replaces any existing handler instead of adding one. The handler captures this
            // iteration's data and myObj, so each button selects its own skill; TapSkillButton
            // works from m_selectSkillId rather than the button passed in.
            UIButton myBtn = myObj.GetComponent<UIButton>();

            //防止EventDelegate.Add 报异常
            EventDelegate.Set(myBtn.onClick, delegate () { m_selectSkillId = data.m_nSkillID; TapSkillButton(myObj); });

            GameObjectTag goTag = myObj.GetComponent<GameObjectTag>();
           
            // The tag holds the skill ID as text, and HighLight compares it with
            // m_selectSkillId.ToString().
            goTag.objectTag = data.m_nSkillID.ToString();
           
            m_rightList.Add(myObj);
            GuildSkillData mGuildData = DataTables.GetGuildSkillData(data.m_nSkillID);
            
            UILabel[] lbs = myObj.GetComponentsInChildren<UILabel>();
            // Labels are found by object name: Label2 gets the level, such as Lv3, and name gets
            // the localized skill name looked up through m_GuildSkillID.
            foreach (UILabel furiLable in lbs)
            {
                if (furiLable.name.Equals("Label2"))
                {
                    furiLable.text = "Lv" + data.m_nSkillLevel.ToString();
                }
                if (furiLable.name.Equals("name"))
                {
                    furiLable.text = Global.GetString(DataTables.GetGuildSkillData(mGuildData.m_GuildSkillID).m_Name);
                }
            }
            UITexture tex = myObj.GetComponentInChildren<UITexture>();
            
            string path = "UI/UITexture/Guild/Class" + 1.ToString();
            string fileName=i < icons.Count ? icons[i].ToString() : "";
            string filePath=mGuildData.m_Icon;
        
            var loader=new ABLoader();
            // can records whether the skill is learned; the per-frame callback sets the material's
            // _Enabled to 1 for level 1 or higher and to 0 for level 0.
            loader.info.Add("can", data.m_nSkillLevel >= 1);
            
            StartCoroutine(loader.loadGuildIcon(mGuildData.m_Icon, delegate(ABLoader asyncLoader, UITexture targetTex)
            {
                GameObject myObjInner = myObj;
                if (myObjInner == null)
                    return;
                //获取绑定纹理
                UITexture tex2 = myObjInner.GetComponentInChildren<UITexture>();
                tex2.mainTexture = asyncLoader.loadedTexture;
                tex2.gameObject.GetComponent<SwitchIcon>().setNewTex(asyncLoader.loadedTexture);
                tex2.GetComponent<SwitchIcon>().PerformEachFrame += delegate(Material mat)
                {
                    mat.SetFloat("_Enabled", (bool)asyncLoader.info["can"] ? 1.0f : 0.0f);
                };
            }, null));
        }

        reposition();

        // A selection of -1 falls back to the tab's first skill. Otherwise the current selection
        // is kept, so a rebuild from updateSkill leaves the upgraded skill selected.
        if (m_selectSkillId == -1)
        {
            SocialSkillInfo sSkillInfo = (SocialSkillInfo)list[0];
            m_selectSkillId = sSkillInfo.m_nSkillID;
            TapSkillButton(null);
        }
        else
        {
            TapSkillButton(null);
        }
    }

    private void reposition()
    {
        // StartCoroutine cannot run on an inactive object, so the layout request is skipped while
        // the panel is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(delayedReposition());
        }
    }

    IEnumerator delayedReposition()
    {
        // Waiting until end of frame lets the icons added this frame be in place before the grid
        // lays them out.
        yield return new WaitForEndOfFrame();
        m_rightUpBg.GetComponent<UIGrid>().repositionNow = true;
    }

    //点击技能按钮
    void TapSkillButton(GameObject Btn)
    {
        

        // Fills the lower detail area for m_selectSkillId; getSkillDataBySkillId must find that ID
        // in m_SkillList, because info is dereferenced below.
        HighLight();

        GameObject RightBgDown = GameObject.Find("RightBgDown");
        UILabel[] UILableArray = RightBgDown.GetComponentsInChildren<UILabel>();

        GuildSkillData mGuildData = DataTables.GetGuildSkillData(m_selectSkillId);
        SocialSkillInfo info = getSkillDataBySkillId(m_selectSkillId);
        ABLoader.setItemIcon(m_itemIcon, DataTables.GetItemData(mGuildData.m_NeedItemID).m_Icon);
        m_rightTitle.text = Global.GetString(DataTables.GetGuildSkillData(mGuildData.m_GuildSkillID).m_Name);
        m_rightDownLv.text = "Lv" + info.m_nSkillLevel.ToString();

        // As in AddRightItems, the loader carries the learned flag so the per-frame shader
        // callback can read it after the async load.
        ABLoader loader = new ABLoader();
        loader.info.Add("index", m_selectProfessionId);
        loader.info.Add("can", info.m_nSkillLevel >= 1);
        
        StartCoroutine(loader.loadGuildIcon(mGuildData.m_Icon, delegate(ABLoader asyncLoader, UITexture targetTex)
        {
            int idx = (int)asyncLoader.info["index"];
            //获取绑定纹理
            UITexture tex2 = m_DownSkillIcon;
            tex2.mainTexture = asyncLoader.loadedTexture;
            tex2.gameObject.GetComponent<SwitchIcon>().setNewTex(asyncLoader.loadedTexture);
            tex2.GetComponent<SwitchIcon>().PerformEachFrame += delegate(Material mat)
            {
                mat.SetFloat("_Enabled", (bool)asyncLoader.info["can"] ? 1.0f : 0.0f);
            };
        }, null));

        int itemnum = 0;
        // Growth per level is m_ItemAddition percent of the base count. With m_NeedItemNum 10,
        // m_ItemAddition 50 and level 2, num is 10 + (int)(2 * 5.0) = 20.
        float add = mGuildData.m_ItemAddition / 100.0f;
        int num = mGuildData.m_NeedItemNum + (int)(info.m_nSkillLevel * (mGuildData.m_NeedItemNum* add));
        ClientDefine.S_Item item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)mGuildData.m_NeedItemID);
        if (item != null)
        {
            itemnum = item.m_num;
        }
        // The count uses NGUI [rrggbb]...[-] color markup, giving the first color when owned meets
        // the need and the second otherwise, as in [d11118]5[-]/20.
        string text = itemnum >= num ? "40a830" : "d11118";
        m_Need.text = string.Format("[{2}]{0}[-]/{1}", itemnum, num, text);

        String replace = Global.GetString(DataTables.GetGuildSkillData(mGuildData.m_GuildSkillID).m_Describe);
        // Level 0 is described as level 1, so an unlearned skill shows its base value. value =
        // base + addition * (lv - 1); for example, base 50, addition 10 and level 3 give 70.
        int lv=(info.m_nSkillLevel > 0)?info.m_nSkillLevel:1;
        int value =mGuildData.m_AttributeBase + mGuildData.m_AttributeAddition * (lv - 1);
        m_rightContent.text = replace.Replace("{value}", value.ToString());

        m_rightContentnext.text = Global.GetString(DataTables.GetGuildSkillData(mGuildData.m_GuildSkillID).m_LevelUpDescribe);
    }

    /// <summary>
    /// Copies the new level onto every entry with the same skill ID, stores the list back into the
    /// player's guild data, and rebuilds the right grid while keeping the current selection.
    /// </summary>
    public void updateSkill(SocialSkillInfo skillInfo)
    {
        foreach (SocialSkillInfo info in m_SkillList)
        {
            if (info.m_nSkillID == skillInfo.m_nSkillID)
            {
                info.m_nSkillLevel = skillInfo.m_nSkillLevel;
            }
        }
        ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nCollegeSkill = m_SkillList;
        AddRightItems();
    }
    //点击升级按钮
    void TapUpdateButton(GameObject Btn)
    {
        sendUpdateSkill();
    }

    //点击关闭按钮
    void TapCloseButton(GameObject Btn)
    {
        Debug.Log("TapCloseButton");
        this.gameObject.SetActive(false);
    }
  
    //高亮
    void HighLight()
    {
		// Shows the Checkmark sprite on the icon whose tag matches m_selectSkillId and hides it on
		// the rest; icons without that child are left alone.
		if (m_rightList != null)
		{
			foreach (GameObject myObj in m_rightList)
			{
				{
					GameObjectTag goTag = myObj.GetComponent<GameObjectTag>();
					UISprite sprite2 = Global.getChildSpriteByName(myObj, "Checkmark");
					if (sprite2 != null)
					{
					
						if (goTag.objectTag.Equals(m_selectSkillId.ToString()))
						{
							sprite2.alpha = 255.0f;
						}
						else
						{
							sprite2.alpha = 0;
						}
					}
				}
			}
		}
    }

	/// <summary>
	/// Returns distinct profession IDs in first-seen order; the IDs are boxed ints, so Contains
	/// compares them by value.
	/// </summary>
	static ArrayList getAllTypeByList(ArrayList list)
	{
		ArrayList allType = new ArrayList();
		for(int i=0;i<list.Count;i++)
		{
			SocialSkillInfo data = (SocialSkillInfo)list[i];
			if(!allType.Contains(data.m_nProfessionID))
			{
				allType.Add(data.m_nProfessionID);
			}
		}
		return allType;
	}

	/// <summary>
	/// Refreshes the static m_SkillList from the player's guild data, then returns its entries
	/// whose profession ID equals argType, in list order.
	/// </summary>
	static ArrayList getSkillListByType(int argType)
	{
        m_SkillList = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nCollegeSkill;
		ArrayList allType = new ArrayList();
		for(int i=0;i<m_SkillList.Count;i++)
		{
			SocialSkillInfo data = (SocialSkillInfo)m_SkillList[i];
			if(data.m_nProfessionID == argType)
			{
				allType.Add(data);
			}
		}
		return allType;
	}

    /// <summary>
    /// Linear search of m_SkillList that returns the first match, or null when no entry has the ID.
    /// </summary>
    SocialSkillInfo getSkillDataBySkillId(int argSkillId)
    {
        for (int i = 0; i < SocialCollege.m_SkillList.Count; i++)
        {
            SocialSkillInfo data = (SocialSkillInfo)SocialCollege.m_SkillList[i];
                if (data.m_nSkillID == argSkillId)
                {
                    return data;
                }
        
        }
        return null;
    }

	/// <summary>
	/// Indexes a fixed array of five localized names, so valid arguments are 0 through 4.
	/// </summary>
	private String getNameByProfession(int professionid) 
	{
		String[] Race = { Global.GetErrorString("28758"), Global.GetErrorString("28060"), Global.GetErrorString("28061"), Global.GetErrorString("28063"), Global.GetErrorString("28062") };
		return Race[professionid];
	}
    // 协议内容

    //show技能信息
    public void ShowSkillInfo(ArrayList list)
    {
        // Looks the scroll view up by name; if it is not in the scene, no tabs are built.
        scrollView = GameObject.Find("GulidSkillScrollView");

        if (scrollView != null)
        {
            grid = scrollView.GetComponentInChildren<UIGrid>();
            AddLeftItems();
        }
       }

    //升级
    void sendUpdateSkill()
    {
        // Sends the selected tab number and skill ID; the displayed level changes later through
        // updateSkill, not here.
        CXMjlmGuildSkillLevelUp packet = new CXMjlmGuildSkillLevelUp();
        packet.ProfessionID = m_selectProfessionId;
        packet.SkillID = m_selectSkillId;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }
	

}

/// <summary>
/// Left-hand tab that reports its 1-based jobIndex to SocialCollege.Active, treating a press and
/// release that moved no more than dragThreshold vertically as a tap.
/// </summary>
public class SocialCollegeJobButton : MonoBehaviour
{
    private const float dragThreshold = 15f;
	[HideInInspector]
	public int			jobIndex;
	public static SocialCollegeJobButton		Active;
	public GameObject check;
    private float onPressYPos;
 
    [HideInInspector] static private SocialCollegeJobButton checkedPortrait = null;
	void Start()
	{
		Active = this;
		
	}
	
    /// <summary>
    /// Setting true unchecks the previously checked button through the shared static and shows this
    /// one's check object; setting false just hides it.
    /// </summary>
    public bool isChecked
    {
        set
        {
            if (value)
            {
                if (checkedPortrait != null)
                {
                    checkedPortrait.isChecked = false;
                }
                check.SetActive(true);
                checkedPortrait = this;
            }
            else
            {
                check.SetActive(false);
            }
        }
    }

    public void onPress()
    {
        // Input.mousePosition is in screen pixels, so dragThreshold is a pixel distance.
        onPressYPos = Input.mousePosition.y;
    }

    public void onRelease()
    {
        // Example: a press at y 400 and a release at y 410 is a tap; a release at 420 counts as a
        // scroll drag and does nothing.
        if (Mathf.Abs(Input.mousePosition.y - onPressYPos) <= dragThreshold)
        {
            SocialCollege.Active.TapLeftButton(jobIndex);
        }
    }
        
}
