/*
 * Runs the guild main menu. Awake clones each panel prefab under m_MainObj, hidden, keeping list
 * positions equal to SocialType values so a panel is found by casting its type to an index.
 * RefreshUI rebuilds the grid with one MainSocialCell per SocialType and names each cell by its
 * value. CellTypeClick parses that name back to open the panel or send the request for that entry.
 * Red points come from each cell's m_socialType and from UpdateGuildComeRedState.
 */
using UnityEngine;
using System.Collections.Generic;

public class HasSocial : MonoBehaviour {

  /// <summary>
  /// Member order matters: the values 0 to 7 are used as cell names, as indexes into
  /// m_InitSocialPanel and as the fixed list in RefreshUI.
  /// </summary>
  private enum SocialType
  {
    SocialRoom,
    SocialShop,
    SocialHieron,
    SocialDelagate,
	  SocialChallage,
	  SocialWarCollege,
    SocialContest,
    MainlandKing,
  }

  public static HasSocial Active = null;

  public UIScrollView m_ScrollView;

  public UIGrid m_Grid;

  public List<GameObject> m_SocialPanel = new List<GameObject> ();
  /// <summary>
  /// Clones of m_SocialPanel in the same order; a null source keeps a null placeholder so later
  /// indices still line up.
  /// </summary>
  public List<GameObject> m_InitSocialPanel = new List<GameObject>();

  public GameObject m_MainObj;

  private MainSocialCell m_GuildCompetitionCell = null;         //系统公会争霸入口
  private GameObject m_Prefab;


  void Awake()
  {


    if (Active == null) {
      Active = this;

    }

    m_InitSocialPanel.Clear ();

    foreach (GameObject obj in m_SocialPanel) {

      if(obj == null)
      {
        m_InitSocialPanel.Add(null);
      }
      else
      {
        GameObject temp = GameObject.Instantiate (obj) as GameObject;
        temp.transform.parent = m_MainObj.transform;
        // Assigning transform.parent keeps the world transform, so the local values are reset
        // afterwards. This puts the clone at the parent's origin with the source's own local
        // rotation and scale.
        temp.transform.localPosition = new Vector3 (0, 0, 0);
        temp.transform.localRotation = obj.transform.localRotation;
        temp.transform.localScale = obj.transform.localScale;
        // Clones start hidden, and CellTypeClick activates them.
        temp.SetActive (false);

        if(temp != null)
        {
          m_InitSocialPanel.Add(temp);
        }
      }
    }
  }

  void Start () {

  }

  void Update () {

  }

