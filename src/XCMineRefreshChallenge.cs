/*
 * Reply to a challenge refresh request: Recv reads a single int result, and Execute only logs it;
 * no other client state is updated here.
 */
using UnityEngine;
using UnityNetwork;

public class XCMineRefreshChallenge : MessageStruct
{
    int result;
    public XCMineRefreshChallenge()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint outsize = offset;

        uint readsize = 0;


        ReadInt(bytes, outsize, ref result, out readsize);
        outsize += readsize;

    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        Debug.Log("received: mine refresh result: " + result);
    }

    public static MessageStruct Clone()
    {

        return new XCMineRefreshChallenge();
    }
}
