/*
 * Frames JSON messages for a TCP client: each message is a UTF-8 JSON body preceded by its length
 * in big-endian 7-bit groups, with the top bit set on every header byte but the last. NetJsonMsg
 * builds and parses frames, keeping partial-header state across Decode calls; NetJsonHandler sends
 * messages and a prebuilt heartbeat, and passes each received message to the delegate registered
 * for its "_msg_id".
 */
using System;
using System.Collections;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using LitJson;


namespace UnityNetwork {
/// <summary>
/// json包解析协议
/// </summary>
public class NetJsonMsg
{
	public static byte MAX_HEADER_LENGTH = 8;
	private int m_bodysize;
	private byte m_headlen;
	private bool m_havehead;
	private byte[] m_msgbytes = new byte[NetTCPClient.s_maxMsgSize];
	private byte[] m_headbytes = new byte[MAX_HEADER_LENGTH];
	private byte[] m_headbytes_ret = new byte[MAX_HEADER_LENGTH];

	public NetJsonMsg()
	{

	}
	
	public void Reset()
	{
		m_bodysize = 0;
		m_headlen = 0;
		m_havehead = false;;
	}

	/// <summary>
	/// Returns null with size 0 until a whole frame is present; the next call must start at the
	/// same offset, because the scan resumes at offset plus m_headlen and the partial length is
	/// kept.
	/// </summary>
	public LitJson.JsonData Decode(byte[] buffer, int offset, int count, out int size)
	{
		size = 0;
		if (count <= 0)
		{
			return null;
		}

		if (!m_havehead)
		{

			// decode head

			while (m_headlen < count)
			{
				byte b = buffer[offset + m_headlen];
				if ((b & 0x80) == 0)
				{
					// Example: header bytes 130, 44 give 2 after the first byte, then 2*128 + 44 =
					// 300 at the byte with its top bit clear.
					m_bodysize = (m_bodysize << 7) + b;
					break;
				}
				else
				{
					m_bodysize = (m_bodysize << 7) + (b & 0x7F);
					m_headlen++;
				}
			}
			
			if (m_headlen == count)
			{
				return null;
			}
			
			m_headlen++;
			m_havehead = true;
		}
		
		
		if ((count - m_headlen) < m_bodysize)
		{
			return null;
		}
		
		size = m_headlen + m_bodysize;
	
		// decode json string
		string jsonstr = Encoding.UTF8.GetString(buffer, offset + m_headlen, m_bodysize);
		
		// State is cleared before parsing, so a malformed body still counts as consumed and size
		// tells the caller how far to skip.
		m_bodysize = 0;
		m_headlen = 0;
		m_havehead = false;
		

		return LitJson.JsonMapper.ToObject(jsonstr);

	}


	

	/// <summary>
	/// Returns the shared m_msgbytes, valid for size bytes until the next call overwrites it.
	/// </summary>
	public byte[] EncodeBody(LitJson.JsonData msg, out int size)
	{

		string jsonstr = msg.ToJson();
		size = Encoding.UTF8.GetBytes(jsonstr, 0, jsonstr.Length, m_msgbytes, 0);

		return m_msgbytes;
	}

	public byte[] EncodeHead(int bodysize, out int size)
	{
		// encode head
		byte flag = 0;
		int j = 0;
		do
		{
			// For 300 this writes 44, then 2|0x80 = 130; reversing gives 130, 44. A size of 0
			// still yields one byte.
			int x = bodysize % 0x80;
			m_headbytes[j++] = (byte)(x | flag);
			bodysize >>= 7;
			flag = 0x80;
		}
		while (bodysize != 0);

		size = j;

		// reverse order;
		j = 0;
		while (j < size)
		{
			m_headbytes_ret[j] = m_headbytes[size - j - 1];
			j++;
		}

		return m_headbytes_ret;
		
	}
}

/// <summary>
/// json消息管理
/// </summary>
public class NetJsonHandler
{
	public static string msgid_key = "_msg_id";
	public static string msghb = "_hb";
	public delegate void executeDelegate(JsonData msg);

	private Hashtable m_handlers;
	private NetJsonMsg m_parser;
	private byte[] m_statichb;
	private NetTCPClient m_client;

	public NetJsonHandler(NetTCPClient client)
	{

		m_client = client;
		m_handlers = new Hashtable();
		m_parser = new NetJsonMsg();

		// The heartbeat frame never changes, so it is encoded once here and resent as is.
		JsonData hb_msg = new JsonData();
		hb_msg[msgid_key] = msghb;

		string jsonstr = hb_msg.ToJson();
		byte[] bodybuf = System.Text.Encoding.UTF8.GetBytes(jsonstr);
		int headlen;
		byte[] headbuf = m_parser.EncodeHead(bodybuf.Length, out headlen);
		m_statichb = new byte[bodybuf.Length + headlen];

		System.Buffer.BlockCopy(headbuf, 0, m_statichb, 0, headlen);
		System.Buffer.BlockCopy(bodybuf, 0, m_statichb, headlen, bodybuf.Length);
	}
	
	public void reset()
	{
		m_parser.Reset();
	}

	public void addMsgDelegate(ushort id, executeDelegate handler)
	{
		m_handlers.Add(id, handler);
	}

	public void sendHeartBeat()
	{
		m_client.send(m_statichb);
	}

	public bool sendMsg(JsonData msg)
	{
		int bodylen;
		byte[] bodybuf = m_parser.EncodeBody(msg, out bodylen);
		int headlen;
		byte[] headbuf = m_parser.EncodeHead(bodylen, out headlen);

		// If the head send fails, the body is not sent.
		if (m_client.send(headbuf, headlen))
		{
			return m_client.send(bodybuf, bodylen);
		}
		return false;
	}

	/// <summary>
	/// Dispatches every complete frame in the count bytes from offset and returns the offset of the
	/// first unconsumed byte, or -1 once disconnected.
	/// </summary>
	public int handle(byte[] buf, int offset, int count)
	{
		JsonData msg = null;
		bool decodeFailed = false;

		do
		{
			decodeFailed = false;
			if(!m_client.connected)
			{
				return -1;
			}

			int size = 0;
			try
			{
				msg = m_parser.Decode(buf, offset, count, out size);
			}
			catch (Exception e)
			{
				Debug.LogException( e );
				msg = null;
				// A frame whose body failed to parse is skipped so the loop continues; with size 0
				// the loop ends and the bytes wait for the next call.
				if (size > 0)
				{
					offset += size;
					count -= size;
					decodeFailed = true;
				}
			}
			if (msg != null)
			{
				try
				{
					ushort msgId = (ushort)msg[msgid_key];
					if (this.m_handlers.ContainsKey(msgId))
					{
						m_client.triggerMsg(msg);
						(this.m_handlers[msgId] as executeDelegate).Invoke(msg);
					}
					else
					{
						Debug.LogError( "no handler for json msg,msg_id is :" + msgId );
					}
				}
				catch (Exception e)
				{
					Debug.LogException( e );
				}

				offset += size;
				count -= size;
			}
			
		} while (msg != null || decodeFailed);

		return offset;

	}
}

}
