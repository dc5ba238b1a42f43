/*
 * Parses the full arena state into a new ArenaInfo.PVPInfo. The header holds current and best
 * ranking, formation, fights left, fights bought, and victory and defence counts. Four opponent
 * records follow. Each record has a rank, a monster flag, a GUID, a level, a length-prefixed name,
 * three lists of six ints (table ids, enemy levels, advance levels) and a strength int. An int
 * achievement count and that many pairs of table id and count close the message. Execute publishes
 * the result as Arena.info only after Recv has finished, then opens the rank panel if requested.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaRankInfo : MessageStruct
{
	private ArenaInfo.PVPInfo pi;

	public XCArenaRankInfo()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        // A new object is filled here, so the current Arena.info stays untouched until Execute
        // assigns it.
        pi = new ArenaInfo.PVPInfo();
        {//4
			uint pos = 0;
			ReadInt(bytes, bodySize, ref pi.ranking, out pos);
			bodySize += pos;
		}
		{//4
			uint pos = 0;
			ReadInt(bytes, bodySize, ref pi.m_nMaxRanking, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			ReadShort(bytes, bodySize, ref pi.currentFormation, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			ReadShort(bytes, bodySize, ref pi.fightsRemaining, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			ReadShort(bytes, bodySize, ref pi.fightsBoughtToday, out pos);
			bodySize += pos;
		}
        {//4
        	uint pos = 0;
        	ReadInt(bytes, bodySize, ref pi.victoryCount, out pos);
        	bodySize += pos;
        }
        {//4
            uint pos = 0;
            ReadInt(bytes, bodySize, ref pi.defCount, out pos);
            bodySize += pos;
        }

        pi.opponents.Clear();
		// There are always exactly four opponents and no count for them is read. The header takes
		// 22 bytes and each opponent takes 95 bytes plus its name, so four opponents with 6-byte
		// names take 22 + 4 × 101 = 426 bytes before the achievements.
		for (int i = 0; i < 4; i++)
        {
        	ArenaInfo.PlayerInfo opInfo = new ArenaInfo.PlayerInfo();
		    {//4
		    	uint pos = 0;
		    	ReadInt(bytes, bodySize, ref opInfo.rank, out pos);
		    	bodySize += pos;
		    }
		    {//2
		    	uint pos = 0;
		    	short NPC = 0;
		    	ReadShort(bytes, bodySize, ref NPC, out pos);
                // Any nonzero flag marks the opponent as a monster.
                opInfo.isMonster = NPC == 0 ? false : true;
		    	bodySize += pos;
		    }
		    {//8
		    	uint pos = 0;
		    	ReadUlong(bytes, bodySize, ref opInfo.guid, out pos);
		    	bodySize += pos;
		    }
		    {//4
		    	uint pos = 0;
		    	ReadInt(bytes, bodySize, ref opInfo.level, out pos);
		    	bodySize += pos;
		    }
		    {//1
		    	uint pos = 0;
		    	byte nameSize = 0;
		    	ReadByte(bytes, bodySize, ref nameSize, out pos);
		    	bodySize += pos;

		    	pos = 0;
		    	string name = null;
		    	ReadString(bytes, bodySize, ref name, out pos, nameSize);
		    	bodySize += pos;
		    	opInfo.playerTeamName = name;
		    }
        	opInfo.tableIDList = new List<int>();
        	// There are six formation slots per opponent. A table id of 0 is later treated as an
        	// empty slot when a fight starts.
        	for (int j = 0; j < 6; j++)
	        {
		    	uint pos = 0;
		    	int tableID = 0;
		    	ReadInt(bytes, bodySize, ref tableID, out pos);
		    	bodySize += pos;
                opInfo.tableIDList.Add(tableID);
	        }
	        // These levels line up with tableIDList by index. XCArenaStartRankFight pairs
	        // tableIDList[i] with tableEnemyLvlList[i].
	        opInfo.tableEnemyLvlList = new List<int>();
        	for (int j = 0; j < 6; j++)
	        {
		    	uint pos = 0;
                int enemyLvl = 0;
		    	ReadInt(bytes, bodySize, ref enemyLvl, out pos);
		    	bodySize += pos;
                opInfo.tableEnemyLvlList.Add(enemyLvl);
	        }
            opInfo.m_nAdvanceLevel = new List<int>();
            for (int j = 0; j < 6; j++)
            {
                uint pos = 0;
                int advancedLevel = 0;
                ReadInt(bytes, bodySize, ref advancedLevel, out pos);
                bodySize += pos;
                opInfo.m_nAdvanceLevel.Add(advancedLevel);
            }
            {//4
                uint pos = 0;
                ReadInt(bytes, bodySize, ref opInfo.strength, out pos);
                bodySize += pos;
            }
            pi.opponents.Add(opInfo);
        }

        // The static list is cleared before the count is read. A count of 0 leaves it empty, and
        // each entry after that takes 6 bytes.
        Arena.allAchievements.Clear();
        {//4
        	uint pos = 0;
        	int count = 0;
        	ReadInt(bytes, bodySize, ref count, out pos);
        	bodySize += pos;

        	for (int i = 0; i < count; i++)
        	{
        		int tableID = 0;
        		short count2 = 0;

        		pos = 0;
				ReadInt(bytes, bodySize, ref tableID, out pos);
		    	bodySize += pos;

		    	pos = 0;
		    	ReadShort(bytes, bodySize, ref count2, out pos);
		    	bodySize += pos;

		    	Arena.allAchievements.Add(new ArenaInfo.AchievementInfo(tableID, count2));
        	}
        }

		Debug.Log("rcvd arena rank msg");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
        // The parsed object replaces Arena.info here, which is the point where other readers see
        // the new state.
        Arena.info = pi;
		if (UIPanelManager.Active != null && ArenaInfo.openPanelRequest)
		{
			UIPanelManager.Active.OpenPanel((int)UIPanelType.UIRank, true);
		}

		if (Arena.Instance != null)
		{
			// The achievement display is redrawn from the Arena.allAchievements list that Recv
			// just filled.
			Arena.Instance.refreshAchievementDisplay();
		}

		BasePanel.msgReceived = true;
	}

	public static MessageStruct Clone()
	{
		return new XCArenaRankInfo();
	}
}
