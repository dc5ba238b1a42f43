/*
 * Decodes the guild's list of join applications and updates the join UI. Recv replaces the static
 * m_ApplyList with a new list, reads a count, then reads that many applicant records one after
 * another. Execute always decodes first. It then chooses a UI branch from whether SocialManger is
 * active, whether the count is non-zero and the IsClickJoinBtn flag. Clone supplies a fresh
 * instance.
 */
using UnityNetwork;
using GameCmd;
using ProtoBuf;

public class XCMJlmApplyJoinList : MessageStruct
{
    public XCMJlmApplyJoinList()
    {

    }

    /// <summary>
    /// Static, so the last decoded list is shared by all instances and stays readable after Execute
    /// returns. Each Recv replaces it rather than adding to it.
    /// </summary>
    public static ClientDefine.S_GuildApplyList m_ApplyList = null;

	public override void Recv(byte[] bytes, uint offset)
	{
		uint pt = offset;
        uint count_0 = 0;
        m_ApplyList = new ClientDefine.S_GuildApplyList();
        ReadUint(bytes,pt,ref m_ApplyList.m_nCount,out count_0);
        pt += count_0;

        // Records have no separators. Every field is read in this fixed order, and each read
        // starts where the previous one ended.
        for (int i = 0; i < m_ApplyList.m_nCount; i++)
        {
            ClientDefine.S_ApplyBase apply = new ClientDefine.S_ApplyBase();
            ReadUlong(bytes,pt,ref apply.m_nApplyID,out count_0);
            pt += count_0;
            ReadUlong(bytes, pt, ref apply.m_nPlayerID, out count_0);
            pt += count_0;

            ReadInt(bytes, pt, ref apply.m_nLevel, out count_0);
            pt += count_0;

            ReadInt(bytes, pt, ref apply.m_nHeadId, out count_0);
            pt += count_0;

            ReadInt(bytes, pt, ref apply.m_nAdvanceLevel, out count_0);
            pt += count_0;
            ReadUint(bytes, pt, ref apply.m_nLoginTime, out count_0);
            pt += count_0;
            ReadUint(bytes, pt, ref apply.m_nApplyTime, out count_0);
            pt += count_0;

            ReadInt(bytes, pt, ref apply.m_nPower, out count_0);
            pt += count_0;

            ReadByte(bytes, pt, ref apply.m_PlayerNameSize, out count_0);
            pt += count_0;
            // A zero name size uses up only the size byte and leaves m_PlayerName as the new
            // record had it.
            if (apply.m_PlayerNameSize > 0)
            {
                ReadString(bytes, pt, ref apply.m_PlayerName, out count_0, apply.m_PlayerNameSize);
                pt += count_0;
            }

            m_ApplyList.m_ApplySingle.Add(apply);
        }

		UnityEngine.Debug.Log("XCMJlmApplyJoinList message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes,offset);
        // A non-empty list clears the click flag and redraws the join UI.
        if (SocialManger.Active != null && m_ApplyList.m_nCount > 0)
        {
            SocialManger.Active.IsClickJoinBtn = false;
            SocialManger.Active.RefreshJoinSocialUI();
        }
        else if (SocialManger.Active)
        {
            // With an empty list, a pending button press only shows one message. Otherwise the
            // list is cleared, a different message is shown, and m_JoinObj is hidden before the
            // redraw. When SocialManger is not active, none of this runs.
            if (SocialManger.Active.IsClickJoinBtn)
            {
                SocialManger.Active.IsClickJoinBtn = false;
                TextLabel.Active.SetTextLabel(Global.GetErrorString("28223"));
            }
            else
            {
                m_ApplyList.m_ApplySingle.Clear();
                TextLabel.Active.SetTextLabel(Global.GetErrorString("28224"));
                SocialManger.Active.m_JoinObj.SetActive(false);
                SocialManger.Active.RefreshJoinSocialUI();
            }
           
        }
	}


	/// <summary>
	/// Returns a new, empty instance on every call. Only the static m_ApplyList is carried over
	/// between instances.
	/// </summary>
	public static UnityNetwork.MessageStruct  Clone()
	{
		return new XCMJlmApplyJoinList() ;
	}


}
