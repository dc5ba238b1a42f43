/*
 * Decodes the social-page interaction state into shared player data and refreshes the panel that
 * shows it. The layout is a praise count, a share type, a reward count, then that many reward IDs
 * followed by the same number of status shorts. Both lists are cleared first, so they hold only
 * this message's rewards. Execute redraws the praise and share data, and the main city icon check,
 * only while that panel is open.
 */
using UnityEngine;
using UnityNetwork;
using static ClientDefine;

public class XCMjlmWebInteraction : MessageStruct
{
	public XCMjlmWebInteraction()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		uint currPos = offset;
		uint len = 0;
		
		ReadInt(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_PraiseCount, out len);
		currPos += len; //据描述偏移量
		
		ReadShort(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_ShareType, out len);
		currPos += len; //据描述偏移量
		
		short l_num = 0;
		ReadShort(bytes, currPos, ref ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardNum, out len);
		currPos += len; //据描述偏移量
		// The count is read into shared data, then copied to a local that bounds both loops; 0 or
		// less leaves both lists empty.
		l_num = ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardNum;
		
		ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardIDList.Clear();
		for(int i = 0; i < l_num; i++)
		{
			int l_id = 0;
			ReadInt(bytes, currPos, ref l_id, out len);
			currPos += len; //据描述偏移量
			ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardIDList.Add(l_id);
		}
		
		ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Clear();
		for(int i = 0; i < l_num; i++)
		{
			short l_status = 0;
			ReadShort(bytes, currPos, ref l_status, out len);
			currPos += len; //据描述偏移量
			ClientDataManager.CurrNewPlayerData.m_MjlmWebInteractionData.m_RewardStatusList.Add(l_status);
		}
		
		Debug.Log("XCMjlmWebInteraction message");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(FaceBook.Active)
		{
			FaceBook.Active.ShowPraiseData();
			FaceBook.Active.ShowShareData();
			
			if(UIMainCity.Active)
			{
				UIMainCity.Active.checkFaceBookNewIcon();
			}
		}
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmWebInteraction();
	}
}
