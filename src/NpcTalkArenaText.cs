/*
 * On Awake, sets the talk ID of the NpcNormal on this GameObject: OpenID when
 * Global.LevelAndPassNoMsg accepts the player's arena open level and pass, otherwise CloseID.
 */
using UnityEngine;

public class NpcTalkArenaText : MonoBehaviour
{
    public int CloseID = 910005;
    public int OpenID = 910004;
	private void Awake ()
    {
        if (transform.GetComponent<NpcNormal>() != null)
        {
            if (Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenPass))
            {
                gameObject.GetComponent<NpcNormal>().m_NormalTalkID = OpenID;
            }
            else
            { 
                gameObject.GetComponent<NpcNormal>().m_NormalTalkID = CloseID;
            }
        }
	}
}
