/*
 * Shows the guild inspire window, where a player can buy a small or large inspire with diamonds to
 * raise HP and reward bonuses, and can read the rule text and purchase log. OpenWin activates the
 * object and calls InitWinState, which copies the two prices from game info into m_GuildInspire
 * and fills the sliders, percentages and history text. Update redraws the countdown about once a
 * second while m_inspireOpenTime is positive. Both buy buttons refuse when the HP and reward
 * bonuses are both full, and otherwise open a confirmation MsgBox whose type marks which purchase
 * it is for.
 */
using UnityEngine;

public class GuildWin_Inspire : MonoBehaviour
{
    /// <summary>
    /// Cached instance behind Active; null until the prefab is first loaded.
    /// </summary>
    public static GuildWin_Inspire m_Active;

    public UILabel m_OpenTimeDesc;//次数开启时间
    public UILabel m_Title;//标题
    public UILabel m_AddHpDesc;//增加生命
    public UILabel m_AddAwardDesc;//增加奖励
    public UILabel m_RuleDesc;//规则
    public UILabel m_InspireDesc;//小型鼓舞
    public UILabel m_BigInspireDesc;//大型鼓舞
    public UILabel m_Times;
    public UILabel m_AddHpVal;//增加生命百分比
    public UILabel m_AddAwardVal;//增加奖励百分比
    public UILabel m_HistoryInfos;//历史记录
    public UILabel m_InspireDiamond;//小型鼓舞钻石
    public UILabel m_BInspireDiamond;//大型鼓舞钻石
    public UILabel m_RuleWinTitle;//规则标题
    public UILabel m_RuleWinContent;//规则内容

    public GameObject m_RuleObj;//规则按钮
    public GameObject m_InspireObj;//鼓舞按钮
    public GameObject m_BigInspireObj;//大型鼓舞按钮
    public GameObject m_RuleContentObj;//规则显示按钮
    public GameObject m_CloseRuleObj;//关闭规则

    public UISlider m_hpSlider;//生命增加进度条
    public UISlider m_awardSlider;//奖励增加进度条

    static string m_path = "UI/GuildPVPUI/InspireWin";
    public static GuildWin_Inspire Active
    {
        get
        {
            // Builds the window on first access under the GuildPVPRank window, with its local
            // transform reset to the parent's origin at unit size.
            if (m_Active == null)
            {
                GameObject go = (GameObject)Resources.Load(m_path);
                var WinObj = (GameObject)GameObject.Instantiate(go);
                WinObj.transform.parent = GuildPVPRank.Active.transform;
                WinObj.transform.localPosition = Vector3.zero;
                WinObj.transform.localRotation = Quaternion.identity;
                WinObj.transform.localScale = Vector3.one;

                m_Active = WinObj.GetComponent<GuildWin_Inspire>();
            }
            return m_Active;
        }
    }

    /// <summary>
    /// Starts above 1 so the first Update with time left refreshes the label at once.
    /// </summary>
    private float m_refreshtime = 1.1f;
    // Use this for initialization
    void Start()
    {
        if (m_OpenTimeDesc != null)
            m_OpenTimeDesc.text = Global.GetErrorString("28646");
        if (m_Title != null)
            m_Title.text = Global.GetErrorString("28633");
        if (m_AddHpDesc != null)
            m_AddHpDesc.text = Global.GetErrorString("28631");
        if (m_AddAwardDesc != null)
            m_AddAwardDesc.text = Global.GetErrorString("28632");
        if (m_RuleDesc != null)
            m_RuleDesc.text = Global.GetErrorString("28630");
        if (m_InspireDesc != null)
            m_InspireDesc.text = Global.GetErrorString("28634");
        if (m_BigInspireDesc != null)
            m_BigInspireDesc.text = Global.GetErrorString("28635");
        if (m_RuleWinTitle != null)
            m_RuleWinTitle.text = Global.GetErrorString("28637");
        if (m_RuleWinContent != null)
        {
            // Same hour formatting as the competition window: two-digit hours, and a start hour of
            // end minus 24 clamped at 0.
            int iEnterOpenTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarOpenTime;
            string strOpenTime = iEnterOpenTime < 10 ? ("0" + iEnterOpenTime.ToString() + ":00") : (iEnterOpenTime.ToString() + ":00");
            int iEnterEndTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarEndTime;
            string strEndTime = iEnterEndTime < 10 ? ("0" + iEnterEndTime.ToString() + ":00") : (iEnterEndTime.ToString() + ":00");
            int iStartTime = iEnterEndTime - 24;
            iStartTime = iStartTime < 0 ? 0 : iStartTime;
            string strStartTime = iStartTime < 10 ? ("0" + iStartTime.ToString() + ":00") : (iStartTime.ToString() + ":00");
            m_RuleWinContent.text = string.Format(Global.GetErrorString("28638"), strOpenTime, strEndTime, strStartTime, strOpenTime);
        }

        if (m_RuleObj != null)
            UIEventListener.Get(m_RuleObj).onClick = ShowRuleWin;
        if (m_InspireObj != null)
            UIEventListener.Get(m_InspireObj).onClick = ClickInspire;
        if (m_BigInspireObj != null)
            UIEventListener.Get(m_BigInspireObj).onClick = ClickBigInspire;
        if (m_CloseRuleObj != null)
            UIEventListener.Get(m_CloseRuleObj).onClick = HideRuleWin;
    }

