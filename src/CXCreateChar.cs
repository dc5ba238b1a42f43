/*
 * Builds request message 1365. The body holds the account and the role name, each as a size byte
 * followed by the string only when that size is above zero. Then come the sex and profession
 * bytes, the platform int and the osType byte.
 */
using UnityEngine;
using UnityNetwork;

public class CXCreateChar : MessageStruct
{
	public string m_Account;
	public byte m_AccountSize;

	public string m_RoleName;
	public byte m_RoleNameSize;

	public byte m_Sex;
	public byte m_Profession;

	//平台和渠道
	public int m_platform;
	public byte m_osType;
	public CXCreateChar()
	{
        
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1365;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        // The size fields are sent exactly as the caller set them. A zero size skips the string
        // completely, so only the size byte appears for it.
        WriteByte(bytes, bodySize, m_AccountSize, out pos);
        bodySize += pos;
        if (m_AccountSize > 0)
        {
            WriteString(bytes, (uint)bodySize, m_Account, out pos);
            bodySize += pos;
        }

        WriteByte(bytes, bodySize, m_RoleNameSize, out pos);
        bodySize += pos;
        if (m_RoleNameSize > 0)
        {
           WriteString(bytes, (uint)bodySize, m_RoleName, out pos);
             bodySize += pos;
        }

        WriteByte(bytes, bodySize, m_Sex, out pos);
        bodySize += pos;
        WriteByte(bytes, bodySize, m_Profession, out pos);
        bodySize += pos;
        WriteInt(bytes, bodySize, m_platform, out pos);
        bodySize += pos;

        WriteByte(bytes, bodySize, m_osType, out pos);
        bodySize += pos;

        return bodySize;
	}
}
