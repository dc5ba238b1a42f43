/*
 * Adapts the game's SDK interface to an Android connector and turns game events into named
 * analytics events. Init creates a persistent GameObject carrying a TalrilixConnector and resets
 * the session state, and SetConfig must follow because it reads the sdk config and finishes the
 * connector's setup. Purchases and shares are forwarded to the connector, whose callbacks report
 * back through SDK.current. LogEvent keeps login streaks and running counters per user id in
 * PlayerPrefs, while diffDay and isSent, held only in memory, gate which events go out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using FenriVio;

namespace FenriVio
{
	/// <summary>
	/// Routes the SDK calls to a TalrilixConnector and reports play milestones. Each once-per-day event
	/// goes out at most once per session, and only on a day's first login.
	/// </summary>
	public class Talrilix : SDK
	{
		private JsonData fb;
		private TalrilixConnector m_connector;
		private bool m_isLogin;
		private string uid;
		private bool diffDay;
		/// <summary>
		/// One flag per LogEventType, indexed by its int value; a 1 means that event's milestone
		/// was already sent this session.
		/// </summary>
		private byte[] isSent;

		public override Platform type {
			get {
				return Platform.Talrilix2;
			}
		}
		public override Currency currency {
			get {
				return Currency.Dollar;
			}
		}

		public override void Init ()
		{
			m_needBt1 = false;
			m_language = Global.GetLanguageSetting (true);
			m_needActivityCD = true;
			m_needNewLogo = true;
			GameObject obj = new GameObject();
			obj.name = "SDK Talrilix";
			m_connector = obj.AddComponent<TalrilixConnector>();
			UnityEngine.Object.DontDestroyOnLoad (obj);
			m_connector.init();
			uid = string.Empty;
			diffDay = true;
			isSent = new byte[11];
			
			for (int i = 0; i < isSent.Length; ++i) {
				isSent[i] = 0;
			}
		}

		public override void SetConfig ()
		{
			// fb holds per-language entries keyed by numeric strings plus an open flag; Like and
			// Share read it, so they need SetConfig to have run.
			fb = Launcher.conf ["sdk"] ["fb"];
			m_needSocial = ((int)fb["open"] != 0);

			string fbid = string.Empty;
			ICollection<string> keys = Launcher.conf ["sdk"].Keys;
			if (keys.Contains ("fbid")) {
				fbid = (string)Launcher.conf ["sdk"] ["fbid"];
			}
			m_connector.afterinit(fbid);
		}

		public override void BuyProduct (string orderID, string serverID, byte payType, string uid, string ProductID, string ProductName, double ProductPrice)
		{
			m_connector.pay (ProductID, orderID);
		}

		public override void Like (SDKCallBack callback)
		{
			// Picks the entry for the current language, e.g. language 5 gives key "5", falling
			// back to "2"; if neither exists nothing opens and callback is never called.
			string title = String.Concat ((short)Global.CurrLanguage, string.Empty);
			ICollection<string> keys = fb.Keys;
			if (!keys.Contains (title)) {
				title = String.Concat ((short)2, string.Empty);
			}
			
			if (keys.Contains (title)) {
				JsonData cfg = fb [title];
				Application.OpenURL ((string)cfg ["like"]);
				callback (true);
			}
		}

		public override void Share (SDKCallBack callback)
		{
			string title = String.Concat ((short)Global.CurrLanguage, string.Empty);
			ICollection<string> keys = fb.Keys;
			if (!keys.Contains (title)) {
				title = String.Concat ((short)2, string.Empty);
			}
			
			if (keys.Contains (title)) {
				JsonData cfg = fb [title];
				m_connector.Share ((string)cfg["title"], (string)cfg["content"], (string)cfg ["share"], callback);
			}
		}
		public TalrilixConnector getConnector(){
			return m_connector;
		}
		public override void LogEvent (LogEventType eid, object value)
		{
			switch (eid) {
			case LogEventType.UserLogin: {
					m_isLogin = true;
					// value must be the user id string; every PlayerPrefs key below ends with it,
					// so counters are kept per account on this device.
					uid = (string)value;
					DateTime now = DateTime.Now;
					string Y = "ELoginY" + uid;
					string M = "ELoginM" + uid;
					string D = "ELoginD" + uid;
					string MT = "ELoginMT" + uid;
					string DT = "ELoginDT" + uid;
					if (PlayerPrefs.HasKey(Y)) {
						int bY = PlayerPrefs.GetInt(Y);
						int bM = PlayerPrefs.GetInt(M);
						int bD = PlayerPrefs.GetInt(D);
						// A new year or month restarts the monthly login-day count at 1; a new day
						// in the same month raises it, so the third distinct day sends
						// ELoginMonth3 and the tenth ELoginMonth10.
						if (bY != now.Year || bM != now.Month) {
							PlayerPrefs.SetInt(MT, 1);
						} else {
							if (bD != now.Day) {
								int mt = PlayerPrefs.GetInt(MT);
								++mt;
								PlayerPrefs.SetInt(MT, mt);
						
								if (mt >= 10) {
									this.m_connector.sendevent ("ELoginMonth10");
								} else if (mt >= 3) {
									this.m_connector.sendevent ("ELoginMonth3");
								}
							} else {
								// A second login on the same day clears diffDay for the rest of
								// the session, which suppresses ELogin and every diffDay-gated
								// milestone.
								diffDay = false;
							}
						}
						if (diffDay) {
							DateTime bt = new DateTime(bY, bM, bD, now.Hour, now.Minute, now.Second, now.Millisecond, now.Kind);
							// bt is the stored login date at today's time of day, so ps is 0 when
							// the last login was yesterday; a login two days ago gives 1, which
							// resets the streak to 1.
							double ps = (now - bt).TotalDays - 1;
							if (ps < 0.1) {
								int dt = PlayerPrefs.GetInt(DT);
								++dt;
								PlayerPrefs.SetInt(DT, dt);
						
								if (dt >= 7) {
									this.m_connector.sendevent ("ELoginDay7");
								} else if (dt >= 3) {
									this.m_connector.sendevent ("ELoginDay3");
								}
							} else {
								PlayerPrefs.SetInt(DT, 1);
							}
						}
					} else {
						PlayerPrefs.SetInt(MT, 1);
						PlayerPrefs.SetInt(DT, 1);
					}
					PlayerPrefs.SetInt(Y, now.Year);
					PlayerPrefs.SetInt(M, now.Month);
					PlayerPrefs.SetInt(D, now.Day);

					if(diffDay)
						this.m_connector.sendevent ("ELogin");
				}
				break;
			case LogEventType.RoleCreate:
				this.m_connector.sendevent ("ERoleCreate");
				break;
			case LogEventType.RoleLevel:
				// The first RoleLevel after a login binds the account via StorePlayer; later ones
				// skip it until the next login.
				if(m_isLogin){
					m_isLogin = false;
					m_connector.StorePlayer();
				}
				if(diffDay && isSent[(int)eid]==0){
					int lv = (int)value;
					// value is a boxed int level: 37 sends ERoleLevel30, 7 sends ERoleLevel5, 3
					// sends ERoleLevel1.
					int lv10 = lv/10;
					if(lv10>0){
						m_connector.sendevent ("ERoleLevel"+lv10+"0");
					}else if(lv >= 5){
						m_connector.sendevent ("ERoleLevel5");
					}else{
						m_connector.sendevent ("ERoleLevel1");
					}
					isSent[(int)eid] = 1;
				}
				break;
			case LogEventType.RechargeDiamond:
				if(diffDay && isSent[(int)eid]==0){
					int diamond = (int)value;
					// Tiers use strict greater-than: 1500 sends EPay and EPayDiamond1000, 50 sends
					// only EPay, and 0 or less sends EPayNever.
					if(diamond > 0){
						this.m_connector.sendevent("EPay");
						if (diamond > 20000) {
							this.m_connector.sendevent ("EPayDiamond20000");
						} else if (diamond > 10000) {
							this.m_connector.sendevent ("EPayDiamond10000");
						} else if (diamond > 5000) {
							this.m_connector.sendevent ("EPayDiamond5000");
						} else if (diamond > 1000) {
							this.m_connector.sendevent ("EPayDiamond1000");
						} else if (diamond > 100) {
							this.m_connector.sendevent ("EPayDiamond100");
						}
					}else{
						this.m_connector.sendevent ("EPayNever");
					}
					isSent[(int)eid] = 1;
				}
				break;
			case LogEventType.RechargeMonthCard:
				if(diffDay && isSent[(int)eid]==0){
					this.m_connector.sendevent ("EPayMonth");
					isSent[(int)eid] = 1;
				}
				break;
			case LogEventType.RechargeSuperCard:
				if(diffDay && isSent[(int)eid]==0){
					this.m_connector.sendevent ("EPaySuper");
					isSent[(int)eid] = 1;
				}
				break;
			case LogEventType.RechargeVip:
				// The unbox runs on every call, before the gates, and needs value boxed as a
				// short.
				short vip = (short)value;
				if(vip > 0 && diffDay && isSent[(int)eid]==0){
					this.m_connector.sendevent ("EVip"+vip);
					isSent[(int)eid] = 1;
				}
				break;
			case LogEventType.RechargeCancel:
				this.m_connector.sendevent ("EPayCancel");
				break;
			case LogEventType.CostDiamond:
				int diaCost = (int)value;
				string diaCostKey = "ECostDiamond" + uid;
				// The first CostDiamond for a user only seeds the running total; later calls add
				// to it, and a total of 150000 sends ECostDiamond10 while 100000 sends nothing,
				// though the flag is set either way.
				if (PlayerPrefs.HasKey(diaCostKey)) {
					int cost = PlayerPrefs.GetInt(diaCostKey);
					cost += diaCost;

					PlayerPrefs.SetInt(diaCostKey, cost);
					if(diffDay && isSent[(int)eid]==0){
						if (cost >= 2000000) {
							this.m_connector.sendevent ("ECostDiamond200");
						} else if (cost >= 1000000) {
							this.m_connector.sendevent ("ECostDiamond100");
						} else if (cost > 500000) {
							this.m_connector.sendevent ("ECostDiamond50");
						} else if (cost > 100000) {
							this.m_connector.sendevent ("ECostDiamond10");
						}
						isSent[(int)eid] = 1;
					}
				} else {
					PlayerPrefs.SetInt(diaCostKey, diaCost);
				}
				break;
			case LogEventType.UIFirstRecharge:
				string firstShowKey = "EUIFirst" + uid;
				// Counts how often the first-recharge UI was shown to this user; the first show
				// stores 1, and EPayFirst can go out from the fourth show on.
				if (PlayerPrefs.HasKey(firstShowKey)) {
					int cost = PlayerPrefs.GetInt(firstShowKey);
					++cost;
					PlayerPrefs.SetInt(firstShowKey, cost);
					if(cost > 3 && diffDay && isSent[(int)eid]==0){
						this.m_connector.sendevent("EPayFirst");
						isSent[(int)eid] = 1;
					}
				} else {
					PlayerPrefs.SetInt(firstShowKey, 1);
				}
				break;
			}
		}


	}
}
