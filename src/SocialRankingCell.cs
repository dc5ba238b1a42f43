/*
 * Holds the widget references for one guild ranking row. Start fills its four fixed captions from
 * keyed strings, and the guild caption gets a trailing colon.
 */
using UnityEngine;

public class SocialRankingCell : MonoBehaviour {
    public UILabel m_RankNum;
    public UILabel m_PlayerName;
    public UILabel m_PlayerLevel;
    public UILabel m_FightValue;
    public UILabel m_SocialName;
    public UILabel m_StarNum;
    public UILabel m_GetAward;
    public UISprite m_RankBack;

    public UILabel m_FightDes;
    public UILabel m_Social;
    public UILabel m_StarNumLabel;
    public UILabel m_GetNum;
	// Use this for initialization
	void Start () {
        // There is no null check here, so all four caption labels must be assigned on the prefab
        // or Start throws.
        m_FightDes.text = Global.GetErrorString("28202");
        m_Social.text = Global.GetErrorString("28350")+":";
        m_StarNumLabel.text = Global.GetErrorString("28763");
        m_GetNum.text = Global.GetErrorString("28764");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
