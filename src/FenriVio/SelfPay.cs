/*
 * Provides a default channel SDK whose virtual hooks cover login, logout, payment, event logging
 * and social calls, plus an Android self-pay path. SDK.current lazily creates the active instance,
 * and Init spawns a persistent SelfPay GameObject. When that component starts, it registers itself
 * as SelfPay.Active and creates an AndroidPay. BuyProduct forwards to SelfPay.Active.Pay, which
 * hands the order to a Java payment object on the UI thread. The Java side reports back by
 * messaging that GameObject's PayCallBack, which routes into SDK.current.PayCallback. Login state
 * lives in m_login and m_needlogin, which LoginCallback and LogoutCallback toggle.
 */
using UnityEngine;
using System;
using FenriVio;

namespace FenriVio
{
    public class SDK
    {
		public static byte g_osType = 2;
		public static bool g_androidOBB;
		
        // 渠道平台类型
        public enum Platform
        {
            None = 9999,

            Haima = 1001,
            I4 = 1002,
            XY = 1003,
            Tongbutui = 1004,
            XX = 1005,
            iTools = 1006,
            PP = 1007,
            FL = 1008,
            MP = 1009,
            FLIOS = 1100,

            UC = 2001,
            MI = 2002,
            O = 2003,
            QQ = 2004,
            ANZHI = 2005,
            BAIDU = 2006,
            DANGLE = 2007,
            LENOVO = 2008,
            HUAWEI = 2009,
            OPPO = 2010,
            VIVO = 2011,
            COOLPAD = 2012,
            MEIZU = 2013,
            JINLI = 2014,

            Aiyingyong = 3001,

            Gump = 4001,
            ETgames = 4002,

            YJ = 6666,

            BelviVio = 7777,
            
            Talrilix2 = 8888,
        }

        public enum Currency
        {
            Rmb, Dollar, Korean, Taiwanese,
        }
        
        public enum LogEventType
        {
            UserLogin,          // 用户登录
            RoleCreate,         // 角色创建
            RoleLevel,          // 角色升级
            RechargeDiamond,    // 充值钻石
            RechargeMonthCard,  // 充值月卡
			RechargeSuperCard,  // 钻石周卡
            RechargeVip,        // 充值会员
            RechargeCancel,     // 取消充值
            RechargeSuccess,    // 用户充值结果
            CostDiamond,        // 消费钻石
            UIFirstRecharge,    // 首充按钮
            /// <summary>
            /// Total comes after the last event, so its value equals the number of events listed
            /// before it, here 11.
            /// </summary>
            Total
        }
        
        /// <summary>
        /// Used by Like and Share; the base versions invoke it at once with true.
        /// </summary>
        public delegate void SDKCallBack (bool result);

        public Global.Language m_language;
        public bool m_needBackEvent;
        public bool m_needActivityCD;
        public bool m_needPay = true;
        public bool m_needNewLogo;
        /// <summary>
        /// Init sets this to the two values 0 and 1.
        /// </summary>
        public byte[] m_chooseType;
        public byte m_defaultPayType;
        public bool m_needBt1 = true;
        public bool m_needBt2 = true;
        public bool m_needSocial;
        public bool m_specialFinish = false;

        public string m_account = string.Empty;
        public string m_token = string.Empty;
        public string m_other = string.Empty;
		private int m_type = 0;
        /// <summary>
        /// m_login becomes true in a successful LoginCallback and false in LogoutCallback;
        /// m_needlogin decides whether StartLogin calls Login while not logged in.
        /// </summary>
        protected bool m_login = false;
        protected bool m_needlogin = true;

        /// <summary>
        /// Plain wrapper over m_type, which starts at 0.
        /// </summary>
        public int server_type 
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public static SDK m_current = null;
        public static SDK current
        {
            get
            {
                // The first access creates a Talrilix, so the channel is fixed at first use. Assign
                // m_current before that to use another SDK.
                if (m_current == null)
                {
					m_current = new Talrilix();
                }
                return m_current;
            }
        }

