/*
 * Handles the server's scene-entry reply and, when it succeeds, answers with the client's
 * character and device details. Recv reads a fixed field sequence, but Execute uses only m_Return
 * and m_ObjID. A nonzero return shows a notice, fails game entry and sends nothing.
 */
using static ClientDefine;
using System;
using UnityEngine;
using UnityNetwork;

public class XCEnterScene : MessageStruct
{
    public byte m_Return;
    public short m_SceneID;
    public short m_ResID;
    public uint m_ObjID;
    public byte m_SceneType;
    public byte m_SceneSafeLevel;
    public byte m_ScenenRestrictiveMode;
    public uint m_VerifyOffset;
    public uint m_PunchInterval;

	public XCEnterScene()
	{
	}
	
	public override void Recv(byte[] bytes, uint offset)
	{
	    uint uiOffset = offset, uiSize = 0;
	    ReadByte(bytes, uiOffset, ref m_Return, out uiSize);
        uiOffset += uiSize;
	    ReadShort(bytes, uiOffset, ref m_SceneID, out uiSize);
	    uiOffset += uiSize;
        ReadShort(bytes, uiOffset, ref m_ResID, out uiSize);
        uiOffset += uiSize;
        ReadUint(bytes, uiOffset, ref m_ObjID, out uiSize);
        uiOffset += uiSize;
        ReadByte(bytes, uiOffset, ref m_SceneType, out uiSize);
        uiOffset += uiSize;
        ReadByte(bytes, uiOffset, ref m_SceneSafeLevel, out uiSize);
        uiOffset += uiSize;
        ReadByte(bytes, uiOffset, ref m_ScenenRestrictiveMode, out uiSize);
        uiOffset += uiSize;
        ReadUint(bytes, uiOffset, ref m_VerifyOffset, out uiSize);
        uiOffset += uiSize;
        ReadUint(bytes, uiOffset, ref m_PunchInterval, out uiSize);
        uiOffset += uiSize;
        Debug.Log("XCEnterScene message");
	}
	
	public override void Execute(byte[] bytes, uint offset)
	{
	    Recv(bytes, offset);
        if (m_Return != 0)
        {
            Debug.Log("Account Exception");
			if(TextLabel.Active)
			{
	            TextLabel.Active.getTextLabel("28086");
			}
            ClientDataManager.NetManager.enterGameFailed("ClientAccountException",true);
            return;
        }

        // The reply carries this message's object ID, the device ID, model and OS strings each
        // with a size byte, the language, and a filter flag of 1 or 0. The header is set only
        // after all fields are filled, right before sending.
        CXCharBaseInfo msg = new CXCharBaseInfo();
        msg.m_ObjID = m_ObjID;
		msg.m_GUID = (int)0;
        msg.m_DeviceUUID = FenriVio.SDK.current.GetDeviceUID();
        // Each size byte is the string's Length cast to byte, so a length above 255 wraps; for
        // example, 300 becomes 44.
        msg.m_DeviceUUIDSize = (byte)msg.m_DeviceUUID.Length;
        msg.m_DeviceType = SystemInfo.deviceModel;
        msg.m_DeviceTypeSize = (byte)msg.m_DeviceType.Length;
        msg.m_DeviceOSVersion = SystemInfo.operatingSystem;
        msg.m_DeviceOSVersionSize = (byte)msg.m_DeviceOSVersion.Length;
        msg.m_Language = (short)Global.CurrLanguage;
        msg.m_Filter = (short)(FenriVio.SDK.current.m_needBt2 ? 1 : 0);

        msg.SetHeaderData();
	    ClientDataManager.SendGamePacket(msg);
	}

	public static MessageStruct Clone()
	{
		return new XCEnterScene();
	}
}