    private void refreshTime()
    {
        // A non-positive time hides the label instead of showing zero.
        if (ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime <= 0)
        {
            if (m_Times != null)
            {
                m_Times.enabled = false;
            }
            return;
        }
        if (m_Times != null)
        {
            m_Times.enabled = true;
            m_Times.text = Global.GetTimeString(ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime);
        }
    }

    void Update()
    {
        if (ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_inspireOpenTime > 0)
        {
            // Unscaled time keeps the countdown running when Time.timeScale changes. Subtracting 1
            // keeps the leftover, so 1.1 plus 0.02 gives 1.12, which refreshes and leaves 0.12.
            m_refreshtime += Time.unscaledDeltaTime;
            if (m_refreshtime >= 1.0f)
            {
                refreshTime();
                m_refreshtime = m_refreshtime - 1.0f;
            }
        }
    }

    private void InitWinState()
    {
        // Prices are copied into m_GuildInspire here, so ClickInspire and ClickBigInspire use the
        // values from the last open.
        ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_smallInspireMoney = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarInspireDiamond;
        ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_bigInspireMoney = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarBigInspireDiamond;
        // Bonuses are percentages, so 35 puts the slider at 0.35; the labels truncate to whole
        // numbers, so 35.8 reads "35%".
        if(m_hpSlider != null)
            m_hpSlider.value = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_hpAddVal/100.0f;
        if (m_awardSlider != null)
            m_awardSlider.value = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_awardAddVal/100.0f;
        int iHpValue = (int)ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_hpAddVal;
        int iAwardValue = (int)ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_awardAddVal;
        if (m_AddHpVal != null)
            m_AddHpVal.text = iHpValue.ToString() + "%";
        if (m_AddAwardVal != null)
            m_AddAwardVal.text = iAwardValue.ToString() + "%";
        if (m_InspireDiamond != null)
            m_InspireDiamond.text = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_smallInspireMoney.ToString();
        if (m_BInspireDiamond != null)
            m_BInspireDiamond.text = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_bigInspireMoney.ToString();

        string strContent = string.Empty;
        int iMax = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_historyInfo.Count;
        // Walks the log from its last element to its first, so the last stored entry is printed on
        // top. Each line is a coloured timestamp, an ideographic space and the log text, with
        // ordinary spaces turned into ideographic ones. Null entries are skipped, and an empty log
        // leaves the text empty.
        for (int i = 0; i < iMax;i++ )
        {
            int iStart = iMax - i - 1;
            ClientDefine.GuildInspireLogData data = ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_historyInfo[iStart];
            if(data != null)
            {
                System.DateTime dt = Utility.DateTimeFromUnixTime(data.m_nLogTime);
                string strContent1 = data.m_nLogText;
                strContent1 = strContent1.Replace(" ", "　");
                string strTime = dt.ToString("yyyy/MM/dd,HH:mm:ss");
                string iTemp = strContent;
                strContent = iTemp + "[55371C]" + strTime + "[-]　" + strContent1 + "\n";
            }
        }
        if(m_HistoryInfos != null)
        {
            m_HistoryInfos.text = strContent;
        }
    }

    private void ShowRuleWin(GameObject btn)
    {
        if (m_RuleContentObj != null)
            m_RuleContentObj.SetActive(true);
    }

    private void HideRuleWin(GameObject btn)
    {
        if (m_RuleContentObj != null)
            m_RuleContentObj.SetActive(false);
    }

    private bool isAllMax()
    {
        // Both bonuses must exceed 99.99; if only one is full, buying is still allowed.
        if (ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_hpAddVal > 99.99f && ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_awardAddVal > 99.99f)
            return true;
        return false;
    }

    private void ClickInspire(GameObject btn)
    {
        if (isAllMax())
        {
            TextLabel.Active.getTextLabel("28649");
            return;
        }
        ShowBuyPopWin(0, ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_smallInspireMoney);
    }

    private void ClickBigInspire(GameObject BTN)
    {
        if (isAllMax())
        {
            TextLabel.Active.getTextLabel("28649");
            return;
        }
        ShowBuyPopWin(1, ClientDataManager.CurrNewPlayerData.m_GuildInspire.m_bigInspireMoney);
    }

    private void ShowBuyPopWin(int _type,int _cost)
    {
        string strTemp = string.Empty;
        MsgBox.MsgBoxType iType = MsgBox.MsgBoxType.None;
        // Type 0 is the small inspire and any other value the large one; the message shows the
        // cost and the player's current diamonds.
        if (_type == 0)//小型鼓舞
        {
            strTemp = string.Format(Global.GetErrorString("28647"), _cost, ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond);
            iType = MsgBox.MsgBoxType.GuildInspire;
        }
        else
        {
            strTemp = string.Format(Global.GetErrorString("28648"), _cost, ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond);
            iType = MsgBox.MsgBoxType.GuildInspireBig;
        }
        MsgBox.Active.SetMsgBox(strTemp, iType);
    }

    public void OpenWin()
    {
        // The object is activated before its labels and sliders are filled.
        gameObject.SetActive(true);
        InitWinState();
    }

    public void HideWin()
    {
        gameObject.SetActive(false);
    }
}
