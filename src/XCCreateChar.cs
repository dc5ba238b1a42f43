/*
 * Parses the server's reply to a character-creation request. Only result 0 carries more data:
 * length-prefixed account and name strings, then the player ID. That path records a role-creation
 * event with the SDK. Every other result ends game entry through enterGameFailed. Execute runs
 * Recv and then clears the tutorial step whatever the result was.
 */
using UnityEngine;
using UnityNetwork;

public class XCCreateChar : MessageStruct
{
    public byte m_Result;
    public string m_Account;
    public byte m_AccountSize;
    public string m_Name;
    public byte m_NameSize;
    public ulong m_PlayerID;

	public XCCreateChar()
	{
	}
	
	/// <summary>
	/// Fields are read back to back: each Read call reports the bytes it consumed in size, which
	/// moves uiOffset on to the next field. Each string is preceded by its own length byte, and
	/// that byte is passed as ReadString's length.
	/// </summary>
	public override void Recv(byte[] bytes, uint offset)
	{
        uint uiOffset = offset;
        uint size = 0;
        ReadByte(bytes, uiOffset, ref m_Result, out size);
        uiOffset += size;

        if (m_Result == 0)
        {
            ReadByte(bytes, uiOffset, ref m_AccountSize, out size);
            uiOffset += size;
            ReadString(bytes, uiOffset, ref m_Account, out size, m_AccountSize);
            uiOffset += size;
            ReadByte(bytes, uiOffset, ref m_NameSize, out size);
            uiOffset += size;
            ReadString(bytes, uiOffset, ref m_Name, out size, m_NameSize);
            uiOffset += size;
            ReadUlong(bytes, uiOffset, ref m_PlayerID, out size);
            uiOffset += size;

            FenriVio.SDK.current.LogEvent(FenriVio.SDK.LogEventType.RoleCreate, m_PlayerID);
        }
        else if (m_Result == 10)
        {
            Debug.Log("XCCreateChar_RESULT_MaskWord");
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("MaskWord");
            }
            ClientDataManager.NetManager.enterGameFailed("MaskWord", false);
        }
        else if (m_Result == 13)
        {
            // Result 13 takes the same MaskWord failure path as 10, only without the log line.
            if (TextLabel.Active)
            {
                TextLabel.Active.getTextLabel("MaskWord");
            }
            ClientDataManager.NetManager.enterGameFailed("MaskWord", false);
        }
        else
        {
            Debug.Log("XCCreateChar_RESULT_Other");
            ClientDataManager.NetManager.enterGameFailed("LoginFail", false);
        }

        Debug.Log("XCCreateChar message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
		Recv(bytes, offset);
        TutorialManager.clearStep();
	}

	public static MessageStruct Clone()
	{
		return new XCCreateChar();
	}
}
