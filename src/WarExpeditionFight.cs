/*
 * Fills an opponent detail popup for the war expedition and starts the fight from it. Show writes
 * the opponent's name, up to five role slots and a fight value into labels and child objects found
 * by path. The close button hands control back to WarExpedition.Active. The fight button either
 * opens a purchase message box when no attempts remain, or records the buff, point and opponent
 * IDs on the current player data and sends a start packet. The point and opponent come from the
 * selection held on WarExpedition.Active, so that object must exist with a current player list
 * before the fight button is pressed.
 */
using UnityEngine;

public class WarExpeditionFight : MonoBehaviour {
    public GameObject m_CloseButton;
    public GameObject m_FightButton;
    public UILabel m_UserName;
    public UILabel m_FightVaule;
    public UILabel m_PowerLabel;
    public UILabel m_FightLabel;
    /// <summary>
    /// Holds the first instance that wakes; later instances leave it unchanged.
    /// </summary>
    public static WarExpeditionFight Active = null;
    void Awake() {
        if (Active == null) {
            Active = this;
        }
        // Both button fields must be assigned before Awake runs, while the two labels below are
        // optional and skipped when unassigned.
        UIEventListener.Get(m_CloseButton.gameObject).onClick = ClickCloseButton;
        UIEventListener.Get(m_FightButton.gameObject).onClick = ClickFightButton;
        if (m_PowerLabel != null) {
            m_PowerLabel.text = Global.GetErrorString("28536");
        }
        if (m_FightLabel != null) {
            m_FightLabel.text = Global.GetErrorString("28537");
        }
    }
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
    public void Show(WarExpedition.WarExpeditionPlayer player)
    {
        m_UserName.text = player.m_charactername;
        // Starts from the fight power sent with the player; for monsters each shown role's
        // computed value is added on top, e.g. 1000 plus roles worth 300 and 200 gives 1500.
        int nFightValue = player.m_nFightPower;
        // Slots Level1 to Level5 map to role indices 0 to 4; a slot is hidden when the list is
        // shorter, the entry is null or its table ID is 0.
        for (int nTempIndex = 0; nTempIndex < 5; ++nTempIndex) {
            int nTempIndex2 = nTempIndex + 1;
            GameObject item = gameObject.transform.FindChild("Frame/BG/Roles/Level" + nTempIndex2.ToString()).gameObject;
            if (player.m_nRole.Count > nTempIndex && player.m_nRole[nTempIndex] != null && player.m_nRole[nTempIndex].m_nTableID != 0) {
                item.SetActive(true);
            } else {
                item.SetActive(false);
                continue;
            }
            WarExpedition.WarExpeditionRole cur_role = player.m_nRole[nTempIndex];
            if (cur_role.m_nTableID == 0) {
                continue;
            }
            // Builds a role from table ID and level to read its head icon and quality; if none
            // comes back, the slot stays visible but its texture, sprites and level label keep
            // whatever they showed before.
            ClientDefine.S_Role sRole = ClientDataManager.CurrNewPlayerData.CreateNewRole(cur_role.m_nTableID, cur_role.m_nLevel, false);
            UITexture tex = gameObject.transform.FindChild("Frame/BG/Roles/Level" + nTempIndex2.ToString() + "/Background/Texture").GetComponent<UITexture>();
            UISprite q = gameObject.transform.FindChild("Frame/BG/Roles/Level" + nTempIndex2.ToString() + "/Background").GetComponent<UISprite>();
            UILabel b = gameObject.transform.FindChild("Frame/BG/Roles/Level" + nTempIndex2.ToString() + "/Label").GetComponent<UILabel>();
            UISprite s = gameObject.transform.FindChild("Frame/BG/Roles/Level" + nTempIndex2.ToString() + "/Background/Quality").GetComponent<UISprite>();
            if (sRole != null) {
                ABLoader.setPortrait(tex, sRole.m_data.m_HeadIcon);
                q.spriteName = UIGlobal.RoleQuality(sRole.m_data.m_Quality);
                // The background sprite follows the role's table quality, while the quality sprite
                // layered on it follows the advance level.
                s.spriteName = UIGlobal.RoleQualityLeft(cur_role.m_nAdvanceLevel);
                b.text = cur_role.m_nLevel.ToString();
                if (player.m_bIsMonster == 1) {
                    nFightValue += UIGlobal.CountActorFightValue(sRole);
                }
            }
        }
        m_FightVaule.text = nFightValue.ToString();
    }
    public void ClickCloseButton(GameObject btn) {
        if (WarExpedition.Active != null) {
            WarExpedition.Active.HideFightPanel();
        }
    }
    void ShowBuyPopWin(int _cost) {
        MsgBox.Active.SetMsgBox(string.Format(Global.GetErrorString("28608"), _cost, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes.ToString()), MsgBox.MsgBoxType.BuyExpeditionTimes);
    }
    public void ClickFightButton(GameObject btn) {
        // Attempts left are the maximum count plus bought extras minus finished runs, e.g. 3 + 2 -
        // 5 = 0, which leads to the purchase prompt instead of a fight.
        int nLeftTimes = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionMaxCount + ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes - WarExpedition.m_WarExpeditionInfo.m_nFinishTimes;
        if (nLeftTimes <= 0) {
            ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            int allMaxBuyTime = VipInfo.VipLevels[(int)playerInfo.m_vip].buyBossFight;
            int hasBuyedTime = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes;
            int OnceBuy = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_NumOnceBuyExpediton;
            // Integer division counts whole purchase batches: with 4 bought at 2 per batch,
            // buyTime is 2 and cost is Cost1 + 2 * Cost2; with 1 bought it is 0 and cost is just
            // Cost1.
            int buyTime = hasBuyedTime / OnceBuy;
            int cost = 0;
            if (buyTime > 0) {
                cost = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyCost1 + buyTime * ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyCost2;
            } else {
                cost = ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyCost1;
            };
            ShowBuyPopWin(cost);
            return;
        };
        ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.WarExpedition;
        CXMjlmExpeditionStart WarExpedition_start = new CXMjlmExpeditionStart();
        // Only the first entry of the current buff list is sent; its blessing data, when found,
        // supplies the buff ID kept on the player data.
        WarExpedition_start.CurBuff = WarExpedition.m_WarExpeditionInfo.m_nCurBuff[0];
        BlessingBuffData data = DataTables.GetBlessingBuffData(WarExpedition_start.CurBuff);
        if (data != null) {
            ClientDataManager.CurrNewPlayerData.m_WarExpeditionBuffId = data.m_BuffID;
        };
        // Each step of m_CurrentIndex spans six points: index 2 with player slot 3 gives (2 - 1) *
        // 6 + 3 + 1 = 10.
        WarExpedition_start.PointID = (WarExpedition.Active.m_CurrentIndex - 1) * 6 + (int)WarExpedition.Active.m_PlayerIndex + 1;
        WarExpedition_start.PlayerID = WarExpedition.Active.m_CurrentPlayerList[(int)WarExpedition.Active.m_PlayerIndex].m_nGuid;
        ClientDataManager.CurrNewPlayerData.m_WarExpeditionPointId = WarExpedition_start.PointID;
        ClientDataManager.CurrNewPlayerData.m_WarExpeditionPlayerId = WarExpedition_start.PlayerID;
        WarExpedition_start.SetHeaderData();
        ClientDataManager.SendGamePacket(WarExpedition_start);
    }

    public void ClickLevleButton(GameObject btn) {

    }
    public void ClickBoxButton(GameObject btn) {

    }
    public void ClickType(GameObject clickObj) {
    }
}
