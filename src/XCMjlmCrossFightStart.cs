/// <summary>
/// Reads the reply that starts a cross fight and builds the enemy team in Arena.enemyList. Recv
/// records the opponent id in m_CrossFightPlayerId. Only on result 0 does it look that opponent up
/// in the m_matchRoles list left by the main window or match reply, forcing the result to -1 if the
/// opponent is missing. An AI opponent's roles are fixed blocks of XOR-masked fields, of which only
/// level and star are kept to create each role. A player opponent's roles are read by
/// XCRoleList.readRole, followed by the opponent's extra attributes. Execute then starts the battle
/// on result 0 and shows label 28751 for any other result.
/// </summary>
public class XCMjlmCrossFightStart : UnityNetwork.MessageStruct
{
    short m_Result;
    /// <summary>
    /// Opponent player id from the reply, also used to find the opponent's entry in m_matchRoles.
    /// </summary>
    long m_PlayerId;

    public XCMjlmCrossFightStart()
    {

    }
    public override void Recv(byte[] bytes, uint offset)
    {
        uint ptr = offset;
        uint size = 0;
        ReadShort(bytes, ptr, ref m_Result, out size);
        ptr += size;
        ReadLong(bytes, ptr, ref m_PlayerId, out size);
        ptr += size;
        // This is stored before the result is checked, so even a failed reply overwrites the
        // shared fight opponent id.
        ClientDataManager.CurrNewPlayerData.m_CrossFightPlayerId = m_PlayerId;
        int roleCount = 0;
        // roleCount is read on every reply but only used on result 0, where it sets how many role
        // blocks follow.
        ReadInt(bytes, ptr, ref roleCount, out size);
        ptr += size;
        // Enemy data follows only on success; for other results nothing after the count is read
        // and the enemy list keeps its previous contents.
        if (m_Result == 0)
        {
            //准备数据
            Arena.enemyList.Clear();

            // The opponent must already be in m_matchRoles from an earlier main window or match
            // reply; the lookup compares player ids with ==.
            int index = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles.FindIndex(
                (ClientDefine.S_CrossMatchRoleData _data) => { return _data.m_nPlayerId == m_PlayerId; });
            if (index < 0)
            {
                // Forcing -1 makes Execute take its failure branch instead of starting a battle;
                // the enemy list has already been cleared by this point.
                m_Result = -1;
                return;
            }
            ClientDefine.S_CrossMatchRoleData temData = ClientDataManager.CurrNewPlayerData.m_CrossBaseWinData.m_matchRoles[index];
            if (null != temData)
            {
                // An m_isAI value above zero selects the fixed AI role layout; zero or negative
                // selects the full player role reader.
                if (temData.m_isAI > 0)
                {
                    // Always true here, so every field of the AI layout is passed through the XOR
                    // helpers.
                    bool shouldXorkey = true;
                    for (int i = 0; i < roleCount; i++)
                    {
                        uint tabID = 0;
                        int tblPartitionTime = 0;
                        short advanceLevel = 0;
                        ulong runID = 0;
                        int level = 0;

                        short curStar = 0;

                        ReadUint(bytes, ptr, ref tabID, out size);
                        if (shouldXorkey)
                        {
                            // The table id is XORed directly with Xorkey4 rather than through a
                            // Global helper, and it is not used to build the role.
                            tabID ^= (uint)ClientDataManager.Xorkey4;
                        }
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        // The first int after the table id is kept as the role level; for example,
                        // a value of 45 after the XOR becomes the level passed to CreateNewRole.
                        level = tblPartitionTime;
                        ptr += size;
                        // advanceLevel serves as scratch space: the shorts read here and at the
                        // next read are overwritten, and only the third is kept, as the star.
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        curStar = advanceLevel;
                        ptr += size;
                        // This 64-bit value is read and unmasked but not kept; the read is still
                        // needed to advance ptr.
                        ReadUlong(bytes, ptr, ref runID, out size);
                        runID = Global.XorUInt64(runID, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        // These six ints are consumed only to move ptr forward; each overwrites
                        // the previous one in tblPartitionTime.
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        // SkillCount is read, but the loop below always reads MAX_ROLE_SKILL_NUM
                        // slots, so this part of the block has a fixed size whatever the count.
                        short SkillCount = 0;
                        ReadShort(bytes, ptr, ref SkillCount, out size);
                        SkillCount = Global.XorInt16(SkillCount, shouldXorkey);
                        ptr += size;
                        for (int num = 0; num < ClientDefine.MAX_ROLE_SKILL_NUM; num++)
                        {
                            short skillID = 0;
                            ReadShort(bytes, ptr, ref skillID, out size);
                            ptr += size;
                            skillID = Global.XorInt16(skillID, shouldXorkey);
                        }
                        // Likewise, a fixed MAX_ROLE_ATTR_NUM attribute ints are consumed per
                        // role, and none of them are stored.
                        for (int num = 0; num < ClientDefine.MAX_ROLE_ATTR_NUM; num++)
                        {
                            int temAttr = 0;
                            ReadInt(bytes, ptr, ref temAttr, out size);
                            ptr += size;
                            temAttr = Global.XorInt32(temAttr, shouldXorkey);
                        }
                        // The remaining int and short fields of the block only move ptr to the
                        // start of the next role; none of them reach the created role.
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadInt(bytes, ptr, ref tblPartitionTime, out size);
                        tblPartitionTime = Global.XorInt32(tblPartitionTime, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;
                        ReadShort(bytes, ptr, ref advanceLevel, out size);
                        advanceLevel = Global.XorInt16(advanceLevel, shouldXorkey);
                        ptr += size;

                        // The role is built from just the level and star read above; the table id
                        // and every other field of the block play no part.
                        ClientDefine.S_Role temRole = ClientDataManager.CurrNewPlayerData.CreateNewRole(level, curStar, false);
                        Arena.enemyList.Add(temRole);
                    }
                }
                else
                {
                    // For player opponents, XCRoleList.readRole parses each role and reports its
                    // byte length in size, so ptr can step to the next role.
                    for (int i = 0; i < roleCount; i++)
                    {
                        ClientDefine.S_Role newRole = XCRoleList.readRole(this, bytes, ptr, out size, null, true);
                        ptr += size;
                        // A null role or a zero table id still adds a null slot, so enemyList
                        // keeps one position for each received role.
                        if (newRole != null && newRole.m_tableID != 0)
                        {
                            Arena.enemyList.Add(newRole);
                        }
                        else
                            Arena.enemyList.Add(null);
                    }
                // After all roles, the remaining data is passed to readAndSetOppAddAttributeList
                // starting at the current ptr; only player opponents carry this section.
                XCMjlmGuildSkillInfo.readAndSetOppAddAttributeList(this, bytes, ptr, size);
                }
            }
        }
    }
    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
        // Any open message box is closed before branching, on success and failure alike.
        if (null != MsgBox.Active)
            MsgBox.Active.CloseOKClick();
        if (m_Result == 0)
        {
            //成功
            if (CrossCompetitionPanel.Instance != null)
            {
                CrossCompetitionPanel.Instance.StartBattle();
            }
        }
        else
        {
            // Every nonzero result, including the -1 set when the opponent is not found, shows
            // label 28751.
            TextLabel.Active.getTextLabel("28751");
        }
    }



    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmCrossFightStart();
    }
}
