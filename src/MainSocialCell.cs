/*
 * One cell of the menu built by HasSocial.RefreshUI. Every frame, Update sets the red point from
 * m_socialType: type 4 asks SocialDelegation, type 2 defers to HasSocial.CheckGuildDonateTime, and
 * type 5 asks ProfessionalChallage while that exists.
 */
using UnityEngine;

public class MainSocialCell : MonoBehaviour {
  public GameObject m_Main;

  public UISprite m_BackGround;

  public UILabel m_SocialName;
  
  public UITexture m_SocialIcon;

  public UISprite m_RedPoint;

  public int m_socialType = 0;

  void Start () {

  }

  void Update () {
    if(m_socialType == 4)
    {
      bool shouldShow = SocialDelegation.updateShowRedPoint();
      if(shouldShow)
      {
        this.m_RedPoint.gameObject.SetActive(true);
      }
      else
      {
        this.m_RedPoint.gameObject.SetActive(false);

      }
    }

    //检测公会捐献红点
    if (m_socialType == 2 && HasSocial.Active)  //公会捐献
    {
        HasSocial.Active.CheckGuildDonateTime(m_RedPoint.gameObject);
    }

    //检测专业挑战红点
    if(m_socialType == 5 && ProfessionalChallage.Active)
    {
        var shouldShow = ProfessionalChallage.updateShowRedPoint();
        this.m_RedPoint.gameObject.SetActive(shouldShow);
    }
  }
}
