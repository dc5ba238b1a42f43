/*
 * Parses the arena ranking reply into the static Ranking data. The layout is the player's own
 * rank, an int count, and then, only when that count is 0, a block of ranked entries. Each entry
 * holds rank, a monster flag, a GUID, team level, fight power, VIP level, a length-prefixed name,
 * and a role count followed by that many role records. Execute calls Recv first, opens the ranking
 * panel once if one was requested, refreshes any open ranking view, and sets
 * BasePanel.msgReceived.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaGetRank : MessageStruct
{
	private string nameBytes;

	public XCArenaGetRank()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		var bodySize = offset;
		uint pos = 0;
		// This is stored in a static field of Ranking.RankInfo, not in a per-entry object.
		ReadInt(bytes, bodySize, ref Ranking.RankInfo.activePlayerRank, out pos);

		bodySize += pos;
		pos = 0;

		var enemyCount = 0;
		ReadInt(bytes, bodySize, ref enemyCount, out pos);
		bodySize += pos;

		// Only a count of zero means a list follows. Any other value leaves topHundredPlayer
		// untouched and reads nothing more.
		if (enemyCount == 0)
		{
			Ranking.topHundredPlayer.Clear();

			// The entry count is fixed at 100 and is not read from the message. With 4-byte ints,
			// a 2-byte short, an 8-byte ulong and a 1-byte name size, each entry takes 31 bytes
			// plus the name plus 18 bytes per role. A 5-byte name with 2 roles therefore takes 31
			// + 5 + 36 = 72 bytes.
			for (int i = 0; i < 100; i++)
			{
				pos = 0;

				Ranking.RankInfo ri = new Ranking.RankInfo();

				ReadInt(bytes, bodySize, ref ri.ranking, out pos);
				bodySize += pos;
				pos = 0;

				short monster = 0;
				ReadShort(bytes, bodySize, ref monster, out pos);
				bodySize += pos;
				pos = 0;

                ulong guidHigh = 0;
				ReadUlong(bytes, bodySize, ref guidHigh, out pos);
                ri.m_nGuid = guidHigh;
				bodySize += pos;
				pos = 0;
				 
			 
				ReadInt(bytes, bodySize, ref ri.teamLvl, out pos);
				bodySize += pos;
				pos = 0;

				ReadInt(bytes, bodySize, ref ri.m_nFightPower, out pos);
				bodySize += pos;
				pos = 0;

				ReadInt(bytes, bodySize, ref ri.m_teamVipLvl, out pos);
				bodySize += pos;
				pos = 0;

				byte nameSize = 0;
				ReadByte(bytes, bodySize, ref nameSize, out pos);
				bodySize += pos;
				pos = 0;

				// The nameBytes field is reused as the buffer for every entry, so the value has to
				// be copied into ri.name before the next entry is read.
				ReadString(bytes, bodySize, ref nameBytes, out pos, nameSize);
				bodySize += pos;
				pos = 0;
				ri.name = nameBytes;

				// Any nonzero flag marks the entry as a monster.
				if (monster == 0)
				{
                    ri.isMonster = false;
				}
				else
				{
					ri.isMonster = true;
				}
                  
				int roleNum = 0;
				ReadInt(bytes, bodySize, ref roleNum, out pos);
                ri.m_nRoleNum = roleNum;
				bodySize += pos;
				pos = 0;
				// Clears any role data the new RankInfo already holds, so only the roles read
				// below remain.
				ri.m_nRankRoleData.Clear();
				for (int j = 0; j < roleNum; j++)
				{
					Ranking.RankRoleData srd = new Ranking.RankRoleData();
					ReadInt(bytes, bodySize, ref srd.m_nTableID, out pos);
					bodySize += pos;
					pos = 0;

					short level = 0;
					ReadShort(bytes, bodySize, ref level, out pos);
					srd.m_nLevel = level;
					bodySize += pos;
					pos = 0;

					ReadInt(bytes, bodySize, ref srd.m_nExp, out pos);
					bodySize += pos;
					pos = 0;

					ReadInt(bytes, bodySize, ref srd.m_nFightPower, out pos);
					bodySize += pos;
					pos = 0;

                    // Train level and advance level arrive as shorts. Locals hold them before they
                    // are stored in the record.
                    short tranLevel = 0;
                    ReadShort(bytes, bodySize, ref tranLevel, out pos);
                    srd.m_nTrainLevel = tranLevel;
                    bodySize += pos;
                    pos = 0;

                    short advancedLevel = 0;
                    ReadShort(bytes, bodySize, ref advancedLevel, out pos);
                    srd.m_nAdvanceLevel = advancedLevel;
                    bodySize += pos;
                    pos = 0;

					ri.m_nRankRoleData.Add(srd);
				}
				Ranking.topHundredPlayer.Add(ri);
			}
		
		}

		Debug.Log("rcvd arena rank list msg");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		// The request flag is cleared at this point, so a later ranking reply does not open the
		// panel again.
		if (UIPanelManager.Active != null && Ranking.openPanelRequest)
		{
			Ranking.openPanelRequest = false;
			UIPanelManager.Active.OpenPanel((int)UIPanelType.UIRanking, true);
		}

		if (Ranking.Instance != null)
		{
			// The open ranking view is switched to its arena state and redrawn with the new list.
			Ranking.Instance.m_ArenaButton.GetComponent<UIToggle>().value = true;
			Ranking.Instance.m_MyCurrState = Ranking.RankPanelState.Arena;
			Ranking.Instance.ArenaRankingCell();
			Ranking.Instance.refresh();
		}

		BasePanel.msgReceived = true;
	}

	public static MessageStruct Clone()
	{
		return new XCArenaGetRank();
	}
}
