/*
 * Frames and scrambles binary messages: a 6-byte header holds a 2-byte id and a 4-byte word with
 * the body size in its upper 24 bits and a serial byte in its lowest, followed by a body written
 * by a MessageStruct subclass. NetStructMsg builds frames in one shared buffer and decodes
 * received frames in place. Both directions replace each byte's nibbles using a 16-byte vector.
 */
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using LitJson;
using System.Collections.Generic;

namespace UnityNetwork {
public class NetStructMsg
{
    public static int HEADER_LENGTH       = 6;
    public static int ID_LENGTH           = 2;
    public static int SIZE_LENGTH         = 4;
    /// <summary>
    /// One entry per 4-bit value, since a nibble indexes the vector.
    /// </summary>
    public static int ED_DATA_LENGTH      = 16;

    private UInt16 m_Msgid;
    private UInt32 m_BodySize;
    private byte m_recvSerial;
    /// <summary>
    /// Set once the header is descrambled in place, so a later call for the same frame does not
    /// descramble it again.
    /// </summary>
    private bool m_havehead;
    private byte[] m_msgbytes = new byte[NetTCPClient.s_maxMsgSize];

	//加解密使用
	private byte[] m_encodepdata = new byte[ED_DATA_LENGTH];
	private byte[] m_decodepdata = new byte[ED_DATA_LENGTH];

    private byte m_msgSerialNo;

    public NetStructMsg()
	{

	}
	
	public void Reset ()
	{
        // Seeds the outgoing serial from the clock's millisecond, truncated to a byte.
        m_msgSerialNo = (byte)System.DateTime.Now.Millisecond;
		m_havehead = false;
		m_BodySize = 0;
		m_Msgid = 0;
        m_recvSerial = 0;
	}
    public byte SerialNo
    {
        get
        {
            return m_msgSerialNo;
        }
    }

    //---------以下为加解密相关方法（主要为方便扩展）

    //设定加密向量
    public void SetEncodePdata(byte[] data, int magicNum)
	{	
		// Example: magicNum 258 gives adddata 2; with a 4-byte data array, entries 0 to 3 become
		// data[i]+2 wrapping at 256 and entries 4 to 15 become 2.
		byte adddata = (byte)magicNum;   
		for (int i = 0; i < ED_DATA_LENGTH; ++i)
		{
			if( i < data.Length)
			{
				m_encodepdata[i] = data[i];
				m_encodepdata[i] += adddata;
			}
			else
			{
				m_encodepdata[i] = adddata;
			}
		}
	}

	//设定解密向量
	public void SetDecodePdata(byte[] data, int magicNum)
	{
		// Built like the encode vector, so decoding inverts encoding when both sides use the same
		// data and magicNum.
		byte adddata = (byte)magicNum;   
		for (int i = 0; i < ED_DATA_LENGTH; ++i)
		{
			if( i < data.Length)
			{
				m_decodepdata[i] = data[i];
				m_decodepdata[i] += adddata;	
			}
			else
			{
				m_decodepdata[i] = adddata;
			}
		}
	}

	/// <summary>
	/// The high nibble is XORed with the vector entry picked by the still-scrambled low nibble; the
	/// low nibble is flipped with 0x0F, then raised by entry 0 modulo 16. src and dst may be the
	/// same array.
	/// </summary>
	private void _Decode(byte[] dst, int dstoff, byte[] src, int srcoff, int count)
	{

		for (int i = 0; i < count; ++i)
		{
			// move to new src
			byte data = src[i + srcoff];

			// decode
			byte lowdata = 0;
			byte highdata = 0;

			// Example: scrambled low nibble 1 with entry 0's low nibble 5 gives (1^15)+5 = 19,
			// which the mask reduces to 3.
			lowdata = (byte)(data & 0x0F);
			highdata = (byte)(data & 0xF0);

			// decode high
			highdata ^= (byte)(m_decodepdata[lowdata] & 0xF0);

			// decode low
			lowdata = (byte)(((lowdata^0x0F) & 0x0F) + m_decodepdata[0] & 0x0F);

			data = (byte)(highdata + lowdata);

			dst[i+dstoff] = data;
		}
	}

