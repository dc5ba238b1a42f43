/*
 * Decodes the server's character reply after account login and picks the next step. With an OK
 * result it either asks the server to create a character or logs in with the returned one;
 * otherwise it reports a failed game entry. Recv only fills the public fields, and Execute acts on
 * them.
 */
using UnityEngine;
using UnityNetwork;

public class XCRetChar : MessageStruct
{
	public byte m_Result;
	public string m_Account;
	public byte m_AccountSize;
	public long m_CharGUID;
	public string m_UniqueCode;
	public byte m_UniqueCodeSize;
	public string m_RoleName;
	public byte m_RoleNameSize;
	public int m_RoleLevel;
    public int m_RoleModelID;


	public XCRetChar()
	{
		;
	}

	public override void Recv(byte[] bytes, uint offset)
	{
		uint pos = offset;
		uint outsize = 0u;
		// Each string is preceded by a one-byte length, so account, unique code and role name are
		// each at most 255 in length.
		ReadByte(bytes, pos, ref m_Result, out outsize);
		pos += outsize;
		ReadByte(bytes, pos, ref m_AccountSize, out outsize);
		pos += outsize;
		ReadString(bytes, pos, ref m_Account, out outsize, m_AccountSize);
		pos += outsize;
		ReadLong(bytes, pos, ref m_CharGUID, out outsize);
		pos += outsize;
		ReadByte(bytes, pos, ref m_UniqueCodeSize, out outsize);
		pos += outsize;
		ReadString(bytes, pos, ref m_UniqueCode, out outsize, m_UniqueCodeSize);
		pos += outsize;
		ReadByte(bytes, pos, ref m_RoleNameSize, out outsize);
		pos += outsize;
		ReadString(bytes, pos, ref m_RoleName, out outsize, m_RoleNameSize);
		pos += outsize;
		ReadInt(bytes, pos, ref m_RoleLevel, out outsize);
		pos += outsize;
        ReadInt(bytes, pos, ref m_RoleModelID, out outsize);
        pos += outsize;

        Debug.Log("XCRetChar message");
	}

	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
		if(m_Result == (byte)Result.Result_OK)
		{
			// A GUID of -1 is treated as no character yet, so a default one is requested, named
			// after the account with "_NEW" appended, with sex and profession 0.
			if(m_CharGUID == -1L)
			{
				CXCreateChar msg = new CXCreateChar();
				msg.m_Account = m_Account;
				msg.m_AccountSize = m_AccountSize;
				msg.m_RoleName = (m_Account + "_NEW");
				msg.m_RoleNameSize = (byte)msg.m_RoleName.Length;
				msg.m_Sex = 0;
				msg.m_Profession = 0;
				msg.m_platform = (int)FenriVio.SDK.current.type;
				msg.m_osType = FenriVio.SDK.g_osType;
				// Header data is set before sending, as with the login request below.
				msg.SetHeaderData();
				ClientDataManager.SendGamePacket(msg);
				// Runs right after the create request is sent; no reply is awaited here.
				ClientDataManager.CurrNewPlayerData.ClearAllNewMark();
			}
			else
			{
				CXLogin msg2 = new CXLogin();
				msg2.m_RoleGUID = m_CharGUID;
				msg2.SetHeaderData();
				ClientDataManager.SendGamePacket(msg2);
			}
		}
		else
		{
			Debug.Log("XCRetChar_RESULT_Other");
			// Any non-OK result ends the entry attempt with the "LoginFail" key.
			ClientDataManager.NetManager.enterGameFailed("LoginFail", false);
		}
	}

	public static MessageStruct Clone()
	{
		return new XCRetChar();
	}

}
