/*
 * Sets the text of the UILabel on the same GameObject from the localized string tables, once on
 * Awake and again each time Refresh is called.
 */
using UnityEngine;

public class LabelString : MonoBehaviour {

	public int m_languageId = 0;
	public string m_errorMsgId = null;

	void Awake ()
	{
		UILabel label = GetComponent<UILabel>();
		if(label)
		{
			// A positive m_languageId takes priority; zero or less falls back to the error-string
			// key m_errorMsgId, which defaults to null.
			if(m_languageId > 0)
			{
				label.text = Global.GetString(m_languageId);
			}
			else
			{
				label.text = Global.GetErrorString(m_errorMsgId);
			}
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void Refresh()
	{
		UILabel label = GetComponent<UILabel>();
		if(label)
		{
			if(m_languageId > 0)
			{
				label.text = Global.GetString(m_languageId);
			}
			else
			{
				label.text = Global.GetErrorString(m_errorMsgId);
			}
		}
	}
}