	/// <summary>
	/// The low nibble is lowered by entry 0 modulo 16, then flipped; the high nibble is then XORed
	/// using the scrambled low nibble as index, the same index _Decode reads.
	/// </summary>
	private void _Encode(byte[] dst, int dstoff, byte[] src, int srcoff, int count)
	{
		for (int i = 0; i < count; ++i)
		{
			byte data = src[i + srcoff];
			
			// encode
			byte lowdata = 0;
			byte highdata = 0;

			// Example: low nibble 3 with entry 0's low nibble 5 gives (3-5)&15 = 14, and 14^15 =
			// 1.
			lowdata = (byte)(data & 0x0F);
			highdata = (byte)(data & 0xF0);

			// encode low
			lowdata = (byte)(((lowdata - m_encodepdata[0] & 0x0F) & 0x0F)^0x0F);	
			
			// encode high
			highdata ^= (byte)(m_encodepdata[lowdata] & 0xF0);

			data = (byte)(highdata + lowdata);

			dst[i+dstoff] = data;
		}
	}

    /// <summary>
    /// Returns the id once a whole frame is present, with size set to the body length without the
    /// header; returns 0 while incomplete, and the next call must pass the same offset.
    /// </summary>
    public UInt16 Decode(byte[] buffer, int offset, int count, out UInt32 size, out int serial)
    {
        size = 0;
        serial = 0;
        if (count <= 0)
        {
            return 0;
        }

        if (!m_havehead)
        {
            // decode head
            if (count < HEADER_LENGTH)
            {
                return 0;
            }

            // unpack
            // move to new src, and decode
            _Decode(buffer, offset, buffer, offset, HEADER_LENGTH);
            m_Msgid = BitConverter.ToUInt16(buffer, offset);

            UInt32 temp = BitConverter.ToUInt32(buffer, offset + ID_LENGTH);
            // Example: a word of 76807 (300 << 8 plus 7) means a 300-byte body and serial 7.
            m_BodySize = temp >> 8;
            m_recvSerial = (byte)(temp & 0xFF);
            m_havehead = true;
        }

        // decode_body
        if ((count - HEADER_LENGTH) < m_BodySize)
        {
            return 0;
        }
        m_havehead				=	false;

        //decode
        size = m_BodySize;
        serial = m_recvSerial;
       // The body is descrambled in place, right after the header.
       _Decode(buffer, HEADER_LENGTH + offset, buffer, HEADER_LENGTH + offset, (int)m_BodySize);

        return m_Msgid;
    }

    /// <summary>
    /// encode msg body
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="size">desc, the total length of msg</param>
    /// <returns></returns>
    public byte[] Encode(MessageStruct msg, out int size)
    {

        // The subclass writes its body from byte 6 and returns the end offset; the header is
        // filled in afterwards.
        uint allSize = msg.Send(m_msgbytes, (uint)HEADER_LENGTH);

        uint bodysize = allSize - (UInt32)HEADER_LENGTH;

        byte[] msgid = System.BitConverter.GetBytes(msg.m_Msgid);
        msgid.CopyTo(m_msgbytes, 0);


        UInt32 temp = bodysize << 8;
        // The serial is the low byte and wraps from 255 to 0.
        UInt32 serial = temp + (byte)(m_msgSerialNo++);
        byte[] size2 = System.BitConverter.GetBytes(serial);
        size2.CopyTo(m_msgbytes, ID_LENGTH);

        // size covers header and body, and the whole frame is scrambled in place.
        size = (int)(HEADER_LENGTH + bodysize);

        //encode
        _Encode(m_msgbytes, 0, m_msgbytes, 0, size);

        return m_msgbytes;
    }
}

/// <summary>
/// 消息结构体基类
/// </summary>
public class MessageStruct
{
	public ushort m_Msgid;
    public UInt32 m_BodySize;
	public MessageStruct()
	{

	}


	public virtual void SetHeaderData()
	{
		m_Msgid = 0;
	}
	
	/// <summary>
	/// The base body is empty, so Encode sends a header-only frame with size 0.
	/// </summary>
	public virtual uint Send(byte[] bytes,uint offset)
	{
		return offset;
	}
	
	public virtual void Recv(byte[] bytes,uint offsets)
	{
		
	}
	
	public virtual void Execute(byte[] bytes,uint offset)
	{
	}

