/*
 * Holds widget references for one member row, filled by other code. Start sets two caption labels
 * from strings looked up by numeric key.
 */
using UnityEngine;

public class MemberMangerCell : MonoBehaviour {

  public UISprite m_Frame;

  public UITexture m_Icon;

  public UISprite m_Left;

  public UILabel m_PlayerName;

  public UILabel m_GuildPosition;

  public UILabel m_ActivityNum;

  public UILabel m_LoginTime;

  public UIToggle toggle; 
  public UILabel m_Level;
  public UILabel m_Activi;
  public UILabel m_Login;
  void Start () 
  {
    m_Activi.text = Global.GetErrorString("28393");
    m_Login.text = Global.GetErrorString("28383");
  }
	
  void Update () 
  {
   
  }
}
