/*
 * Handles the reply to opening an expedition reward box. Recv skips a leading int and reads a
 * short result. On success it clears the login red point, reads five reward ids then five counts,
 * and shows each non-zero id as a reward; failure codes 1 to 7 show text notices. Execute calls
 * Recv first and, only on success, tells the expedition panel the reward was taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityNetwork;

public class XCMjlmExpeditOpenBox : MessageStruct
{
    public Int16 Result;

    public SocialDelegation.SocialDelegateResult m_resultData = null;

    public XCMjlmExpeditOpenBox()
    {
    
    }


    public override void Recv(byte[] bytes, UInt32 offset)
    {
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
        int typeN = 0;
		
		// typeN is read only to step past the leading int; the result follows it.
		ReadInt(bytes, curPos, ref typeN, out dataSize);
		curPos += dataSize;
        ReadShort(bytes, curPos, ref Result, out dataSize);
		curPos += dataSize;
        if (Result == 0)
		{
			ClientDefine.S_Player pPlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            int loginRedPoint = pPlayer.m_ExpeditionLoginRedPointState;
            // The red-point state is reset to zero only when it is positive.
            if (loginRedPoint > 0)
            {
                pPlayer.m_ExpeditionLoginRedPointState = 0;
            }
            List<int> itemIDs = new List<int>();
			// The ten reward ints are read only inside this success branch, so a failure payload
			// is parsed as the result alone.
			for (int i = 0; i < 5; i++)
			{
                int num = 0;
                ReadInt(bytes, curPos, ref num, out dataSize);
                curPos += dataSize;
                itemIDs.Add(num);
            }
            List<int> itemNums = new List<int>();
            for (int i = 0; i < 5; i++)
			{
                int num = 0;
                ReadInt(bytes, curPos, ref num, out dataSize);
                curPos += dataSize;
                itemNums.Add(num);
            }
            // Ids pair with counts by index, and id 0 marks an empty slot. For example, ids {5, 0,
            // ...} with counts {3, 0, ...} show a single reward of 3.
            for (int i = 0; i < itemIDs.Count; i++)
            {
                int id = itemIDs[i];
                int num = itemNums[i];
                if (id != 0)
                {
                    GetItem.instance.get(id, num);
                }
            }
        }
		else if (Result == 1)
        {
            TextLabel.Active.getTextLabel ("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel ("28462");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel ("28463");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel ("28464");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel ("28465");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel ("28466");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel ("28467");
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {   
			WarExpedition.Active.GetRewardSuccess();
        }
    }

    public static MessageStruct Clone()
    {
		return new XCMjlmExpeditOpenBox ();
    }
}
