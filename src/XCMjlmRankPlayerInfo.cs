/*
 * Decodes another player's ranking details into a Ranking.SingleRankInfo. This includes each of
 * their roles with attributes, equipment, enchantments, gems, skills and talents. On success it
 * publishes the result through Ranking.m_RankInfo and shows it in the first open panel that can
 * display it. The body is parsed only when the type field is 0; otherwise only the result, type
 * and rank type are read. The field order must match the reads exactly, because each read advances
 * pos by the size it reports.
 */
using static ClientDefine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityNetwork;

public class XCMjlmRankPlayerInfo : UnityNetwork.MessageStruct
{
    public int Result;
    public byte RankType;
    public Ranking.SingleRankInfo m_SingleRankInfo = new Ranking.SingleRankInfo();
    public Ranking.SingleRankInfo m_PlayerRankInfo = new Ranking.SingleRankInfo();
    public Ranking.SingleRankInfo m_RankInfo = new Ranking.SingleRankInfo();
    /// <summary>
    /// Scratch buffer for the decoded player name, which is then copied into m_RankInfo.name.
    /// </summary>
    private string name;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint pos = offset;
        uint size = 0;
        ReadInt(bytes, pos, ref Result, out size);
        pos += size;
        int type = 0;
        ReadInt(bytes, pos, ref type, out size);
        pos += size;
        ReadByte(bytes, pos, ref RankType, out size);
        pos += size;
        // For types other than 0, m_RankInfo is left as it was, and Execute still publishes it
        // when Result is 0.
        if (type == 0)
        {
            ReadInt(bytes, pos, ref m_RankInfo.ranking, out size);
            pos += size;

            short n_isMonster = 0;
            ReadShort(bytes, pos, ref n_isMonster, out size);
            pos += size;

            ulong m_guid = 0;
            ReadUlong(bytes, pos, ref m_guid, out size);
            m_RankInfo.m_nGuid = m_guid;
            pos += size;

            ReadInt(bytes, pos, ref m_RankInfo.teamLvl, out size);
            pos += size;
            ReadInt(bytes, pos, ref m_RankInfo.m_nFightPower, out size);
            pos += size;
            // The name's length prefix is a single byte, so the declared length ranges from 0 to
            // 255.
            byte handleLength = 0;
            ReadByte(bytes, pos, ref handleLength, out size);
            pos += size;
            ReadString(bytes, pos, ref name, out size, handleLength);
            pos += size;
            // Both branches store the name; a non-zero n_isMonster only changes isMonster to true.
            if (n_isMonster == 0)
            {
                m_RankInfo.name = name;
                m_RankInfo.isMonster = false;
            }
            else
            {
                m_RankInfo.name = name;
                m_RankInfo.isMonster = true;
            }
            int count = 0;
            ReadInt(bytes, pos, ref count, out size);
            m_RankInfo.m_nRoleNum = count;
            pos += size;
            // All three role-data lists are cleared, but only m_RankInfo is filled below.
            m_SingleRankInfo.m_nRankRoleData.Clear();
            m_PlayerRankInfo.m_nRankRoleData.Clear();
            m_RankInfo.m_nRankRoleData.Clear();
            // The wire count also sets m_nRoleNum, and a count of 0 leaves the role list empty.
            for (int i = 0; i < count; ++i)
            {
                Ranking.SingleRankRoleData roledat = new Ranking.SingleRankRoleData();
                ReadInt(bytes, pos, ref roledat.m_nTableID, out size);
                pos += size;
                short value = 0;
                ReadShort(bytes, pos, ref value, out size);
                // Level, training and advance values arrive as shorts and are widened into the
                // role fields.
                roledat.m_nLevel = value;
                pos += size;
                ReadInt(bytes, pos, ref roledat.m_nExp, out size);
                pos += size;
                ReadInt(bytes, pos, ref roledat.m_nFightPower, out size);
                pos += size;
                short traincount = 0;
                ReadShort(bytes, pos, ref traincount, out size);
                roledat.m_nTrainLevel = traincount;
                pos += size;
                short advancecount = 0;
                ReadShort(bytes, pos, ref advancecount, out size);
                roledat.m_nAdvanceLevel = advancecount;
                pos += size;
                roledat.m_nAttr.Clear();

                // The attribute, equipment and skill counts come from ClientDefine constants, not
                // from the wire. Client and server must agree on MAX_ROLE_ATTR_NUM, MAX_ROLE_EQUIP
                // and MAX_ROLE_SKILL_NUM, or every later read shifts.
                for (int j = 0; j < ClientDefine.MAX_ROLE_ATTR_NUM; ++j)
                {
                    int value1 = 0;
                    ReadInt(bytes, pos, ref value1, out size);
                    pos += size;
                    roledat.m_nAttr.Add(value1);
                }
                roledat.m_nWearEquipID.Clear();
                roledat.m_nWearEquipLevel.Clear();
                roledat.m_nWearEquipEnchant1.Clear();
                roledat.m_nWearEquipEnchant2.Clear();
                roledat.m_nWearEquipEnchant3.Clear();
                roledat.m_nBaoShi1.Clear();
                roledat.m_nBaoShi2.Clear();
                roledat.m_nBaoShi3.Clear();
                roledat.m_nBaoShi4.Clear();
                roledat.m_nBaoShi5.Clear();
                // Each equipment slot reads, in order, an ID, a level, three enchant experience
                // values and five gem values.
                for (int j = 0; j < ClientDefine.MAX_ROLE_EQUIP; ++j)
                {
                    int value1 = 0;
                    ReadInt(bytes, pos, ref value1, out size);
                    pos += size;
                    roledat.m_nWearEquipID.Add(value1);
                    short value2 = 0;
                    ReadShort(bytes, pos, ref value2, out size);
                    pos += size;
                    roledat.m_nWearEquipLevel.Add(value2);
                    // The item's quality feeds the enchant conversion, and an ID not found in the
                    // item table uses quality 0.
                    ItemData itemdata = DataTables.GetItemData(value1);
                    int quality = 0;
                    if (itemdata == null)
                    {
                        quality = 0;
                    }
                    else
                    {
                        quality = itemdata.m_Quality;
                    }
                    int value3 = 0;
                    ReadInt(bytes, pos, ref value3, out size);
                    pos += size;
                    // Enchant values arrive as experience and are stored as levels. The second
                    // argument is 0, 1 or 2 for the first, second and third enchant.
                    roledat.m_nWearEquipEnchant1.Add(DataTables.GetEnchantLevelFromEnchantExp(value3, 0, quality));
                    int value4 = 0;
                    ReadInt(bytes, pos, ref value4, out size);
                    pos += size;
                    roledat.m_nWearEquipEnchant2.Add(DataTables.GetEnchantLevelFromEnchantExp(value4, 1, quality));
                    int value5 = 0;
                    ReadInt(bytes, pos, ref value5, out size);
                    pos += size;
                    roledat.m_nWearEquipEnchant3.Add(DataTables.GetEnchantLevelFromEnchantExp(value5, 2, quality));
                    short valuegem = 0;

                    ReadShort(bytes, pos, ref valuegem, out size);
                    pos += size;
                    roledat.m_nBaoShi1.Add(valuegem);
                    valuegem = 0;

                    ReadShort(bytes, pos, ref valuegem, out size);
                    pos += size;
                    roledat.m_nBaoShi2.Add(valuegem);
                    valuegem = 0;

                    ReadShort(bytes, pos, ref valuegem, out size);
                    pos += size;
                    roledat.m_nBaoShi3.Add(valuegem);
                    valuegem = 0;

                    ReadShort(bytes, pos, ref valuegem, out size);
                    pos += size;
                    roledat.m_nBaoShi4.Add(valuegem);
                    valuegem = 0;

                    ReadShort(bytes, pos, ref valuegem, out size);
                    pos += size;
                    roledat.m_nBaoShi5.Add(valuegem);
                }
                short valueskill = 0;
                ReadShort(bytes, pos, ref valueskill, out size);
                pos += size;
                roledat.m_nMainSkillLevel = valueskill;

                roledat.m_nSkillLevel.Clear();
                for (int j = 0; j < ClientDefine.MAX_ROLE_SKILL_NUM; ++j)
                {
                    short valueskill2 = 0;
                    ReadShort(bytes, pos, ref valueskill2, out size);
                    pos += size;
                    roledat.m_nSkillLevel.Add(valueskill2);
                }

                // One short is reused for all four talent levels; each read overwrites it before
                // it is copied into its own field.
                short valuetalent = 0;
                ReadShort(bytes, pos, ref valuetalent, out size);
                pos += size;
                roledat.m_nTalentHPLevel = valuetalent;
                ReadShort(bytes, pos, ref valuetalent, out size);
                pos += size;
                roledat.m_nTalentGJLevel = valuetalent;
                ReadShort(bytes, pos, ref valuetalent, out size);
                pos += size;
                roledat.m_nTalentWLFYLevel = valuetalent;
                ReadShort(bytes, pos, ref valuetalent, out size);
                pos += size;
                roledat.m_nTalentMFFYLevel = valuetalent;

                // The role data is built from the parsed values. Slot 0's equipment becomes the
                // weapon and is also wrapped in a temporary S_Item stored at key 301, a position
                // XCMjlmItem treats as equipped. This needs MAX_ROLE_EQUIP to be at least 1, or
                // indexing slot 0 throws.
                roledat.m_RoleData.m_tableID = roledat.m_nTableID;
                roledat.m_RoleData.m_level = (short)roledat.m_nLevel;
                roledat.m_RoleData.m_weaponID = roledat.m_nWearEquipID[0];
                roledat.m_RoleData.m_data = DataTables.GetBaseAttributeData(roledat.m_nTableID);
                S_Item tmpitem = new S_Item();
                tmpitem.m_equip = new S_Equip();
                tmpitem.m_equip.m_tableID = roledat.m_nWearEquipID[0];
                tmpitem.m_equip.m_data = DataTables.GetEquipData(tmpitem.m_equip.m_tableID);
                roledat.m_RoleData.m_ItemMap[301] = tmpitem;
                m_RankInfo.m_nRankRoleData.Add(roledat);
            }
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        if (0 == Result)
        {
            // The same object is stored globally and passed to the first non-null panel among
            // Ranking, ChatMsg and CrossCompetitionPanel, checked in that order. Any non-zero
            // result shows one generic text label.
            Ranking.m_RankInfo = m_RankInfo;
            if (Ranking.Instance != null)
            {
                Ranking.Instance.ShowSingleInfo(m_RankInfo);
            }
            else if (ChatMsg.Active != null)
            {
                ChatMsg.Active.ShowSingleInfo(m_RankInfo);
            }
            else if (CrossCompetitionPanel.Instance != null)
            {
                CrossCompetitionPanel.Instance.ShowSingleInfo(m_RankInfo);
            }
        }
        else
        {
            TextLabel.Active.getTextLabel("27721");
        }
    }
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmRankPlayerInfo();
    }

}
