/*
 * Reply to a mine PvE fight: Recv reads result, positionID and won as three ints, and Execute
 * calls Book_Mine.pveResultReceived only when result is 0 (success); other results cause no
 * action.
 */
using UnityEngine;
using UnityNetwork;


public class XCMineFightResult : MessageStruct
{
	enum Result
	{
		success,
		fail,
		lvl,
	}
	int  				result;
	int					positionID;
    int                 won;
	public XCMineFightResult()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;
		
		
		ReadInt(bytes, outsize, ref result, out readsize);
		outsize += readsize;
		
		
		ReadInt(bytes, outsize, ref positionID, out readsize);
		outsize += readsize;

		ReadInt(bytes, outsize, ref won, out readsize);
		outsize += readsize;
	}

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
	    
		if (result == (int)Result.success)
		{
		    Book_Mine.pveResultReceived();
		}
    }

    public static MessageStruct Clone()
	{
		
		return new XCMineFightResult();
	}

	
}
