/*
 * Holds the inspector-assigned widgets for one display cell and, on Start, fills its advanced
 * label with a localized string looked up by ID.
 */
using UnityEngine;

public class CastingCell : MonoBehaviour
{
  public GameObject m_MainObj;
  public UISprite m_BackColor;
  public UITexture m_Icon;
  public UISprite m_Frame;
  public UILabel m_IconName;
  public UILabel m_FightValue;
  public GameObject m_Mengban;
  public UISprite m_Selectbg;
  public GameObject m_advanced;
  public UILabel  m_advancedLabel;
  public GameObject m_Start;

  void Start ()
  {
    m_advancedLabel.text = Global.GetErrorString("28722");
  }
}
