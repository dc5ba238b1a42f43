/*
 * Shows a recharge popup that picks between a first-recharge view and a common view from the
 * player's firstCharge value, and fills five reward icons from the player's game info. Start wires
 * the buttons and sets the localized texts. RefreshUI must be called to show and fill the panel.
 * Both buttons and a click on the background hide MainObj, and the recharge button also opens
 * VIPPanel.
 */
using UnityEngine;

public class GoRecharge : MonoBehaviour {
	/// <summary>
	/// The first instance to wake becomes the shared reference; later instances leave it unchanged.
	/// </summary>
	public static GoRecharge Active = null;
	void Awake() {
		if(Active == null) {
			Active = this;
		}
	}
	
	public GameObject MainObj;
	
	public GameObject m_FirstRechargeObj;
	public GameObject m_CommonObj;
	
	public GameObject m_ReCharge;
	public GameObject m_Cancel;
	
	public UILabel m_TitleLable;
	public UILabel m_Des;
	
	public UILabel m_OkLabel;
	public UILabel m_CancelLabel;
	
	public UILabel m_CommomTitle;
	public UILabel m_CommomLabel;
	
	public ItemIcon[] ItemIcons = new ItemIcon[5];
	
	
	private const int FIRST_CHARGE_REWARD_COUNT = 5;
	
	void Start () 
	{
		UIEventListener.Get(m_ReCharge).onClick = OpenRecharge;
		
		UIEventListener.Get(m_Cancel).onClick = Cancel;
		
		// Clicking the background object itself also closes the popup.
		UIEventListener.Get(MainObj).onClick = Cancel;
		
		
		m_TitleLable.text = Global.GetErrorString("28221");
		m_Des.text = Global.GetErrorString("28222");
		
		m_OkLabel.text = Global.GetErrorString("first_charge_gift_charge");
		m_CancelLabel.text = Global.GetErrorString("28186");
		
		m_CommomTitle.text = Global.GetErrorString("26993");
		m_CommomLabel.text = Global.GetErrorString("28222");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void RefreshUI()
	{
		MainObj.SetActive(true);

		MainObj.transform.localPosition = Vector3.zero;

		ClientDefine.S_Player tPlayer = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		
		// Any positive firstCharge counts as already charged, so the common view replaces the
		// first-recharge offer; zero or a negative value shows the offer.
		if(tPlayer.firstCharge > 0)
		{
			m_FirstRechargeObj.SetActive(false);
			
			m_CommonObj.SetActive(true);
		}
		else
		{
			m_FirstRechargeObj.SetActive(true);
			
			m_CommonObj.SetActive(false);
		}
				
		// Reads the reward ID and count at matching indices 0 to 4 of the two arrays, so ItemIcons
		// and both arrays need at least five entries.
		for (int i = 0; i < 5; ++i) 
		{
			ItemIcons[i].showItemOfID(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeReward[i],ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_FirstRechargeRewardCount[i]);
		}
	}

	void OpenRecharge(GameObject Open)
	{
		// The popup is hidden before the VIP panel opens, so the two are not shown together.
		MainObj.SetActive(false);
		VIPPanel.ShowPanel();
	}
	void Cancel(GameObject Close)
	{
		MainObj.SetActive(false);
	}
}
