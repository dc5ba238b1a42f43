/*
 * Login client built on NetTCPClient. Sends, received byte ranges and heartbeats all go through
 * one JSON handler owned by the instance, and a callback is registered for message id 1. A
 * disconnect resets the handler before the base teardown.
 */
using System;
using UnityEngine;
using LitJson;
using UnityNetwork;
public class NetLoginTCPClient : NetTCPClient
{
	NetJsonHandler m_handler;
	public NetLoginTCPClient()
	{
		m_handler = new NetJsonHandler (this);
	}
	
	protected override void do_disonnect( string err, bool triggerevent = true)
	{
		m_handler.reset ();
		base.do_disonnect (err, triggerevent);
	}
	
	protected override void heartbeat()
	{
		m_handler.sendHeartBeat ();
	}
	
	public override bool sendmsg(object msg)
	{
		try
		{
			return m_handler.sendMsg(msg as JsonData);
		}
		catch(Exception exp)
		{
			// Send failures are logged and returned as false instead of being passed up to the
			// caller.
			Debug.LogException(exp);
			return false;
		}
	}
	
	#region 消息处理
	protected override int handle (byte[] buf, int offset, int count)
	{
		return m_handler.handle (buf, offset, count);
	}
	#endregion
	
	#region 网络处理的方法函数
	public void RegisterLoginMsg()
	{
		//注册消息得到回调方法
		m_handler.addMsgDelegate( 1, login.Execute);
	}
	#endregion
}
