/*
 * Holds widget references for one player row, filled by other code. Start sets three caption
 * labels from strings looked up by numeric key.
 */
using UnityEngine;

public class JoinSingleDataCell : MonoBehaviour {

  public UISprite m_Frame;

  public UITexture m_Icon;

  public UISprite m_Left;

  public UILabel m_Level;

  public UILabel m_PlayerName;

  public UILabel m_FightValue;

  public UILabel m_JoinTime;
 
  public UILabel m_LoginTime;

  public UIToggle toggle; 
  public UILabel m_Shenqing;
  public UILabel m_Login;
  public UILabel m_Fight;
		
	void Start () 
	{
    m_Shenqing.text = Global.GetErrorString("28382");
    m_Login.text = Global.GetErrorString("28383");
    m_Fight.text = Global.GetErrorString("28100");
	}
	
  void Update () 
	{
	
	}
}
