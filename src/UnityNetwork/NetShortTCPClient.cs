/*
 * Opens its connection lazily: connect only reports success, and sends made before the link is up
 * are queued in one fixed buffer, the first of them starting the real connect. The queue is
 * flushed on connect and dropped on disconnect.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using LitJson;

namespace UnityNetwork {
public class NetShortTCPClient : NetTCPClient
{
	private byte[] m_cache;
	private int m_cachelen;
	public NetShortTCPClient()
	{
		m_cache = new byte[s_sendbufSize];
		m_cachelen = 0;
		
		connectEvent += new connectDelegate(_connectDelegate);
		disconnectEvent += new disconnectDelegate(_disconnectDelegate);
	}
	
	public override bool connect()
	{
		return true;
	}
	
	public override bool send(byte[] buffer,int size = -1)
	{	
		if(connected)
		{
			return base.send(buffer, size);
		}
		else
		{
			// -1 means the whole buffer.
			if(size == -1) size = buffer.Length;
			
			// send msg when connect not set up,just cached, do not open two channels
			if(m_cachelen + size <= s_sendbufSize)// can cached
			{
				Buffer.BlockCopy(buffer, 0, m_cache, m_cachelen, size);
				m_cachelen += size;
				
				if (m_socket == null)
				{
					base.connect();
				}

				return true;
			}
			else
			{
				// A message that would overflow the queue is refused, and none of it is queued.
				return false;
			}
			
		}
	}
	
	private void _connectDelegate(NetTCPClient client)
	{
		if(m_cachelen > 0)
		{
			//sendmsg
			base.send(m_cache, m_cachelen);
			m_cachelen = 0;
		}
	}
	
	private void _disconnectDelegate(NetTCPClient client, string err)
	{
		m_cachelen = 0;
	}
}
}
