/*
 * A chat message row that records the sender's ID and name. Clicking the head icon sends a player
 * info request for that sender, except when the sender is the local player.
 */
using GameData;
using UnityEngine;

public class ChatMessageCell : MonoBehaviour
{
	public GameObject m_AddFriend;

	public UITexture Icon;

	public UISprite m_RoleQuality;

	public UISprite m_RoleLeftQuality;

	public GameObject m_VipObj;

	public UILabel m_VIpLevel;

	public UILabel m_SystemName;

	[HideInInspector]
	public ulong m_Playerid;

	[HideInInspector]
	public string m_PlayerName;

	public GameObject m_HeadIcon;

	private void Start()
	{
		UIEventListener.Get(m_HeadIcon).onClick += ShowPlayerInfo;
	}

	private void Update()
	{
	}

	public void ShowPlayerInfo(GameObject obj)
	{
		// Clicks on the local player's own messages send nothing.
		if (m_Playerid != ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid)
		{
			CXMjlmRankPlayerInfo cXMjlmRankPlayerInfo = new CXMjlmRankPlayerInfo();
			cXMjlmRankPlayerInfo.PlayerGUID = m_Playerid;
			int num = 0;
			cXMjlmRankPlayerInfo.Shuju = num;
			cXMjlmRankPlayerInfo.RankType = 3;
			cXMjlmRankPlayerInfo.SetHeaderData();
			ClientDataManager.SendGamePacket(cXMjlmRankPlayerInfo);
		}
	}
}
