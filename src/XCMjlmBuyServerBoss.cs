/*
 * Handles the reply to buying more server-boss attempts. Recv reads Result, then the available
 * count, then the buy count. On Result 0, Execute stores both counts in the player's
 * m_ServerBossData and refreshes any open hit-info panel and message box. Results 1 to 6 each show
 * a text, and other values do nothing.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class XCMjlmBuyServerBoss : MessageStruct
{
    public XCMjlmBuyServerBoss()
    {

    }

    //回复 
    public short Result;                 
    public int AvaliableTimes;           
    public int BuyTimes;                 
	public override void Recv(byte[] bytes, uint offset)
	{
		uint pt = offset;
        uint count_0 = 0;
        ReadShort(bytes,pt,ref Result,out count_0);
        pt += count_0;
        ReadInt(bytes, pt, ref AvaliableTimes, out count_0);
        pt += count_0;
        ReadInt(bytes, pt, ref BuyTimes, out count_0);
        pt += count_0;
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes,offset);

        if (Result == 0)
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("28440"));
            // The counts come from the server and replace the local values. AvaliableTimes is
            // stored as m_nAttackTimes.
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nBuyTimes = BuyTimes;
            ClientDataManager.CurrNewPlayerData.m_ServerBossData.m_nAttackTimes = AvaliableTimes;
            if (WowHitInfo.Active != null)
            {
                // The available count is refreshed before BuyAvaliableTime runs, so it already
                // sees the new counts.
                WowHitInfo.Active.RefreshAvaliableTimes();
                WowHitInfo.Active.BuyAvaliableTime();
            }
            if (MsgBox.Active != null)
            {
                // Turns the OK button of an open MsgBox back on after a successful purchase.
                MsgBox.Active.OK.GetComponent<UIButton>().isEnabled = true;
            }
        }
        else if (Result == 1)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel("270042");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel("28473");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel("28474");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel("28472");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel("28476");
        }
	}


	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMjlmBuyServerBoss() ;
	}


}
