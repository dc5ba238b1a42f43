/*
 * Shows the guild competition sign-up window with the event hours, the count of signed-up members,
 * a countdown and an enrol button. OpenWin activates the object, and InitWinState copies the open
 * and end hours from game info and the enrol and member counts from competition data into
 * m_GuildEnter, then displays them. Pressing the button sends an enrol packet, and
 * UpdateUploadState switches the button text between its two states. Update redraws the countdown
 * about once a second while m_GuildEnter.m_times is positive.
 */
using UnityEngine;

public class GuildWin_UploadYourName : MonoBehaviour
{
    public static GuildWin_UploadYourName m_Active;

    public GameObject m_UploadNameObj;//上传姓名按钮
    public UILabel m_UploadDesc;//上传姓名按钮文字
    public UILabel m_DownTimerDesc;//剩余时间
    public UILabel m_RuleContent;//活动信息
    public UILabel m_RuleDesc;//活动规则
    public UILabel m_OpenTimeDesc;//可挑战次数
    public UILabel m_HasPeopleDesc;//已报名
    public UILabel m_DownTimer;//倒计时
    public UILabel m_TimesContent;//活动时间
    public UILabel m_CurHasPeopleNum;//已报名人数

    static string m_path = "UI/GuildPVPUI/EnterWin";

    public static GuildWin_UploadYourName Active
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

                m_Active = WinObj.GetComponent<GuildWin_UploadYourName>();
            }
            return m_Active;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (m_UploadNameObj != null)
            UIEventListener.Get(m_UploadNameObj).onClick = UploadName;
        if (m_UploadDesc != null)
            m_UploadDesc.text = Global.GetErrorString("28622");
        if (m_DownTimerDesc != null)
            m_DownTimerDesc.text = Global.GetErrorString("28623");
        if (m_RuleContent != null)
        {
            // Two-digit hours as elsewhere; the start hour is the end hour minus 24 clamped at 0,
            // so an end of 21 gives "00:00".
            int iEnterOpenTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarOpenTime;
            string strOpenTime = iEnterOpenTime < 10 ? ("0" + iEnterOpenTime.ToString() + ":00") : (iEnterOpenTime.ToString() + ":00");
            int iEnterEndTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarEndTime;
            string strEndTime = iEnterEndTime < 10 ? ("0" + iEnterEndTime.ToString() + ":00") : (iEnterEndTime.ToString() + ":00");
            int iStartTime = iEnterEndTime - 24;
            iStartTime = iStartTime < 0 ? 0 : iStartTime;
            string strStartTime = iStartTime < 10 ? ("0" + iStartTime.ToString() + ":00") : (iStartTime.ToString() + ":00");
            m_RuleContent.text = string.Format(Global.GetErrorString("28638"), strOpenTime, strEndTime, strStartTime, strOpenTime);
        }
        if (m_RuleDesc != null)
            m_RuleDesc.text = Global.GetErrorString("28630");
        if (m_OpenTimeDesc != null)
            m_OpenTimeDesc.text = Global.GetErrorString("28627");
        if (m_HasPeopleDesc != null)
            m_HasPeopleDesc.text = Global.GetErrorString("28628");
    }

    void UploadName(GameObject btn)
    {
        // The enrol packet carries only its header; nothing from the window goes into it.
        CXMJLMGUILDCOMPETENROL tempData = new CXMJLMGUILDCOMPETENROL();
        tempData.SetHeaderData();
        ClientDataManager.SendGamePacket(tempData);
    }

    public void UpdateUploadState(bool isSuccess)
    {
        // true shows the signed-up text, and false shows the enrol prompt.
        if (m_UploadDesc != null)
        {
            if (isSuccess)
                m_UploadDesc.text = Global.GetErrorString("28639");
            else
                m_UploadDesc.text = Global.GetErrorString("28622");
        }
    }

    void InitWinState()
    {
        // Resets the button text to the not-enrolled state on every open.
        UpdateUploadState(false);
        ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_openTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarOpenTime;
        ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_endTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_GuildWarEndTime;
        ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_enteredNum = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nEnrolCount;
        ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_maxPeopleNum = ClientDataManager.CurrNewPlayerData.m_GuildCompetitionData.m_nGuildMemberCount;

        int iOpenTime = ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_openTime;
        int iEndTime = ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_endTime;
        int iEntered = ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_enteredNum;
        int iMaxPeople = ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_maxPeopleNum;
        string strOpenTime = iOpenTime < 10 ? ("0" + iOpenTime.ToString() + ":00") : (iOpenTime.ToString() + ":00");
        string strEndTime = iEndTime < 10 ? ("0" + iEndTime.ToString() + ":00") : (iEndTime.ToString() + ":00");
        if(m_TimesContent != null)
        {
            // Hours 9 and 21 give " 09:00 - 21:00".
            m_TimesContent.text = " " + strOpenTime + " - " + strEndTime;
        }
        if (m_CurHasPeopleNum != null)
        {
            // The colour tag covers the count and the slash, so 12 of 30 gives
            // "[61F9A1FF]12/[-]30".
            m_CurHasPeopleNum.text = "[61F9A1FF]" + iEntered.ToString() + "/[-]" + iMaxPeople.ToString();
        }
    }

    public void OpenWin()
    {
        gameObject.SetActive(true);
        InitWinState();
    }

    private void refreshTime()
    {
        // A non-positive time hides the countdown label instead of showing zero.
        if (ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times <= 0)
        {
            if (m_DownTimer != null)
            {
                m_DownTimer.enabled = false;
            }
            return;
        }
        if (m_DownTimer != null)
        {
            m_DownTimer.enabled = true;
            m_DownTimer.text = Global.GetTimeString(ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times);
        }
    }

    /// <summary>
    /// Starts above 1 so the first Update with time left refreshes the countdown at once.
    /// </summary>
    private float m_refreshtime = 1.1f;

    void Update()
    {
        if (ClientDataManager.CurrNewPlayerData.m_GuildEnter.m_times > 0)
        {
            // Unscaled time keeps the countdown running when Time.timeScale changes, and
            // subtracting 1 carries the leftover into the next second.
            m_refreshtime += Time.unscaledDeltaTime;
            if (m_refreshtime >= 1.0f)
            {
                refreshTime();
                m_refreshtime = m_refreshtime - 1.0f;
            }
        }
    }

    public void HideWin()
    {
        gameObject.SetActive(false);
    }
}
