/*
 * Keeps one persistent launcher object that opens a TCP link through NetLaunchTCPClient, sends a
 * version check, reports logged errors and keeps resending saved payment receipts until
 * finishReceipt removes them. The static flag helpers read the shared conf JSON, and a missing key
 * falls back to a default chosen by each helper. init must run before any receipt call so the
 * pending list exists and is loaded from disk. checkVersion must run before anything is sent,
 * because it creates the client that Update ticks and SendPacket writes to.
 */
using UnityEngine;
using UnityNetwork;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using FenriVio;

public class Launcher : MonoBehaviour 
{
	private const string PayFileName = "/Store.info";

	public static byte[] test1 = null;
	public static byte[] test2 = null;

	public static JsonData conf = new JsonData();
	
	class payinfo
	{
		public string orderid;
		public string receipt;
		public payinfo(){}
		public payinfo(string id, string rec)
		{
			orderid = id;
			receipt = rec;
		}
	}
	
	private static Launcher instance = null;
	public static Launcher Instance
	{
		get
		{
			if (instance == null) 
			{
				// Created lazily on first access, and DontDestroyOnLoad keeps it, with its socket
				// and receipt list, across scene loads.
				instance = new GameObject("Launcher").AddComponent<Launcher>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	[HideInInspector]
	public bool m_bcheck = false;
	[HideInInspector]
	public bool m_bupdate = false;
	[HideInInspector]
	public string m_updateurl;
	NetLaunchTCPClient m_launch = null;
	JsonData m_msg = null;
	DateTime m_lasttime;
	
	// payment checking
	List<payinfo> m_payinfo;
	DateTime m_paytimer;

	public static bool openSocial()
	{
		return SDK.current.m_needSocial;
	}
	public static bool openGift()
	{
		ICollection<string> Keys = conf.Keys;
		// A missing gift key means the feature is on; only an explicit zero turns it off.
		if (Keys.Contains("gift"))
			return (int)conf["gift"] != 0;
		return true;
	}
	public static bool openActivity(int tid)
	{
		// The activity table is looked up by tid as a string, e.g. tid 7 reads
		// conf["activity"]["7"]; a missing table or key means open.
		ICollection<string> Keys = conf.Keys;
		if (Keys.Contains("activity"))
		{
			JsonData jd = conf["activity"];
			Keys = jd.Keys;
			string key = tid.ToString();
			if (Keys.Contains(key))
				return (int) jd[key] != 0;
		}
		return true;
	}
	public static bool openGM()
	{
		ICollection<string> Keys = conf.Keys;
		// Unlike the other flags, a missing gm key means off.
		if (Keys.Contains("gm"))
			return ((int)conf["gm"] != 0);
		return false;
	}

	public static string openPrivate()
	{
		ICollection<string> Keys = conf.Keys;
		if (Keys.Contains("private"))
		{
			string url = (string)conf["private"];
			return url;
		}
		return null;
	}

	public static string payURL()
	{
		// The thirdpay URL is returned only for this platform when g_androidOBB is false; every
		// other case gets null.
		if (SDK.current.type == SDK.Platform.Talrilix2 && !SDK.g_androidOBB)
		{
			ICollection<string> Keys = conf.Keys;
			if (Keys.Contains("thirdpay"))
			{
				string url = (string)conf["thirdpay"];
				return url;
			}
		}
		return null;
	}

	// 客户端bug统计
	private static void _OnDebugLogCallbackHandler(string name, string stack, LogType type)
	{
		// Only asserts, exceptions and errors are reported; ordinary logs and warnings are
		// ignored.
		if (type == LogType.Assert || type == LogType.Exception || type == LogType.Error)
		{
			Instance.SendException(name, stack);
		}
	}

	public void init()
	{
		m_launch = null;
		m_msg = null;
		m_paytimer = DateTime.Now;
		m_payinfo = new List<payinfo>();
		loadPayinfo();
	}
	void Update()
	{
		if (m_launch != null)
		{
			m_launch.tick();
			handlePayinfo();
		}
	}
	
	private void SendException(string name, string stack)
	{
		DateTime now = DateTime.Now;
		// Reports are throttled to one per 300000 ms (five minutes); checkVersion sets m_lasttime
		// to MinValue so that the first error after it is sent.
		if ((now - m_lasttime).TotalMilliseconds < 300000.0)
			return;
		m_lasttime = now;
		
		// The device fields are filled once and the same JsonData is reused, so only name and
		// stack change between reports.
		if (m_msg == null)
		{
			m_msg = new JsonData();
			m_msg["ver"] = Global.version;
			m_msg["cid"] = (int)(short)SDK.current.type;
			m_msg["pid"] = (int)SDK.g_osType;
			m_msg["device"] = SystemInfo.deviceModel;
			m_msg["uid"] = SystemInfo.deviceUniqueIdentifier;
		}
		m_msg["name"] = name;
		m_msg["stack"] = stack;
		
		SendPacket(2, m_msg);
	}

	private void SendPacket(ushort msgid, JsonData msg)
	{
		// The message id is stamped into the JSON under the handler's key; m_launch must already
		// exist, so this relies on checkVersion having run.
		msg[NetJsonHandler.msgid_key] = (int)msgid;
		m_launch.sendmsg(msg);
	}
	
	public IEnumerator checkVersion(string ip, int port)
	{
		m_bupdate = false;
		m_bcheck = false;
		// Any earlier client is replaced; Update ticks and retries receipts only once this is set.
		m_launch = new NetLaunchTCPClient();
		m_launch.init(ip, port);
		m_launch.RegisterLaunchMsg();
		m_lasttime = DateTime.MinValue;
		// 启用日志打印
		Application.RegisterLogCallback(_OnDebugLogCallbackHandler);

		JsonData msg = new JsonData();
		msg["ver"] = Global.version;
		msg["cid"] = (int)(short)SDK.current.type;
		msg["pid"] = (int)SDK.g_osType;
		SendPacket(1, msg);
		float sendtime = Time.timeSinceLevelLoad;
		// m_bcheck is public and this class only sets it to false, so it must be set from outside;
		// after more than 5 seconds of level time the client is disconnected and the wait ends.
		while (!m_bcheck)
		{
			if (Time.timeSinceLevelLoad - sendtime > 5)
			{
				m_launch.disconnect();
				break;
			}
			yield return null;
		}

		if (m_bcheck)
		{
			// After a successful check, every receipt left from earlier runs is resent at once.
			for (int k = 0; k < m_payinfo.Count; ++k)
			{
				sendReceipt(m_payinfo[k].orderid, m_payinfo[k].receipt);
			}
		}
	}

	// check payment every minute
	void handlePayinfo()
	{
		DateTime now = DateTime.Now;
		// Runs at most once per 60000 ms, and each pass resends every pending receipt, so an entry
		// keeps being sent until finishReceipt removes it.
		if ((now - m_paytimer).TotalMilliseconds < 60000) return;
		m_paytimer = now;
		
		for (int k = 0; k < m_payinfo.Count; ++k)
		{
			sendReceipt(m_payinfo[k].orderid, m_payinfo[k].receipt);
		}
	}
	
	void sendReceipt(string orderid, string receipt)
	{
		JsonData msg = new JsonData();
		msg["ver"] = Global.version;
		msg["cid"] = (int)(short)SDK.current.type;
		msg["pid"] = (int)SDK.g_osType;
		msg["payid"] = orderid;
		msg["receipt"] = receipt;
		SendPacket(3, msg);
	}
	void storePayinfo()
	{
		string json = JsonFormatter.PrettyPrint(JsonMapper.ToJson(m_payinfo));
		// The whole list is rewritten each time, so the file mirrors m_payinfo after every add or
		// finish.
		System.IO.File.WriteAllText(Application.persistentDataPath + PayFileName, json);
	}
	void loadPayinfo()
	{
		// A missing file leaves the empty list from init; a read or parse error is logged and
		// leaves m_payinfo as it was.
		try
		{
			string file = Application.persistentDataPath + PayFileName;
			if (System.IO.File.Exists(file)) 
			{
				string json = System.IO.File.ReadAllText(file);
				m_payinfo = JsonMapper.ToObject<List<payinfo>>(json);
				Debug.Log("load payinfo count : " + m_payinfo.Count);
			}
			else
			{
				Debug.Log("no payinfo");
			}
		}
		catch (Exception e)
		{
			Debug.LogError("loadPayinfo Exception : " + e.ToString());
		}
	}
	public void checkReceipt(string orderid, string receipt)
	{
		// The receipt is saved to disk before the first send, and the timer restarts so the next
		// automatic resend comes a minute later.
		m_payinfo.Add(new payinfo(orderid, receipt));
		storePayinfo();
		m_paytimer = DateTime.Now;
		sendReceipt(orderid, receipt);
	}
	public void finishReceipt(string orderid)
	{
		// Only the first entry with a matching order id is removed; the file is rewritten even
		// when nothing matched.
		for (int i = 0; i < m_payinfo.Count; ++i)
		{
			if (m_payinfo[i].orderid == orderid)
			{
				m_payinfo.RemoveAt(i);
				Debug.Log("finish Receipt : " + orderid);
				break;
			}
		}
		storePayinfo();
	}
	
}
