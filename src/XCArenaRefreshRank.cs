/*
 * Parses a refreshed opponent list. It has the same header and four-opponent layout as
 * XCArenaRankInfo but no achievement section. Unlike that class, it writes into the existing
 * Arena.info object in place, and Execute then hands the new opponents to the open arena view.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaRefreshRank : MessageStruct
{
	private ArenaInfo.PVPInfo pi;

	public XCArenaRefreshRank()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		var bodySize = offset;

        // pi refers to the shared Arena.info itself, so every read below changes the global state
        // at once, before Execute runs. Arena.info therefore has to be set before this message
        // arrives.
        pi = Arena.info;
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
        
        // The previous opponents are removed from the shared list before the new ones are added.
        pi.opponents.Clear();

        // The opponent count is fixed at four and is not read from the message.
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
		    	bodySize += pos;
		    	// Any nonzero flag marks the opponent as a monster.
		    	opInfo.isMonster = NPC == 0 ? false : true;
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
        	// Six table ids are read per opponent. The enemy-level and advance-level lists that
        	// follow use the same slot order.
        	for (int j = 0; j < 6; j++)
	        {
		    	uint pos = 0;
		    	int tableID = 0;
		    	ReadInt(bytes, bodySize, ref tableID, out pos);
		    	bodySize += pos;
                opInfo.tableIDList.Add(tableID);
	        }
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

		Debug.Log("rcvd refresh opponents msg");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		// The data is already stored in Arena.info. This step only updates the view when one is
		// open.
		if (Arena.Instance != null)
		{
			Arena.Instance.refreshOpponents(pi.opponents);
		}
	}

	public static MessageStruct Clone()
	{
		return new XCArenaRefreshRank();
	}
}