	/// <summary>
	/// ---------------------------------------------写байт函数
	/// </summary>
	/// <param name="bytes">Bytes.</param>
	/// <param name="nOpenpos">N openpos.</param>
	/// <param name="byData">By data.</param>
	/// <param name="nSize">N size.</param>
	public void WriteByte(byte[] bytes,uint nOpenpos,byte byData,out uint nSize)
	{
		// Each writer copies the value's bytes to nOpenpos and reports their count; BitConverter
		// uses the platform's byte order.
		byte[] t = new byte[1];
		t[0] = byData;
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 1;
	}
	public void WriteString(byte[] bytes,uint nOpenpos,string strData,out uint nSize)
	{
		// No length or terminator is written, and nSize counts UTF-8 bytes, not characters.
		byte[] t = Encoding.UTF8.GetBytes(strData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = (uint)t.Length;
	}
	public void WriteUshort(byte[] bytes,uint nOpenpos,UInt16 nData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(nData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 2;
	}
	public void WriteShort(byte[] bytes,uint nOpenpos,Int16 nData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(nData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 2;
	}
	public void WriteInt(byte[] bytes,uint nOpenpos,int nData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(nData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 4;
	}
	public void WriteUint(byte[] bytes,uint nOpenpos,uint nData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(nData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 4;
	}
	public void WriteUlong(byte[] bytes,uint nOpenpos,ulong nData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(nData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 8;
	}
	public void WriteLong(byte[] bytes,uint nOpenpos,long nData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(nData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 8;
	}
	public void WriteBool(byte[] bytes,uint nOpenpos,bool bData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(bData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 1;
	}
	public void WriteFloat(byte[] bytes,uint nOpenpos,float bData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(bData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 4;
	}
	public void WriteDouble(byte[] bytes,uint nOpenpos,double bData,out uint nSize)
	{
		byte[] t = System.BitConverter.GetBytes(bData);
		t.CopyTo(bytes,(int)nOpenpos);
		nSize = 8;
	}
    /// <summary>
	/// ---------------------------------------------读байт函数
	/// </summary>
	/// <param name="bytes">Bytes.</param>
	/// <param name="nOpenpos">N openpos.</param>
	/// <param name="byData">By data.</param>
	/// <param name="nSize">N size.</param>
	public void ReadByte (byte[] bytes, uint nOpenpos, ref byte byData, out uint nSize)
	{
		byData = bytes[nOpenpos];
		nSize = 1;
	}

	public void ReadString (byte[] bytes, uint nOpenpos, ref string strData, out uint nSize, int nStrSize)
	{
		 // The byte length must come from the caller, since WriteString stores none.
		 strData= Encoding.UTF8.GetString(bytes,(int)nOpenpos,(int)nStrSize);
		nSize = (uint)nStrSize;
	}

	public void ReadUshort (byte[] bytes, uint nOpenpos, ref UInt16 nData, out uint nSize)
	{
		nData = System.BitConverter.ToUInt16(bytes,(int)nOpenpos);
		nSize = 2;
	}

	public void ReadShort (byte[] bytes, uint nOpenpos, ref Int16 nData, out uint nSize)
	{
		nData =System.BitConverter.ToInt16(bytes,(int)nOpenpos);
		nSize = 2;
	}

	public void ReadInt (byte[] bytes, uint nOpenpos, ref int nData, out uint nSize)
	{
		nData = System.BitConverter.ToInt32(bytes,(int)nOpenpos);
		nSize = 4;
	}

	public void ReadUint (byte[] bytes, uint nOpenpos, ref uint nData, out uint nSize)
	{
		nData = System.BitConverter.ToUInt32(bytes,(int)nOpenpos);
		nSize = 4;
	}

	public void ReadUlong (byte[] bytes, uint nOpenpos, ref ulong nData, out uint nSize)
	{
		nData = System.BitConverter.ToUInt64(bytes,(int)nOpenpos);
		nSize = 8;
	}

	public void ReadLong (byte[] bytes, uint nOpenpos, ref long nData, out uint nSize)
	{
		nData = System.BitConverter.ToInt64(bytes,(int)nOpenpos);
		nSize = 8;
	}

	public void ReadBool (byte[] bytes, uint nOpenpos, ref bool bData, out uint nSize)
	{
		// Any non-zero byte reads as true.
		bData = System.BitConverter.ToBoolean  (bytes,(int)nOpenpos);
		nSize = 1;
	}

	public void ReadFloat (byte[] bytes, uint nOpenpos, ref float bData, out uint nSize)
	{
		bData = System.BitConverter.ToSingle(bytes,(int)nOpenpos);
		nSize = 4;
	}

	public void ReadDouble (byte[] bytes, uint nOpenpos, ref double bData, out uint nSize)
	{
		bData = System.BitConverter.ToDouble(bytes,(int)nOpenpos);
		nSize = 8;
	}
}
}
