/*
 * Handles the server's reply to an achievement award claim. Recv reads Result and TabID into the
 * instance. Only when Result is 0 does Execute set the achievement's m_nStatus to 3, grant the
 * table rewards and recheck achievements and the main city gem indicator; any other Result does
 * nothing.
 */
using UnityEngine;

public class XCGetAchievementAward : UnityNetwork.MessageStruct {
	public int Result;
	public int TabID;

	public XCGetAchievementAward(){
	}

	public override void Recv (byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint readLength;
		
		ReadInt (bytes, pos, ref Result, out readLength);
		pos += readLength;
		ReadInt (bytes, pos, ref TabID, out readLength);
		pos += readLength;


	}

	public override void Execute (byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if (Result == 0) {
			ClientDefine.S_AchievementData data = ClientDataManager.CurrNewPlayerData.AllAchievemen[TabID];
			data.m_nStatus = 3;
			AchievementData temp =	DataTables.GetAchievementData(data.m_nTableID);
			ClientDefine.S_Player t_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			
			int num = 1;
			// Rewards are doubled when the table row has an m_Double above 0 and the player's
			// m_vip is at least that value. For example, m_Double 3 and vip 5 give num 2, so an
			// m_Number1 of 10 grants 20.
			if (temp != null && temp.m_Double > 0 && t_player.m_vip >= temp.m_Double) {
				num = 2;
			}

			if(temp!=null){
				if(temp.m_Reward1!=0){
					GetItem.instance.get(temp.m_Reward1, temp.m_Number1 * num);
				}
				if(temp.m_Reward2!=0){
					GetItem.instance.get(temp.m_Reward2, temp.m_Number2 * num);
				}
				if(temp.m_Reward3!=0){
					GetItem.instance.get(temp.m_Reward3, temp.m_Number3 * num);
				}
			}
			XCAchievement.checkAchievements();
			
			if (UIMainCity.Active != null)
			{
				UIMainCity.Active.CheckGemRed();
			}			
		}
	}

	public static UnityNetwork.MessageStruct Clone()
	{
		return new XCGetAchievementAward();
	}

}
