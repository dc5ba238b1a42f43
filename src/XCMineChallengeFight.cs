/*
 * Handles the reply to a mine PvE challenge: Recv reads result then mineID as ints. On success (0)
 * Execute sets BookMenu.GetInMine, records the main city position when a scene is active, and
 * opens the battle through Book_Mine.Instance. Any other result is only logged as a warning.
 */
using UnityEngine;
using UnityNetwork;

public class XCMineChallengeFight : MessageStruct
{
    enum Result
    {
        success,
        fail,
        lvl
    }
    int result;
    int mineID;
    public XCMineChallengeFight()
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

    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        Debug.Log(string.Format("rcvd mine pve msg, result: {0}, mine id: {1}", result, mineID));
        if (result == (int)Result.success)
        {
			BookMenu.GetInMine = true;
			if (MainCityScene.Active)
				MainCityScene.Active.MarkLastPosition();
			Book_Mine.Instance.gotoPVEBattle();
        }
        else
        {
            Debug.LogWarning(string.Format("start mine pve battle failed: {0}", result));
        }
    }

    public static MessageStruct Clone()
    {

        return new XCMineChallengeFight();
    }
}
