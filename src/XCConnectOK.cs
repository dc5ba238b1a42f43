/*
 * Handles the connect-success message, which carries no payload read here: Execute calls Recv, and
 * Recv only writes a debug log line.
 */
using UnityEngine;

/// <summary>
/// 连接成功消息
/// </summary>
public class XCConnectOK : UnityNetwork.MessageStruct
{
    public XCConnectOK()
    {
    }

    public override void Recv(byte[] bytes, uint offset)
    {
        Debug.Log("XCConnectOK message");
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }

    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCConnectOK();
    }
}
