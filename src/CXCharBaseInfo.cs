/*
 * Builds request message 1536. The body is the object id as an int, the long GUID, three
 * length-prefixed UTF-8 strings (device UUID, device type and OS version), the language and filter
 * shorts, and finally the four Xorkey values from ClientDataManager. Those four keys take 1, 2, 4
 * and 8 bytes, in that order. The strings go through sendstring, which caps each one at 64 bytes.
 */
using System.Text;
using UnityEngine;
using UnityNetwork;

public class CXCharBaseInfo : MessageStruct
{
	public uint m_ObjID;                    //id
	public long  m_GUID;                         //id

	public string m_DeviceUUID;
	public byte m_DeviceUUIDSize;

	public string m_DeviceType;
	public byte m_DeviceTypeSize;

	public string m_DeviceOSVersion;
	public byte m_DeviceOSVersionSize;

	public short m_Language;						//0中文 1 英文
	public short m_Filter;

	public CXCharBaseInfo()
	{
        
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1536;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        // The uint is cast to int so that its bit pattern is written unchanged.
        WriteInt(bytes, bodySize, (int)m_ObjID, out pos); //创建时为0
        bodySize += pos;

        WriteLong(bytes, bodySize, m_GUID, out pos);
        bodySize += pos;

        // This is the byte cap shared by all three device strings.
        byte size = 64;

        // Each call returns the new end position. It is assigned back, so the next field starts
        // right after the string.
        bodySize = sendstring(bytes, bodySize, m_DeviceUUIDSize, m_DeviceUUID, size);
        bodySize = sendstring(bytes, bodySize, m_DeviceTypeSize, m_DeviceType, size);
        bodySize = sendstring(bytes, bodySize, m_DeviceOSVersionSize, m_DeviceOSVersion, size);
        WriteShort(bytes, bodySize, m_Language, out pos);
        bodySize += pos;
        WriteShort(bytes, bodySize, m_Filter, out pos);
        bodySize += pos;

        //xorkey
        WriteByte(bytes, bodySize, ClientDataManager.Xorkey1, out pos);
        bodySize += pos;
        WriteShort(bytes, bodySize, ClientDataManager.Xorkey2, out pos);
        bodySize += pos;
        WriteInt(bytes, bodySize, ClientDataManager.Xorkey4, out pos);
        bodySize += pos;
        // This is the last field, so the returned bodySize is the end position of the whole body.
        WriteLong(bytes, bodySize,ClientDataManager.Xorkey8, out pos);
        bodySize += pos;
	  
        return bodySize;
	}

    /// <summary>
    /// The size argument only decides whether the string is sent. When it is above zero, the length
    /// is recomputed from the UTF-8 bytes of str and capped at maxsize. Then a length byte is
    /// written, followed by that many bytes. When it is zero, only a single 0 byte is written. For
    /// example, a 70-byte string sends length 64 and its first 64 bytes, which can cut a multibyte
    /// character in half.
    /// </summary>
    private uint sendstring(byte[] bytes, uint offset, byte size, string str, byte maxsize)
    {
        uint pos = 0;
        if (size > 0)
        {
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
            size = (byte)buffer.Length;
            if (size > maxsize)
            {
                size = maxsize;
            }
            WriteByte(bytes, offset, size, out pos);
            offset += pos;
            // A byte counter is enough here, because size is at most maxsize.
            for (byte i = 0; i < size; i++)
            {
                WriteByte(bytes, offset, (byte)buffer[i], out pos);
                offset += pos;
            }
        }
        else
        {
            WriteByte(bytes, offset, size, out pos);
            offset += pos;
        }
        return offset;
    }
}
