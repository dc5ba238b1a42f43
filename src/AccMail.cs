/*
 * Collects an email address in a popup and, once it passes a format check, hands it with a type
 * code to the login screen. Open stores the type and shows the panel. Start wires the OK and
 * Cancel buttons, clears the input and sets the localized labels. OkClick rejects empty or
 * malformed input with a localized error. Otherwise it hides the panel and calls
 * UILogin.Active.FinishMail with the stored type.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class AccMail : MonoBehaviour {

	public GameObject m_Cancelbtn;
	public GameObject m_Okbtn;
	public UIInput m_InputMail;
	public UILabel m_OkLabel;
	public UILabel m_CancelLabel;
	public UILabel m_MailLabel;
	/// <summary>
	/// The first instance to wake becomes Active; later instances never replace it.
	/// </summary>
	public static AccMail Active = null;
	/// <summary>
	/// Set by Open and passed back unchanged to FinishMail, so Open must run before OK is pressed.
	/// </summary>
	int m_type = 0;

	void Awake ()
	{
		if(Active == null)
		{
			Active = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(m_Okbtn).onClick = OkClick;
		UIEventListener.Get (m_Cancelbtn).onClick = CloseClick;
		m_InputMail.value = string.Empty;
		m_InputMail.label.text = string.Empty;
		Refresh ();
	}

	public void Refresh()
	{
		m_OkLabel.text = UpdateGameResources.downloadTextOfKey ("ok");
		m_CancelLabel.text = UpdateGameResources.downloadTextOfKey ("cancel");
		m_MailLabel.text = UpdateGameResources.downloadTextOfKey ("mail");
	}

	public void Open(int type)
	{
		m_type = type;
		gameObject.SetActive (true);
	}
	void CloseClick(GameObject CloseBtn)
	{
		this.gameObject.SetActive(false);
	}
	void OkClick(GameObject CloseBtn)
	{
		string m_str = m_InputMail.value;
		if(m_str.Length == 0)
		{
			if(TextLabel.Active)
			{
				TextLabel.Active.SetTextLabel(UpdateGameResources.downloadTextOfKey("mail_err"));
			}
			return;
		}
		Regex re = new Regex(@"^([0-9A-Za-z\-_\.]+)@([0-9a-z]+\.[a-z]{2,3}(\.[a-z]{2})?)$");
		if(!re.IsMatch(m_str))
		{
			if(TextLabel.Active)
			{
				TextLabel.Active.SetTextLabel(UpdateGameResources.downloadTextOfKey("mail_err"));
			}
			// Only a malformed address is wiped from the field; the empty case has nothing to
			// clear.
			m_InputMail.value = string.Empty;
			m_InputMail.label.text = string.Empty;
			return;
		}
		this.gameObject.SetActive (false);
		if(UILogin.Active != null)
		{
			UILogin.Active.FinishMail (m_type, m_str);
		}
	}
	
}
