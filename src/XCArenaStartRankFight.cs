/*
 * Handles the reply to starting an arena rank fight and builds Arena.enemyList for the fight. Recv
 * reads a result, a type and a role count, then un-transforms the result and type with
 * Global.XorInt32 and Global.XorInt16. For a player opponent, role records and guild skill
 * attributes are read from the message. For a non-player opponent, the enemies are built from the
 * saved opponent info instead. Execute starts the fight only when the transformed result is 0.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;
using Object = UnityEngine.Object;

public class XCArenaStartRankFight : MessageStruct
{
	private int result;
	private short type;

	public XCArenaStartRankFight()
	{
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		var bodySize = offset;
        {//4
			uint pos = 0;
			ReadInt(bytes, bodySize, ref result, out pos);
			bodySize += pos;
		}
        {//2
			uint pos = 0;
			ReadShort(bytes, bodySize, ref type, out pos);
			bodySize += pos;
		}
        {//4
        	uint pos = 0;
        	int count = 0;
        	ReadInt(bytes, bodySize, ref count, out pos);
        	// result and type arrive transformed. The branch in Execute and the log line both use
        	// the values produced here.
        	result = Global.XorInt32(result);
			type = Global.XorInt16(type);
			bodySize += pos;
                   
            // The enemy list is rebuilt from scratch for each start message.
            Arena.enemyList.Clear();
        	if (Arena.opponentIsPlayer)
        	{
	        	for (int i = 0; i < count; i++)
	        	{
					ClientDefine.S_Role roleData = XCRoleList.readRole(this, bytes, bodySize, out pos);
		        	bodySize += pos;
                    
		        	// A missing role or a table id of 0 becomes a null entry, so every enemy stays
		        	// at its slot index.
		        	if (roleData == null || roleData.m_tableID == 0)
		        	{
                        Arena.enemyList.Add(null);
		        	}
		        	else
		        	{
                        Arena.enemyList.Add(roleData);
		        	}
				}        		
        	}
        	else
        	{
        		// This branch uses the opponent chosen by ArenaOpponents.currentOpponentIndex.
        		// That index has to fall within the four opponents stored by the rank info
        		// messages.
        		var opInfo = Arena.info.opponents[ArenaOpponents.currentOpponentIndex];

				for (int i = 0; i < opInfo.tableIDList.Count; i++)
	        	{
	        		if (opInfo.tableIDList[i] == 0)
	        		{
                        Arena.enemyList.Add(null);
		        	}
		        	else
		        	{
						// The matching level from tableEnemyLvlList is narrowed to short for
						// CreateNewRole.
						var roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(opInfo.tableIDList[i], (short)opInfo.tableEnemyLvlList[i]);

                        Arena.enemyList.Add(roleData);
		        	}
	        	}
        	}

            if (Arena.opponentIsPlayer)
            {
                // Guild skill attributes follow the role records, and only for player opponents.
                // Reading continues from the current bodySize.
                XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList(this, bytes, bodySize, pos);
            }
        }

		Debug.Log(string.Format("rcvd start fight msg, result:{0}, num:{1}", result, type));
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
        if (result == 0)
        {
            Arena.Instance.startFight();
        }
        else
        {
			// Any nonzero result shows the fight-count text, whatever the actual code was, and
			// logs that code.
			TextLabel.Active.getTextLabel("arena_fight_count_used");
			Debug.Log("Start rank fight failed! error code: " + result);
        }
	}

	public static MessageStruct Clone()
	{
		return new XCArenaStartRankFight();
	}
}
