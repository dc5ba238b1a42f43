/*
 * Backs the guild creation screen. refreshUI loads the icon table into pic and shade lists and
 * picks a random starting entry of each, and the change button opens the icon picker.
 * SetSocialIcon takes the picker's choice back, and the create button sends a create-guild packet
 * with the chosen icon IDs and the typed name.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateSocial : MonoBehaviour {
  /// <summary>
  /// The first instance to wake keeps the slot; ChangeSocialIcon reads the chosen names and indices
  /// through it.
  /// </summary>
  public static CreateSocial Active = null;

  void Awake()
  {
    if (Active == null) {
      Active = this;
    }
  }

  public class FrameData
  {
    public int m_ID;
    public int m_Type;
    public string m_IconName;
  }

  public UIInput m_Input;

  public UITexture m_SocialShade;

  public UITexture m_SocialPic;

  public GameObject m_ChangeIcon;

  public GameObject m_CreateSocial;

  public UILabel m_Num;

  public GameObject m_ChangeIconObj;

  private int m_ShadeCurrentIndex;
  private int m_PicCurrentIndex;

  public List<CreateSocial.FrameData> m_Pic = new List<CreateSocial.FrameData>();
  public List<CreateSocial.FrameData> m_Shade = new List<CreateSocial.FrameData>();

  /// <summary>
  /// Icon names of the current choice; ChangeSocialIcon reads them to preselect its cells.
  /// </summary>
  public string m_RandShade  = string.Empty;
  public string m_RandPic  = string.Empty;

  void Start () 
  {
    UIEventListener.Get (m_ChangeIcon).onClick = ChangeIconClick;
    UIEventListener.Get (m_CreateSocial).onClick = CreateSocialClick;

  }
		
  void Update () {

  }

  private void ChangeIconClick(GameObject btn)
  {
    m_ChangeIconObj.SetActive (true);
    ChangeSocialIcon.Active.RefreshUI ();
  }

  private void CreateSocialClick(GameObject btn)
  {
    m_Num.text = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildCreateCost.ToString ();
		CXMjlmCreateGuild stCXMjlmCreateGuild = new CXMjlmCreateGuild ();
		// Needs refreshUI to have run, because the indices must be valid in m_Pic and m_Shade or
		// the list indexer throws. The IDs are cast to short.
		stCXMjlmCreateGuild.m_PicID = (short)m_Pic[m_PicCurrentIndex].m_ID;
		stCXMjlmCreateGuild.m_ShadeID = (short)m_Shade[m_ShadeCurrentIndex].m_ID;
		// The name is sent as UTF-8 with a trailing NUL, and the size is the byte count including
		// it: "Abc" gives 4, and each two-byte character adds 2. Above 255 bytes the byte cast
		// wraps.
		stCXMjlmCreateGuild.m_GuildName = System.Text.Encoding.UTF8.GetBytes(m_Input.value+"\0");
		stCXMjlmCreateGuild.m_GuildNameSize = (byte)(stCXMjlmCreateGuild.m_GuildName.Length);
		stCXMjlmCreateGuild.SetHeaderData();
		ClientDataManager.SendGamePacket(stCXMjlmCreateGuild);
  }

  public void refreshUI()
  {
    SetFrameAndIcon();
    int tempPic = Random.Range(0,m_Pic.Count-1);
    int tempShade = Random.Range(0,m_Shade.Count-1);
    m_RandShade = m_Shade[tempShade].m_IconName;
    m_RandPic = m_Pic[tempPic].m_IconName;
    m_ShadeCurrentIndex = tempShade;
    m_PicCurrentIndex = tempPic;
    
    ABLoader.setGuildIcon(m_SocialShade,m_Shade[tempShade].m_IconName);
    ABLoader.setGuildIcon(m_SocialPic,m_Pic[tempPic].m_IconName);
    
  }
  

  private void SetFrameAndIcon()
  {
    m_Pic.Clear ();
    m_Shade.Clear ();
    for (int i=0; i<DataTables.GetGuildIconNum(); i++) 
    {
      GuildIconData data = DataTables.GetGuildIconData(i);
      if (data == null) {
        continue;
      }
      CreateSocial.FrameData temp = new CreateSocial.FrameData();
      temp.m_ID = data.m_ID;
      temp.m_Type = data.m_Type;
      temp.m_IconName = data.m_Icon;
      
      if (data.m_Type == 1) {
        m_Pic.Add (temp);
      } else if (data.m_Type == 2) {
        m_Shade.Add (temp);
      }
    }
  }

  public void SetSocialIcon(int ShadeIndex,int PicIndex)
  {
    m_ShadeCurrentIndex = ShadeIndex;
    m_PicCurrentIndex = PicIndex;
    m_RandShade = m_Shade[ShadeIndex].m_IconName;
    m_RandPic = m_Pic[PicIndex].m_IconName;
    ABLoader.setGuildIcon(m_SocialShade,m_Shade[ShadeIndex].m_IconName);
    ABLoader.setGuildIcon(m_SocialPic,m_Pic[PicIndex].m_IconName);
  }

}
