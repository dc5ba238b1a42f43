/*
 * Runs a code-redemption panel: the redeem button sends the typed text as a gift-code packet, or
 * shows a message if it is empty, and closing plays the scale tween in reverse while Update counts
 * down 0.3 seconds before hiding MainObj.
 */
using UnityEngine;

public class DuiHuanDaoJu : MonoBehaviour 
{
    public GameObject MainObj;
    public TweenPosition tween;
    /// <summary>
    /// Set by Close; while it is true, Update decreases m_DuiHuanDaoJuTime each frame and, once
    /// that reaches zero, clears the flag and hides the panel.
    /// </summary>
    bool CanDuiHuanDaoJuInfo = false;
    public GameObject CloseBtn;
    public UIInput Input;
    public TweenScale MainScale;
    public GameObject DuiHuanObj;

    public UILabel m_TitleLabel;
    public UILabel m_InputLabel;
    public UILabel m_ButtonLabel; 
    float m_DuiHuanDaoJuTime=0.3f;
	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(MainObj).onClick = Close;
        UIEventListener.Get(CloseBtn).onClick = Close;
        UIEventListener.Get(DuiHuanObj).onClick = DuiHuanClick;

        m_TitleLabel.text = Global.GetErrorString("28167");
        m_InputLabel.text = Global.GetErrorString("28172");
        m_ButtonLabel.text = Global.GetErrorString("28167");

	}
	void Update () 
    {
        if (CanDuiHuanDaoJuInfo)
        {
            if (m_DuiHuanDaoJuTime>0)
            {
                m_DuiHuanDaoJuTime -= Time.deltaTime;
            }
            else
            {
                CanDuiHuanDaoJuInfo = false;
                m_DuiHuanDaoJuTime = 0;
                MainObj.SetActive(false);
            }
        }
    }
  
    //兑换按钮
    void DuiHuanClick(GameObject Obj)
    {
        if (Input.value.Length>0)
        {
            CXMjlmCodeGift m = new CXMjlmCodeGift();
            m.m_DuiHuanMa = Input.value + '\0';
            // Counts UTF-8 bytes including the added terminator, so input "ABC" gives 4.
            m.m_DuiHuanMaSize = (byte)System.Text.Encoding.UTF8.GetBytes(Input.value + '\0').Length;
            m.SetHeaderData();
            ClientDataManager.SendGamePacket(m);

        }
        else
        {
            TextLabel.Active.getTextLabel("2000007");
        }
    }
    //关闭按钮
    void Close(GameObject obj)
    {
        TweenScale tweens = MainScale.GetComponent<TweenScale>();
        tweens.enabled = true;
        tweens.PlayReverse();

        CanDuiHuanDaoJuInfo = true;
        // Restarts the countdown, so each close hides the panel about 0.3 seconds after the
        // reverse tween starts.
        m_DuiHuanDaoJuTime = 0.3f;
    }
}
