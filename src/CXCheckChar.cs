/*
 * Builds request message 1364: a size byte taken from m_AccountSize, then the account string, but
 * only when that size is above zero. The size comes from the caller as given and is not computed
 * from m_Account.
 */
using UnityEngine;
using UnityNetwork;

public class CXCheckChar : MessageStruct
{
	public string m_Account;
	public byte m_AccountSize;

	public CXCheckChar()
	{
        
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1364;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        WriteByte(bytes, bodySize, m_AccountSize, out pos);
        bodySize += pos;
        if (m_AccountSize > 0)
        {
            WriteString(bytes, (uint)bodySize, m_Account, out pos);
            bodySize += pos;
        }
        return bodySize;
	}
}
