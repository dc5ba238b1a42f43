/*
 * Incoming handler that reads three ints in order straight into m_Arenarank, m_Playerrank and
 * m_Rolerank of the current player data, then logs. Execute only decodes and triggers no UI
 * refresh, and Clone hands out a fresh instance for each message.
 */
using UnityEngine;
using UnityNetwork;


public class XCGetAllCharts : MessageStruct
{
    public XCGetAllCharts()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;
		
		
		ReadInt(bytes, outsize, ref ClientDataManager.CurrNewPlayerData.m_Arenarank, out readsize);
		outsize += readsize;
		
		
		ReadInt(bytes, outsize, ref ClientDataManager.CurrNewPlayerData.m_Playerrank, out readsize);
		outsize += readsize;
		
		
		ReadInt(bytes, outsize, ref ClientDataManager.CurrNewPlayerData.m_Rolerank, out readsize);
		outsize += readsize;
		
        Debug.Log("XCGetAllCharts message");
	}

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
    }

    public static MessageStruct Clone()
	{
		
		return new XCGetAllCharts();
	}


}
