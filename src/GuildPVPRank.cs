/*
 * Drives the guild PVP panel and its three sub-windows. Awake registers the component as the
 * static Active instance and sets the title. SendWinState sends a competition-data request
 * carrying a quest type and m_testType. RecvWinState maps 1, 2 or 3 to one of three sub-windows,
 * each opened alongside the base-info window while the other two are hidden. StartGuildBattle
 * records the current instance, switches to instance 101 with the GuildBattle fight type and loads
 * the DynamicArena scene. InitRankData passes rank data on to m_Ranks.
 */
using UnityEngine;

public class GuildPVPRank : MonoBehaviour {

    /// <summary>
    /// Each Awake overwrites this, so it points to the most recently woken panel.
    /// </summary>
    public static GuildPVPRank Active = null;
    public GameObject m_CloseBtn;

    public UILabel m_titleDesc;

    public GuildRankInfos m_Ranks;
    /// <summary>
    /// Sent as m_TestType in every SendWinState request.
    /// </summary>
    public short m_testType = 1;

    void Awake()
    {
        Active = this;

        if (m_titleDesc != null)
        {
            m_titleDesc.text = Global.GetErrorString("28611");
        }
    }
	// Use this for initialization
	void Start () {
        if (m_CloseBtn != null)
        {
            UIEventListener.Get(m_CloseBtn).onClick = CloseButton;
        }
	}

    private void CloseButton(GameObject Btn)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// inspire 1，upload name 2，competition 3
    /// </summary>
    public void SendWinState(int _type)
    {
        CXMJLMGUILDCOMPETDATA _msg = new CXMJLMGUILDCOMPETDATA();
        // The int is narrowed to short; the values 1, 2 and 3 match the cases RecvWinState
        // switches on.
        _msg.m_QuestType = (short)_type;
        _msg.m_TestType = m_testType;
        _msg.SetHeaderData();

        ClientDataManager.SendGamePacket(_msg);
    }

    public void RecvWinState(int _index)
    {
        // Without the social panel there is nothing to host the sub-windows, so the call does
        // nothing.
        if (HasSocial.Active == null)
        {
            return;
        }
        // Element 6 of m_InitSocialPanel is shown before the switch, so an index other than 1 to 3
        // still shows it but opens no sub-window.
        HasSocial.Active.m_InitSocialPanel[6].SetActive(true);

        switch (_index)
        {
            case 1:
                OpenWinInspire();
                break;
            case 2:
                OpenWinUploadname();
                break;
            case 3:
                OpenWinCompetition();
                break;
        }
    }

    public void OpenWinCompetition()
    {
        // Each Open method shows base info, hides the other two sub-windows and then opens its
        // own, so only one of the three is left open.
        GuildWin_BaseInfo.Active.OpenWin();
        GuildWin_Inspire.Active.HideWin();
        GuildWin_UploadYourName.Active.HideWin();
        GuildWin_Competition.Active.OpenWin();
    }

    public void OpenWinInspire()
    {
        GuildWin_BaseInfo.Active.OpenWin();
        GuildWin_UploadYourName.Active.HideWin();
        GuildWin_Competition.Active.HideWin();

        GuildWin_Inspire.Active.OpenWin();
    }

    public void OpenWinUploadname()
    {
        GuildWin_BaseInfo.Active.OpenWin();
        GuildWin_Competition.Active.HideWin();
        GuildWin_Inspire.Active.HideWin();

        GuildWin_UploadYourName.Active.OpenWin();
    }


    public void StartGuildBattle()
    {
        // The current InstanceID is kept in m_markInstanceID before 101 overwrites it, so the
        // earlier instance stays recorded.
        ClientDataManager.CurrNewPlayerData.m_markInstanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
        ClientDataManager.CurrNewPlayerData.InstanceID = 101;

        // The city position is marked while the main city scene is still loaded, before the scene
        // change.
        MainCityScene.Active.MarkLastPosition();

        // The fight type is set before GotoScene, so it is already GuildBattle when the arena
        // scene loads.
        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.GuildBattle;

        LoadScene.GotoScene("DynamicArena", false);
    }

    public void InitRankData(GPVPRANK _pvpRank)
    {
        // Rank data is dropped when no GuildRankInfos is assigned.
        if (m_Ranks != null)
        {
            m_Ranks.SetRanks(_pvpRank);
        }
    }
}
