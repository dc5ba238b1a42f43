/*
 * Bridges Unity to a native Android SDK object: calls are posted to the current activity's UI
 * thread, and the native side reports pay and share results back by invoking this component's
 * public callback methods by name.
 */
using UnityEngine;
using FenriVio;

public class TalrilixConnector : MonoBehaviour {
	private SDK.SDKCallBack m_share_cb;
	private AndroidJavaObject m_sdkobj;
	private AndroidJavaObject m_Activity;

	public void PayFailedCallBack(string result){
		// result has the form code#orderId; the code is passed to PayCallback as the failure
		// result.
		string[] ret = result.Split(new char[1]{'#'});
		string resultCode = ret[0];
		string orderId = ret[1];
		if(resultCode == "1"){
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("27661");
			SDK.current.PayCallback(resultCode, string.Empty);
		}else{
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("27661");
			SDK.current.PayCallback(resultCode, string.Empty);
		}
	}
	public void PaySuccessCallBack(string result){
		// Here the first field is gtm and the second the order id; both go to checkReceipt, and
		// PayCallback then gets a null code.
		string[] ret = result.Split(new char[1]{'#'});
		string orderId = ret[1];
		string gtm = ret[0];
		Launcher.Instance.checkReceipt (orderId, gtm);
		if(TextLabel.Active)
			TextLabel.Active.getTextLabel("27660");
		SDK.current.PayCallback(null, string.Empty);
	}
	public void ShareCallBack(string result){
		Debug.Log("share result : " + result);
		// Only "0" counts as success; any other result reports false to the stored share callback.
		if(result == "0"){
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("27660");
			if(m_share_cb != null)
				m_share_cb(true);
		}else if(result == "1"){
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("27661");
			if(m_share_cb != null)
				m_share_cb(false);
		}else{
			if(TextLabel.Active)
				TextLabel.Active.getTextLabel("27661");
			if(m_share_cb != null)
				m_share_cb(false);
		}
	}

	public void init(){
		if(m_Activity==null){
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				m_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				m_sdkobj = new AndroidJavaObject("com.mysdk");
				m_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
					// The GameObject name and the three method names let the native side call back
					// into this component.
					m_sdkobj.Call("init", m_Activity, gameObject.name, "PaySuccessCallBack", "PayFailedCallBack", "ShareCallBack");
				}));
			}
		}
	}
	public void afterinit(string fbid){
		// Needs init to have run first, since m_Activity and m_sdkobj are set only there.
		m_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			m_sdkobj.Call("afterinit", fbid);
		}));
	}
	public void pay(string productId, string orderId){
		m_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			m_sdkobj.Call("pay", productId, orderId);
		}));
	}
	public void Share(string title, string content, string url, SDK.SDKCallBack cb){
		// Only the latest share callback is kept; a newer Share call replaces it.
		m_share_cb = cb;
		m_Activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			m_sdkobj.Call("share", title, content, url);
		}));
	}
	public void sendevent(string eid){
		m_sdkobj.Call("sendEvent", eid, string.Empty);
	}
	public void StorePlayer(){
		m_sdkobj.Call("bindToken", ClientDataManager.CurrNewPlayerData.m_LoginPrefixAccount);
	}
}
