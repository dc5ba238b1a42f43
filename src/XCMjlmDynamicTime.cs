/*
 * Stores a countdown value sent by the server into the player's info record, choosing the field by
 * a type code. Recv reads result, type and value in that order and applies them at once; Execute
 * only forwards.
 */
using System;
using UnityEngine;
using UnityNetwork;

public class XCMjlmDynamicTime : MessageStruct
{
	public int Result;
	public int TimeType;
	public int TimeNum;

	public XCMjlmDynamicTime()
	{

	}

	public override void Recv(byte[] bytes, UInt32 offset)
	{
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		ReadInt(bytes, curPos, ref Result, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref TimeType, out dataSize);
        curPos += dataSize;
        ReadInt(bytes, curPos, ref TimeNum, out dataSize);
        curPos += dataSize;
        ClientDefine.S_Player pPlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;

        // Only Result 0 writes anything. Types 1, 3, 2 and 4 each set a different timer field on
        // PlayerInfo, and any other type is ignored. For example, Result 0, TimeType 3 and TimeNum
        // 120 set m_CurrentTowerHuifuTime to 120.
        if (Result == 0)
        {
            if (TimeType == 1)
			{
                pPlayer.m_CurrentTiLiHuifuTime = TimeNum;
            }
            if (TimeType == 3)
            {
                pPlayer.m_CurrentTowerHuifuTime = TimeNum;
            }
            if (TimeType == 2)
            {
                pPlayer.m_discoveryStaminaSecond = TimeNum;
            }
			if(TimeType == 4)
			{
				pPlayer.m_GameRefreshTime = TimeNum;
			}
			
        }
        else if (Result == 1)
        {
            Debug.Log("GetTime Fail!");
        }

	}

	public override void Execute(byte[] bytes, UInt32 offset)
	{
		Recv(bytes, offset);
	}

	public static MessageStruct Clone()
	{
		return new XCMjlmDynamicTime();
	}
}
