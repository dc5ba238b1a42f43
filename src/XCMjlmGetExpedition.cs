/*
 * Decodes the expedition map state and installs it as the shared WarExpedition info. On success
 * Recv first reads a flag saying whether player data follows. It then reads fixed-size blocks: 18
 * point states, the finish and bought counts (also copied into the player's game info), three
 * groups of 5 buff ids, and 9 box states. When the flag is zero, the previous map's player list is
 * copied instead of read. Otherwise 18 player records follow, each with a variable number of role
 * entries. Execute stores the result and continues the war panel's win display only when new
 * player data arrived.
 */
using UnityEngine;
using System.Collections.Generic;

using static ClientDefine;
using UnityNetwork;

public class XCMjlmGetExpedition : MessageStruct
{
    public short Result;
    short isPlayerInfo;
    public WarExpedition.WarExpeditionInfo m_resultData;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint bytesRead = 0;
        ReadShort(bytes, pos, ref Result, out bytesRead);
        pos += bytesRead;

        if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_SUCCESS)
        {
            WarExpedition.WarExpeditionInfo data = new WarExpedition.WarExpeditionInfo();

            //是否包含地图玩家信息(0时沿用之前的玩家列表)
            ReadShort(bytes, pos, ref isPlayerInfo, out bytesRead);
            pos += bytesRead;

            // These counts are fixed in the code rather than sent, so every later offset depends
            // on exactly 18 shorts being read here.
            for (int i = 0; i < 18; ++i)
            {
                //单个格子的信息
                short row = 0;
                ReadShort(bytes, pos, ref row, out bytesRead);
                pos += bytesRead;
                data.m_nPointStatus.Add(row);
            }

            //今日和上日完成的远征次数
            short nFinishTimes = 0;
            ReadShort(bytes, pos, ref nFinishTimes, out bytesRead);
            pos += bytesRead;
            data.m_nFinishTimes = nFinishTimes;
            // Besides going into the record, the count is written to the player's game info as
            // soon as it is decoded.
            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionFinishCount = nFinishTimes;

            //今日已购买的次数
            short nBuyedTimes = 0;
            ReadShort(bytes, pos, ref nBuyedTimes, out bytesRead);
            pos += bytesRead;
            data.m_nBuyedTimes = nBuyedTimes;
            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ExpeditionBuyedTimes = nBuyedTimes;

            //当前存在的buff
            for (int i = 0; i < 5; ++i)
            {
                int row = 0;
                ReadInt(bytes, pos, ref row, out bytesRead);
                pos += bytesRead;
                data.m_nBuff.Add(row);
            }

            //上一轮所使用过的buff
            for (int i = 0; i < 5; ++i)
            {
                int row = 0;
                ReadInt(bytes, pos, ref row, out bytesRead);
                pos += bytesRead;
                data.m_nUsedBuff.Add(row);
            }

            //本轮所获得的buff
            for (int i = 0; i < 5; ++i)
            {
                int row = 0;
                ReadInt(bytes, pos, ref row, out bytesRead);
                pos += bytesRead;
                data.m_nCurBuff.Add(row);
            }

            //宝箱状态
            for (int i = 0; i < 9; ++i)
            {
                short row = 0;
                ReadShort(bytes, pos, ref row, out bytesRead);
                pos += bytesRead;
                data.m_nBoxStatus.Add(row);
            }

            // For example, flag 0 builds a new list from the previous info's players through
            // ToArray, so the new record gets its own list object and the rest of the payload is
            // not read.
            if(isPlayerInfo == 0)
            {
                //地图玩家
                data.m_PlayerList = new List<WarExpedition.WarExpeditionPlayer>(WarExpedition.m_WarExpeditionInfo.m_PlayerList.ToArray());
                m_resultData = data;
                // The early return skips the player block but still leaves m_resultData set and
                // Result at success, ready for Execute.
                return;
            }

            //地图玩家
            for (int i = 0; i < 18; ++i)
            {
                ulong nGuid = 1;
                ReadUlong(bytes, pos, ref nGuid, out bytesRead);
                pos += bytesRead;

                int nTableId = 0;
                ReadInt(bytes, pos, ref nTableId, out bytesRead);
                pos += bytesRead;

                int nAdvanceLevel = 1;
                ReadInt(bytes, pos, ref nAdvanceLevel, out bytesRead);
                pos += bytesRead;

                int nFightPower = 1;
                ReadInt(bytes, pos, ref nFightPower, out bytesRead);
                pos += bytesRead;

                short bIsMonster = 1;
                ReadShort(bytes, pos, ref bIsMonster, out bytesRead);
                pos += bytesRead;

                // The name is framed by a one-byte length that is read immediately before it.
                byte nLen = 1;
                string charactername = "a";
                ReadByte(bytes, pos, ref nLen, out bytesRead);
                pos += bytesRead;
                ReadString(bytes, pos, ref charactername, out bytesRead, nLen);
                pos += bytesRead;

                // nRoleNum is sent per player and sets how many role triples follow (int table id,
                // short level, short advance level), so each player record has a variable length.
                // For example, nRoleNum 3 reads three triples before the next player's guid.
                int nRoleNum = 0;
                ReadInt(bytes, pos, ref nRoleNum, out bytesRead);
                pos += bytesRead;

                WarExpedition.WarExpeditionPlayer tempdata = new WarExpedition.WarExpeditionPlayer();
                tempdata.m_nGuid = nGuid;
                tempdata.m_nTableId = nTableId;
                tempdata.m_nAdvanceLevel = nAdvanceLevel;
                tempdata.m_nFightPower = nFightPower;
                tempdata.m_bIsMonster = bIsMonster;
                tempdata.m_charactername = charactername;
                tempdata.m_nRoleNum = nRoleNum;

                // A count of zero or less reads no roles.
                for (int j = 0; j < tempdata.m_nRoleNum; ++j)
                {
                    WarExpedition.WarExpeditionRole roleData = new WarExpedition.WarExpeditionRole();
                    int RoleTableId = 0;
                    ReadInt(bytes, pos, ref RoleTableId, out bytesRead);
                    pos += bytesRead;

                    short RoleLevel = 0;
                    ReadShort(bytes, pos, ref RoleLevel, out bytesRead);
                    pos += bytesRead;

                    short RoleAdvanceLevel = 0;
                    ReadShort(bytes, pos, ref RoleAdvanceLevel, out bytesRead);
                    pos += bytesRead;

                    roleData.m_nTableID = RoleTableId;
                    roleData.m_nLevel = RoleLevel;
                    roleData.m_nAdvanceLevel = RoleAdvanceLevel;
                    tempdata.m_nRole.Add(roleData);
                }

                data.m_PlayerList.Add(tempdata);
            }
            m_resultData = data;
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_FAILD)
        {
            TextLabel.Active.getTextLabel("28461");
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_ROLE)
        {
            TextLabel.Active.getTextLabel("28462");
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_DAILY)
        {
            TextLabel.Active.getTextLabel("28463");
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_LEVEL)
        {
            TextLabel.Active.getTextLabel("28464");
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_PRE_LEVEL)
        {
            TextLabel.Active.getTextLabel("28465");
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_SAME_LEVEL)
        {
            TextLabel.Active.getTextLabel("28466");
        }
        else if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_PRE_SAME_LEVEL)
        {
            TextLabel.Active.getTextLabel("28467");
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (Result == (short)GET_EXPEDITION_RESULT.E_GET_EXPEDITION_SUCCESS)
        {
            WarExpedition.m_WarExpeditionInfo = m_resultData;
            // When the player list was reused (flag 0), the shared info is still replaced but the
            // win display is not continued. This path expects the war panel to be open.
            if (isPlayerInfo != 0)
            {
                WarPanel.Active.ContinueShowWin();
            }            
        }
    }

    public static MessageStruct Clone()
    {
        return new XCMjlmGetExpedition();
    }
}
