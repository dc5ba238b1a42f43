/*
 * Holds the widget references for one guild member row, which SocialRoom.CreateCell fills with
 * member data. On Start it sets four fixed caption labels from strings looked up by key.
 */
using UnityEngine;

public class SocialMemberCell : MonoBehaviour {

	public  UISprite m_Frame;
	public  UISprite m_Left;
	public  UITexture m_Icon;
    public  UILabel m_SocialName;
	public  UILabel m_Profession;
	public  UILabel m_TodayActivityNum;
	public  UILabel m_LoginTime;
	public  UILabel m_FightValue;
	public  GameObject m_ChallageBtn;
    public UILabel m_Level;
    public UIToggle  toggle;
    public UILabel m_TodayActivity;
    public UILabel m_Fight;
    public UILabel m_Login;
    public UILabel m_ButtonLabel;


	// Use this for initialization
	void Start () {
        // Captions are set only when all four labels are assigned. If any one is missing, all four
        // keep their prefab text.
        if (m_TodayActivity != null && m_Fight != null && m_Login != null && m_ButtonLabel != null)
        {
            m_TodayActivity.text = Global.GetErrorString("28302");
            m_Fight.text = Global.GetErrorString("27985") + ":";
            m_Login.text = Global.GetErrorString("28033") + ":";
            m_ButtonLabel.text = Global.GetErrorString("28081");
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

}