        /// <summary>
        /// The base returns None; a channel subclass overrides this to report its own Platform.
        /// </summary>
        public virtual SDK.Platform type
        {
            get
            {
                return SDK.Platform.None;
            }
        }
        /// <summary>
        /// SelfPay.Active is assigned in the component's Start, not here, so paying through it
        /// works only once that Start has run.
        /// </summary>
        public virtual void Init()
        {
            Debug.Log("SDK Init");
            m_needBt1 = false;
            //sdk收费
            m_chooseType = new byte[] { 0, 1 };
        
            GameObject SelfPayObj = new GameObject();
            // The name matters, because AndroidPay passes this GameObject's name to the Java pay
            // object as the target of its PayCallBack message.
            SelfPayObj.name = "SDK SelfPay";
            SelfPay sPay = SelfPayObj.AddComponent<SelfPay>();
            // Keeps the object, and so SelfPay.Active, alive across scene loads.
            GameObject.DontDestroyOnLoad(sPay.gameObject);			
        }
        public virtual void SetConfig()
        {
            Debug.Log("SDK SetConfig");
        }
        public virtual void DoSpecial()
        {
            Debug.Log("SDK DoSpecial");
			m_specialFinish = true;
        }

        /// <summary>
        /// Already logged in only notifies the login UI; otherwise Login runs only if m_needlogin
        /// is set, so after LogoutCallback(true) cleared it, StartLogin does nothing.
        /// </summary>
        public void StartLogin()
        {
            Debug.Log("Start Login");
            if (m_login)
            {
                if (UILogin.Active != null)
                    UILogin.Active.SDKLoignOK();
            }
            else if (m_needlogin)
                Login();
        }
        public void StartLogout(bool manual = true)
        {
            Debug.Log("Start Logout");
            // Local state resets only when the channel's Logout returns true, which the base
            // always does; passing false keeps m_needlogin true, so the next StartLogin calls
            // Login.
            if (Logout(manual))
            {
                LogoutCallback(false);
            }
        }
        /// <summary>
        /// The base falls back to the login UI's local login when that UI is active.
        /// </summary>
        public virtual void Login()
        {
            Debug.Log("SDK Login");
            if (UILogin.Active)
                UILogin.Active.BeginLocalLogin();
        }
        public virtual bool Logout(bool manual)
        {
            Debug.Log("SDK Logout");
            return true;
        }

        /// <summary>
        /// The base ignores serverID, uid and the product name and price, and casts payType to
        /// SelfPay.PayType, so 0 and 1 map to its first two members.
        /// </summary>
        public virtual void BuyProduct(string orderID, string serverID, byte payType, 
                                       string uid, string ProductID, string ProductName, 
                                       double ProductPrice)
        {
            Debug.Log("BuyProduct : " + ProductID + " orderID : " + orderID);
            
            SelfPay.Active.Pay((SelfPay.PayType)payType, orderID);
        }
        public virtual void LoginCallback (bool loginSuccess)
        {
            Debug.Log ("login result : " + loginSuccess);
            // A failed login calls Login again straight away, so each failure starts another
            // attempt.
            if(loginSuccess)
            {
                m_login = true;
                m_needlogin = true;
                if (UILogin.Active != null)
                    UILogin.Active.SDKLoignOK ();
            }
            else           
                Login();
        }
        
        /// <summary>
        /// Does nothing unless logged in; autoLogin true sets m_needlogin false, so a later
        /// StartLogin will not call Login, and then NetManager is told to return to login.
        /// </summary>
        public virtual void LogoutCallback(bool autoLogin = true)
        {
            if (m_login)
            {
                m_needlogin = !autoLogin;
                m_login = false;
                ClientDataManager.NetManager.BackLogin();
            }
        }
        
        public virtual void CancelLogin ()
        {
            Debug.Log("CancelLogin.");
            Login ();
        }
        
        /// <summary>
        /// A null err means the client reported success; any other value is logged as a failure and
        /// recorded as RechargeCancel, and in both cases the VIP panel's choose object is hidden.
        /// </summary>
        public virtual void PayCallback(string err, string orderID)
        {
            if (err == null)
                Debug.Log("Pay Client Success : " + orderID);
            else
            {
                Debug.Log("Pay Failed : " + orderID + " , reason : " + err);
                // Goes through current rather than this, so the event reaches whichever SDK is
                // active.
                current.LogEvent(LogEventType.RechargeCancel, orderID);
            }

            if (VIPPanel.Instance != null)
                VIPPanel.Instance.chooseObj.SetActive(false);
        }
        public virtual Currency currency
        {
            get
            {
                return Currency.Rmb;
            }
        }
        public virtual void LogEvent(LogEventType eid, object value)
        {
            Debug.Log("LogEvent : " + Enum.GetName(typeof(LogEventType), eid));
        }

