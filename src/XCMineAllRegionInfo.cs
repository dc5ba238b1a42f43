/*
 * Decodes the full mine map: Recv reads fifteen region records back to back and stores each at the
 * slot given by its own position index, then replaces Book_Mine.regions with that list.
 * ReadMineRegion is static and takes the reading MessageStruct, so XCMineRegionInfo reuses the
 * same record layout for a single region. Execute decodes first, then redraws the regions if a
 * Book_Mine instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityNetwork;


public class XCMineAllRegionInfo : MessageStruct
{
	enum Result
	{
		success,
		fail,
		lvl,
	}
	int  				result;
	int					mineID;
	public XCMineAllRegionInfo()
	{
	}

    /// <summary>
    /// totalOutsize is the number of bytes consumed, not the end position, which is why each caller
    /// adds it to its own cursor.
    /// </summary>
    public static MineRegion ReadMineRegion(MessageStruct reader, byte[] bytes, uint initialSize, out uint totalOutsize)
	{
		uint outsize = initialSize;
		uint readsize = 0;
		MineRegion mr = new MineRegion();
		reader.ReadInt(bytes, outsize, ref mr.positionIndex, out readsize);
		outsize += readsize;
		// The position arrives one-based and becomes zero-based here; e.g. wire value 1 gives
		// index 0, which Recv uses as the array slot, so a value outside 1 to 15 falls outside the
		// array and throws.
		mr.positionIndex--;
		int status = 0;
		reader.ReadInt(bytes, outsize, ref status, out readsize);
		outsize += readsize;
		mr.status = (MineRegion.Status) status;
		reader.ReadInt(bytes, outsize, ref mr.goldRewardCount, out readsize);
		outsize += readsize;
		int reward = 0;
		reader.ReadInt(bytes, outsize, ref reward, out readsize);
		outsize += readsize;
		mr.reward = (MineRegion.RewardType) reward;
		reader.ReadInt(bytes, outsize, ref mr.rewardItemID, out readsize);
		outsize += readsize;
		reader.ReadInt(bytes, outsize, ref mr.rewardItemCount, out readsize);
		outsize += readsize;
		reader.ReadInt(bytes, outsize, ref mr.isMonster, out readsize);
		outsize += readsize;
		reader.ReadUlong(bytes, outsize, ref mr.enemyGUID, out readsize);
		outsize += readsize;
		reader.ReadInt(bytes, outsize, ref mr.enemyTeamLevel, out readsize);
		outsize += readsize;
		reader.ReadInt(bytes, outsize, ref mr.enemyFightPower, out readsize);
		outsize += readsize;
            
            // add fight power of monsters
            List<int> roleList = new List<int>();
            // Two blocks of MAX_ROLE_POS_FORMATION ints follow: ids first, then one value per slot
            // that is cast to short; each nonzero id adds Utility.strOfCharWithLvl(id, value) to
            // the enemyFightPower read just above, e.g. ids [5, 0, ...] add power for slot 0 only.
            for (int i = 0; i < Global.MAX_ROLE_POS_FORMATION; i ++)
		    {
		        int tempR = 0;
			    reader.ReadInt(bytes, outsize, ref tempR, out readsize);
			    outsize += readsize;
                roleList.Add(tempR);
		    }
		
		    for (int i = 0; i < Global.MAX_ROLE_POS_FORMATION; i ++)
		    {
			    int tempS = 0;
			    reader.ReadInt(bytes, outsize, ref tempS, out readsize);
			    outsize += readsize;
                if (roleList[i] != 0)
                    mr.enemyFightPower += Utility.strOfCharWithLvl(roleList[i], (short)tempS);
		    }
            // end
            
            List<int> monsList = new List<int>();
            // A third block of MAX_ROLE_POS_FORMATION ints has to be read to move the cursor onto
            // the name that follows.
            for (int i = 0; i < Global.MAX_ROLE_POS_FORMATION; i++) {
                int temp = 0;
                reader.ReadInt(bytes, outsize, ref temp, out readsize);
                outsize += readsize;
                monsList.Add(temp);
            }
            
            // The team name is prefixed by one length byte, so it spans at most 255 bytes.
            byte nameSize = 0;
            reader.ReadByte(bytes, outsize, ref nameSize, out readsize);
            outsize += readsize;
            
            string BattleName = null;
            reader.ReadString(bytes, outsize, ref BattleName, out readsize, nameSize);            
            mr.enemyTeamName = BattleName;
            
            outsize += readsize;
		totalOutsize = outsize - initialSize;
        return mr;

	}

	public override void  Recv(byte[] bytes, uint offset)
	{
	    uint outsize = offset;
			
		uint readsize = 0;
		
		MineRegion[] rs = new MineRegion[15];
		for (int i = 0; i < 15; i++) {
			MineRegion mr = XCMineAllRegionInfo.ReadMineRegion(this, bytes, outsize, out readsize);
			outsize += readsize;
			rs[mr.positionIndex] = mr;
		}
		Book_Mine.regions = new List<MineRegion> (rs);
	}

	public override void  Execute(byte[] bytes, uint offset)
	{
        Recv(bytes, offset);

		if (Book_Mine.Instance != null) {
			Book_Mine.Instance.showRegions ();
		}
    }

    public static MessageStruct Clone()
	{
		
		return new XCMineAllRegionInfo();
	}

}
