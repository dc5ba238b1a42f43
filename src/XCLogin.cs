/*
 * Decodes a one-byte login result. A value of 0 is only logged; any other value reports failed
 * game entry to the network manager with the key "ConnectionLost".
 */
using UnityEngine;

public class XCLogin : UnityNetwork.MessageStruct
{
    public byte m_Result;

    public XCLogin()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        uint byteOffset = offset;
        uint count = 0;
        
        ReadByte(bytes, byteOffset, ref m_Result, out count);
        byteOffset += count;
        
        Debug.Log("XCLogin message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        // Recv must run first so m_Result holds this packet's value.
        Recv(bytes, offset);
        if (m_Result == 0)
        {
            Debug.Log("XCLogin ok");
        }
        else 
        {
            Debug.Log("XCLogin failed");
            ClientDataManager.NetManager.enterGameFailed("ConnectionLost", false);
        }
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCLogin();
    }
}
