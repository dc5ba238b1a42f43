/*
 * Holds references to the widgets of one cell. On Start it only fills the label on m_NumDes with a
 * looked-up string plus a colon, so m_NumDes must carry a UILabel.
 */
using UnityEngine;


public class BaoShiCell : MonoBehaviour 
{	
	public UISprite	m_Frame;
	public UISprite m_BackColor;
	public UITexture m_Icon;
	public UILabel m_NameUL;
	public GameObject m_NumDes;
	public UILabel m_Num;
	public UILabel m_AttrDes0;
	public UILabel m_AttrNum0;
	public UILabel m_AttrDes1;
	public UILabel m_AttrNum1;
	public UISprite m_ClickIcon;
	public UILabel m_ClickDes;
	public GameObject m_Btn;

	// Use this for initialization
	void Start ()
	{	
		m_NumDes.GetComponent<UILabel>().text = Global.GetErrorString("28000") + ":";
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
