/*
 * Reply to setting a mine formation: Recv reads an int result followed by a short index, and
 * Execute only logs both without touching any shared state.
 */
using UnityEngine;
using UnityNetwork;

public class XCMineChallengeFormation : MessageStruct
{
	int  				result;
    short               num;
	public XCMineChallengeFormation()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;
		
		
		ReadInt(bytes, outsize, ref result, out readsize);
		outsize += readsize;

        ReadShort(bytes, outsize, ref num, out readsize);
        outsize += readsize;
    }

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
        Debug.Log(string.Format("rcvd set formation msg, result: {0}, index:{1}", result, num));
    }

    public static MessageStruct Clone()
	{
		
		return new XCMineChallengeFormation();
	}

	
}
