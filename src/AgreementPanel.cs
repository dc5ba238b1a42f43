/*
 * Shows an agreement with two checkboxes and an agree button that is enabled only while both are
 * checked. Clicking the button runs the callback set through agreeCallback and then hides the
 * panel. Start wires both toggles to ReposeToggle and runs it once, so the button starts in the
 * right state.
 */
using UnityEngine;

public class AgreementPanel : MonoBehaviour {

	public delegate void agreeDelegate();
	public UILabel m_Agree;
	public UILabel m_Title1;
	public UILabel m_Title2;
	public UILabel m_Content1;
	public UILabel m_Content2;
	public UILabel m_Agree1;
	public UILabel m_Agree2;
	
	public UIToggle m_Chose1;
	public UIToggle m_Chose2;
	
	public GameObject m_AgreeObj;
	public UIButton m_AgreeBtn;
	
	private agreeDelegate m_cb;
	// Use this for initialization
	void Start () {
	
		if(m_Chose1 != null)
		{
			EventDelegate.Add(m_Chose1.onChange, ReposeToggle);
		}
		
		if(m_Chose2 != null)
		{
			EventDelegate.Add(m_Chose2.onChange, ReposeToggle);
		}
		
		if(m_AgreeObj != null)
		{
			UIEventListener.Get(m_AgreeObj).onClick = ClickAgree;
		}
		
		ReposeToggle();
	}
	
	/// <summary>
	/// Does nothing unless both toggles are assigned.
	/// </summary>
	public void InitToggleValue(bool v1,bool v2)
	{
		if(m_Chose1 != null && m_Chose2 != null)
		{
			m_Chose1.value = v1;
			m_Chose2.value = v2;
		}
	}
	
	public agreeDelegate agreeCallback
	{
		set{m_cb = value;}
		get{return m_cb;}
	}
	
	void ClickAgree(GameObject go)
	{
		Debug.Log("^^^^^^^^^^ ---- agree ---- ^^^^^^^^^^^^");
		// m_cb is invoked without a null check, so agreeCallback must be set before the button can
		// be clicked. The panel closes only after the callback returns.
		m_cb();
		Close();
	}
	
	void ReposeToggle()
	{
		if(m_Chose1 != null && m_Chose2 != null)
		{
			bool agreeAble = m_Chose1.value && m_Chose2.value;
			if(m_AgreeBtn != null)
			{
				m_AgreeBtn.isEnabled = agreeAble;
				
				if(agreeAble)
				{
					m_AgreeBtn.SetState(UIButtonColor.State.Normal, true);
				}
				else
				{
					m_AgreeBtn.SetState(UIButtonColor.State.Disabled, true);
				}
			}
		}
	}
	
	void Close()
	{
		this.gameObject.SetActive(false);
	}
}
