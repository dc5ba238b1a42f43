/*
 * Decodes the login server's reply, a short result and a byte-length-prefixed account name, and
 * picks the next step. On success it sends a CXCheckChar request carrying the same account. On a
 * version error it shows a message and fails game entry. On any other code it fails game entry
 * with a different key and flag.
 */
using UnityEngine;

public class XCLoginServer : UnityNetwork.MessageStruct
{
    public short m_Result;
    public string m_Account;
    public byte m_AccountSize;
 
    public XCLoginServer()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;
        
        ReadShort(bytes, byteOffset, ref m_Result, out count);
        byteOffset += count;

        ReadByte(bytes, byteOffset, ref m_AccountSize, out count);
        byteOffset += count;
        ReadString(bytes, byteOffset, ref m_Account, out count, m_AccountSize);
        byteOffset += count;
        
        Debug.Log("XCLoginServer message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);

        if (m_Result == 0) // LOGINSERVER_RESULT_OK
        {
            Debug.Log("LOGINSERVER_RESULT_OK = 0");
            // The account and its length are echoed back unchanged, and SetHeaderData is called
            // before the packet goes to SendGamePacket.
            CXCheckChar checkChar = new CXCheckChar();
            checkChar.m_Account = this.m_Account;
            checkChar.m_AccountSize = this.m_AccountSize;
            checkChar.SetHeaderData();
            ClientDataManager.SendGamePacket(checkChar);
        }
        else if (m_Result == 2) // LOGINSERVER_RESULT_VERSION_ERROR
        {
            Debug.Log("LOGINSERVER_RESULT_VERSION_ERROR");
			// The text label is shown only when one exists; game entry still fails without it.
			if(TextLabel.Active)
				TextLabel.Active.SetTextLabel(Global.GetErrorString("28249"));
            ClientDataManager.NetManager.enterGameFailed("ClientVersionError", false);
        }
        else
        {
            Debug.Log("LOGINSERVER_RESULT_ERROR : " + m_Result);
            ClientDataManager.NetManager.enterGameFailed("LoginFail", true);
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCLoginServer();
    }
}