        public virtual void OnPause()
        {
        }
        public virtual void OnResume()
        {
        }
        public virtual void OnQuit()
        {
        }

        public virtual void OnBackButton()
        {
        }

        public virtual void Like(SDKCallBack callback)
        {
            callback.Invoke(true);
        }

        public virtual void Share(SDKCallBack callback)
        {
            callback.Invoke(true);
        }

        public virtual string GetDeviceUID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// Parses pairs joined by "#&amp;#and#&amp;#", each split on "#=#equal#=#"; for example,
        /// "a#=#equal#=#1#&amp;#and#&amp;#b#=#equal#=#2" gives {a: 1, b: 2}. An empty string gives
        /// an empty dictionary, and a repeated key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> SplitStringToDic(string result)
        {
            System.Collections.Generic.Dictionary<string, string> retDic = new System.Collections.Generic.Dictionary<string, string>();
            if (result != string.Empty)
            {
                string[] strArray = result.Split(new string[] { "#&#and#&#" }, StringSplitOptions.None);
                foreach (var str in strArray)
                {
                    string[] innerStrArray = str.Split(new string[] { "#=#equal#=#" }, StringSplitOptions.None);
                    // A piece must split into exactly two parts; a piece with no separator, or
                    // with two, is dropped.
                    if (innerStrArray.Length == 2)
                        retDic.Add(innerStrArray[0], innerStrArray[1]);
                }
            }
            return retDic;
        }
    }
    public class SelfPay : MonoBehaviour
    {
        /// <summary>
        /// Set in Start and read by SDK.BuyProduct to reach the payment component.
        /// </summary>
        public static SelfPay Active;
        public enum PayType
        {
            Alipay,
            Weixin,
            AlipayWeb,
        }

        BasePay m_pay;
        
        void Start()
        {
            Active = this;
            m_pay = new AndroidPay();
        }

        public void Pay(PayType type, string orderID)
        {
            m_pay.Pay(type, orderID);
        }

        /// <summary>
        /// Called by name from the Java side, as set in AndroidPay's init call. "0" shows a label
        /// and reports success with a null error, "1" shows another label and reports "1" as the
        /// error, and any other string is passed on as the error; the order ID is always empty
        /// here.
        /// </summary>
        public void PayCallBack(string result)
        { 
            if(result == "0")
            {
                if(TextLabel.Active)
                    TextLabel.Active.getTextLabel("27660");

                SDK.current.PayCallback(null, string.Empty);
            }
            else if (result == "1")
            {
                if(TextLabel.Active)
                    TextLabel.Active.getTextLabel("27661");
                
                SDK.current.PayCallback(result, string.Empty);
            }
            else
                SDK.current.PayCallback(result, string.Empty);
        }
    }

    /// <summary>
    /// The base Pay does nothing.
    /// </summary>
    public class BasePay
    {
        virtual public void Pay(SelfPay.PayType type, string orderID)
        {
        }
    }

    public class AndroidPay : BasePay
    {
        private AndroidJavaObject m_Activity;
        /// <summary>
        /// Caches one Java object per pay type index, created on first use from the class name at
        /// the same index in m_payname.
        /// </summary>
        private AndroidJavaObject[] m_payobj = new AndroidJavaObject[2];
        private string[] m_payname = { "com.paysdk.alipay.Alipay", "com.paysdk.weixin.WXpay" };

        public AndroidPay()
        {
        }

        /// <summary>
        /// Fetches the current Unity Android activity once and caches it; the using block disposes
        /// only the class handle, not the activity.
        /// </summary>
        void init()
        {
            if (m_Activity == null)
            {
                using (var activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    m_Activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
        }
        
        /// <summary>
        /// The first call for a type creates the Java object, then on the UI thread calls its init
        /// with the activity, this GameObject's name and "PayCallBack", and then pay. Later calls
        /// only run pay on the UI thread.
        /// </summary>
        override public void Pay(SelfPay.PayType type, string orderID)
        {
            init();

            int index = (int)type;
            if(m_payobj[index] == null)
            {
                m_payobj[index] = new AndroidJavaObject(m_payname[index]);
                m_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                    m_payobj[index].Call("init", m_Activity, SelfPay.Active.gameObject.name, "PayCallBack");
                    m_payobj[index].Call("pay", orderID);
                }));
            }
            else
            {
                m_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                    m_payobj[index].Call("pay", orderID);
                }));
            }
        }
    }
}
