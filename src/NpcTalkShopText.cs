/*
 * Sets the NpcNormal talk ID on this GameObject to OpenID when the player's VIP level or team
 * level reaches the shop thresholds; otherwise the ID stays as it is.
 */
using UnityEngine;

public class NpcTalkShopText : MonoBehaviour 
{
    public static NpcTalkShopText Active = null;
    public int CloseID = 910007;
    public int OpenID = 910003;
	// Use this for initialization
	void Start () 
    {
        // Start runs the check once; the latest instance is kept in Active so other code can rerun
        // it.
        Active = this;
        TryOpenDiamondShop();
	}

    public void TryOpenDiamondShop()
    {
        if (gameObject != null && gameObject.GetComponent<NpcNormal>() != null)
        {
            // Either threshold alone is enough.
            if (VipInfo.MyLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopVipLevel ||
                ClientDataManager.CurrNewPlayerData.PlayerInfo.m_teamLevel >= ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_MjlmSuperShopTeamLevel)
            {
                 gameObject.GetComponent<NpcNormal>().m_NormalTalkID = OpenID;
            }
        }
    }
}