  public void RefreshUI()
  {
    // The prefab is loaded once and kept for later refreshes.
    m_Prefab = m_Prefab ?? (Resources.Load ("UI/Social/MainSocialCell")) as GameObject;
    
    // Destroy is deferred to the end of the frame, so the loop sees the same childCount and visits
    // every old cell.
    for (int i=0; i<m_Grid.transform.childCount; i++) {
      GameObject temp = m_Grid.transform.GetChild(i).gameObject;
      GameObject.Destroy(temp);
    }
    m_ScrollView.ResetPosition ();
    // One cell per SocialType member in enum order; this list has to grow with the enum.
    int[] iii ={0,1,2,3,4,5,6,7};
    foreach(int intencode in iii) {
      if (m_Prefab != null) {
        GameObject temp = NGUITools.AddChild(m_Grid.gameObject, m_Prefab);
        temp.name = intencode.ToString();
        MainSocialCell cell = temp.GetComponent<MainSocialCell>();
        Texture tempTexure = null;
        SocialType type = (SocialType)intencode;
        switch (type)
        {
        case SocialType.SocialRoom:
          cell.m_SocialName.text = Global.GetErrorString("3000002");
          tempTexure = Resources.Load("UI/UITexture/Guild/guildhall") as Texture;
          cell.m_SocialIcon.mainTexture = tempTexure;
          break;
        case SocialType.SocialShop:
          cell.m_SocialName.text = Global.GetErrorString("3000003");
          tempTexure = Resources.Load("UI/UITexture/Guild/guildshop") as Texture;
          cell.m_SocialIcon.mainTexture = tempTexure;
          break;
        case SocialType.SocialHieron:
          cell.m_SocialName.text = Global.GetErrorString("3000004");
          tempTexure = Resources.Load("UI/UITexture/Guild/guildtemple") as Texture;
          cell.m_SocialIcon.mainTexture = tempTexure;
          // m_socialType drives the cell's own red point in MainSocialCell.Update, which reads 2,
          // 4 and 5. The room, shop and last entries keep the prefab's value.
          cell.m_socialType = 2;
          break;
        case SocialType.SocialDelagate:
          cell.m_SocialName.text = Global.GetErrorString("3000005");
          tempTexure = Resources.Load("UI/UITexture/Guild/guildbounty") as Texture;
          cell.m_SocialIcon.mainTexture = tempTexure;
          cell.m_socialType = 4;
          break;
        case SocialType.SocialChallage:
            cell.m_SocialName.text = Global.GetErrorString("3000006");
            tempTexure = Resources.Load("UI/UITexture/Guild/guildchallenge") as Texture;
            cell.m_SocialIcon.mainTexture = tempTexure;
            cell.m_socialType = 5;
	    	break;
		  case SocialType.SocialWarCollege:
		    cell.m_SocialName.text = Global.GetErrorString("3000007");
		    tempTexure = Resources.Load("UI/UITexture/Guild/guildacademy") as Texture;
		    cell.m_SocialIcon.mainTexture = tempTexure;
			  cell.m_socialType = 6;
	    	break;
        case SocialType.SocialContest:
            cell.m_SocialName.text = Global.GetErrorString("28611");
            tempTexure = Resources.Load("UI/UITexture/Guild/GvG") as Texture;
            // The contest and last entries move their icon to y 65 and call MakePixelPerfect,
            // which sizes the widget to its texture.
            Vector3 posTemp = cell.m_SocialIcon.transform.localPosition;
            posTemp.y = 65f;
            cell.m_SocialIcon.transform.localPosition = posTemp;
            cell.m_SocialIcon.mainTexture = tempTexure;
            cell.m_SocialIcon.MakePixelPerfect();
            cell.m_socialType = 9;
            m_GuildCompetitionCell = cell;      //保存公会争霸图标引用，用于更新小红点
            // The red point shows when the player's competition red-point count is above zero.
            UpdateGuildComeRedState(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_GuildCompeteRedPoint > 0 ? true : false);
	    	break;
        case SocialType.MainlandKing:
          cell.m_SocialName.text = Global.GetErrorString("28775");
          tempTexure = Resources.Load("UI/UITexture/Guild/guildgate") as Texture;
          Vector3 posTempKing = cell.m_SocialIcon.transform.localPosition;
          posTempKing.y = 65f;
          cell.m_SocialIcon.transform.localPosition = posTempKing;
          cell.m_SocialIcon.mainTexture = tempTexure;
          cell.m_SocialIcon.MakePixelPerfect();
          break;
        }
        UIEventListener.Get(temp).onClick = CellTypeClick;
      }
    }

    m_Grid.repositionNow = true;
  }

  public void UpdateGuildComeRedState(bool res)         //公会争霸小红点状态
  {
      if(m_GuildCompetitionCell != null)
          m_GuildCompetitionCell.m_RedPoint.gameObject.SetActive(res);
  }

