/*
 * Launch-stage client built on NetShortTCPClient. It hands outgoing JSON messages and each
 * received byte range to one JSON handler owned by the instance. It registers callbacks for
 * message ids 1 and 3, and a disconnect resets the handler before the base teardown runs.
 */
using System;
using UnityEngine;
using LitJson;
using UnityNetwork;


public class NetLaunchTCPClient : NetShortTCPClient
{
	NetJsonHandler m_handler;
	public NetLaunchTCPClient()
	{
		m_handler = new NetJsonHandler (this);
	}
	
	protected override void do_disonnect( string err, bool triggerevent = true)
	{
		Debug.Log ("dis from launch...");
		m_handler.reset ();
		base.do_disonnect (err, triggerevent);
	}
	
	public override bool sendmsg(object msg)
	{
		try
		{
			// A non-JsonData argument becomes null through the as cast, and any exception from the
			// handler is logged and returned as false.
			return m_handler.sendMsg(msg as JsonData);
		}
		catch(Exception exp)
		{
			Debug.LogException(exp);
			return false;
		}
	}
	
	#region 消息处理
	protected override  int handle (byte[] buf, int offset, int count)
	{
		return m_handler.handle (buf, offset, count);
	}
	#endregion
	
	#region 网络处理的方法函数
	public void RegisterLaunchMsg()
	{
		//注册消息得到回调方法
		m_handler.addMsgDelegate( 1, version.Execute);
		m_handler.addMsgDelegate( 3, receipt.Execute);
	}
	#endregion
}
