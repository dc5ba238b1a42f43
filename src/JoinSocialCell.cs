/*
 * Holds widget references for one guild listing, with two icon textures, several labels and a send
 * button, all filled by other code.
 */
using UnityEngine;

public class JoinSocialCell : MonoBehaviour {

  public UITexture m_Shade;

  public UITexture m_Pic;

  public UILabel m_SocialLevel;

  public UILabel m_Des;

  public UILabel m_CurrentNum;

  public UILabel m_TotalNum;

  public UILabel m_Limit;
 
  public UILabel m_LevelLimit;

  public UILabel m_GuildName;

  public GameObject m_SendButton;

  public UILabel m_SendButtonName;

  public UISprite m_ButtonBackSprite;
	void Start () {
	}
	
	void Update () {
	
	}
}