  private void CellTypeClick(GameObject Btn)
  {
    int getInt = int.Parse (Btn.name);
    SocialType type = (SocialType)getInt;
    switch (type) 
    {
	    case SocialType.SocialRoom:
	      {
	        m_InitSocialPanel[(int)SocialType.SocialRoom].SetActive(true);
	        // The base info request is only sent when the player's guild ID is above zero.
	        if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID > 0) {
	          CXMjlmGuildBaseInfo stCXMjlmGuildBaseInfo = new CXMjlmGuildBaseInfo ();
	          stCXMjlmGuildBaseInfo.m_GuildID = ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nGuildID;
	          stCXMjlmGuildBaseInfo.SetHeaderData ();
	          ClientDataManager.SendGamePacket (stCXMjlmGuildBaseInfo);
	        }
	        break;
	      }
	    case SocialType.SocialShop:
	      {
	        // Shop data is requested before the panel opens, and ShowAllGuildStore runs once the
	        // panel is active.
	        GuildStoreManager.Active.GetAllShopData();
	        HasSocial.Active.m_InitSocialPanel[(int)SocialType.SocialShop].SetActive(true);
          GuildStoreManager.Active.ShowAllGuildStore();
	        break;
	      }
	    case SocialType.SocialHieron:
	      {
          m_InitSocialPanel[(int)SocialType.SocialHieron].SetActive(true);
          GetAllGuildDonateListData();
          if(GuildNewDonateManager.Active != null)
          {
              GuildNewDonateManager.Active.GuildDonateRefresh();
              //每天第一次发起捐献按钮默认选中
              if(ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nLaunchCollectionNum != 0)
              {
                  GuildNewDonateManager.Active.m_MuJuanBtn.gameObject.GetComponent<UIToggle>().value = true;
              }
              else
              {
                  GuildNewDonateManager.Active.m_JuanZengBtn.gameObject.GetComponent<UIToggle>().value = true;
              }
          }
	        break;
	      }
	    case SocialType.SocialDelagate:
	      {
	        m_InitSocialPanel[(int)SocialType.SocialDelagate].SetActive(true);
	        getSocialCollegeDelegation();
	        break;
	      }
	    case SocialType.SocialChallage:
	        // When Global.LevelPass fails for the configured level, the method returns and the
	        // panel stays hidden.
	        if (!Global.LevelPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildFightLevel)) {
	          return;
	        } 
	        m_InitSocialPanel[(int)SocialType.SocialChallage].SetActive(true);
	        ProfessionalChallage.Active.RefreshUI();
	       break;      
	    
	    case SocialType.SocialWarCollege:
	        if (!Global.LevelPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildSkillLevel)) {
	          return;
	        }
	        m_InitSocialPanel[(int)SocialType.SocialWarCollege].SetActive(true);
	        getSocialCollegeSkillInfo();
	      break;
	     
	    case SocialType.SocialContest:
          // The contest entry opens no panel; it only sends through GuildPVPRank when that exists.
          SendGuildCompetition();
          break;
      case SocialType.MainlandKing:
          TextLabel.Active.getTextLabel("28776");
          break;
    }
  }

  public void SendGuildCompetition()
  {
      if (GuildPVPRank.Active != null)
          GuildPVPRank.Active.SendWinState(1);
  }

  //----------------技能相关信息----------------
  //获取当前技能信息
  private void getSocialCollegeSkillInfo()
  {
    CXMjlmGuildSkillInfo stCXMjlmGuildSkillInfo = new CXMjlmGuildSkillInfo ();
    stCXMjlmGuildSkillInfo.SetHeaderData ();
    ClientDataManager.SendGamePacket (stCXMjlmGuildSkillInfo);
  }

  //----------------悬赏任务相关信息----------------
  //获取悬赏任务
  private void getSocialCollegeDelegation()
  {
    CXMjlmGetBountyTask stCXMjlmGetBountyTask = new CXMjlmGetBountyTask ();
    stCXMjlmGetBountyTask.SetHeaderData ();
    ClientDataManager.SendGamePacket (stCXMjlmGetBountyTask);
  }

  #region 捐献
  public void GetAllGuildDonateListData()
  {
      CXMjlmGuildDonateList msg = new CXMjlmGuildDonateList();
      msg.SetHeaderData();
      ClientDataManager.SendGamePacket(msg);
  }

  //---------------发起捐献小红点
  public void CheckGuildDonateTime(GameObject obj)
  {
      // Called every frame by MainSocialCell for type 2 cells: the given red point is shown while
      // the launch collection count is above zero.
      if (ClientDataManager.CurrNewPlayerData.m_GuildplayerInfo.m_nLaunchCollectionNum > 0)
          obj.SetActive(true);
      else
          obj.SetActive(false);
  }
  #endregion
}
