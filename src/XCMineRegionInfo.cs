/*
 * Updates one mine region: Recv decodes a single record with XCMineAllRegionInfo.ReadMineRegion.
 * Execute writes it into Book_Mine.regions at its zero-based position, logging an error if the
 * full list has not been loaded yet, then redraws that region when a Book_Mine instance exists.
 */
using UnityEngine;
using UnityNetwork;


public class XCMineRegionInfo : MessageStruct
{
	enum Result
	{
		success,
		fail,
		lvl,
	}
	int  				result;
	int					mineID;
    MineRegion r;
	public XCMineRegionInfo()
	{
	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
		uint readsize = 0;
		r = XCMineAllRegionInfo.ReadMineRegion(this, bytes, outsize, out readsize);
		outsize += readsize;
	}

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);
		if (Book_Mine.regions != null) {
			Book_Mine.regions[r.positionIndex] = r;
		} else {
			Debug.LogError("XCMineRegionInfo: mine.regions == null!");
		}
		if (Book_Mine.Instance != null) {
			Book_Mine.Instance.updateSingleRegion(r);
		}
    }

    public static MessageStruct Clone()
	{
		
		return new XCMineRegionInfo();
	}

	
}
