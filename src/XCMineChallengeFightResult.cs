/*
 * Decodes a challenge fight result as three ints in order, result, mineID and win. Execute decodes
 * them and logs result; no other client state is changed, whichever value result holds.
 */
using UnityEngine;
using UnityNetwork;

public class XCMineChallengeFightResult : MessageStruct
{
    enum Result
    {
        success,
        fail,
        lvl,
        full,
        max
    }

    int result;
    int mineID;
    int win;
    public XCMineChallengeFightResult()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint outsize = offset;

        uint readsize = 0;


        ReadInt(bytes, outsize, ref result, out readsize);
        outsize += readsize;


        ReadInt(bytes, outsize, ref mineID, out readsize);
        outsize += readsize;

        ReadInt(bytes, outsize, ref win, out readsize);
        outsize += readsize;
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        Debug.Log("received challenge fight result: " + result);
        if (result == (int)Result.success)
        {
	
        }

    }

    public static MessageStruct Clone()
    {

        return new XCMineChallengeFightResult();
    }
}
