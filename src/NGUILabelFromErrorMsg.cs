/*
 * Sets the sibling UILabel's text from Global.GetErrorString(errorMsgTableKey) on each enable and
 * whenever key is assigned. Without a UILabel, or with an empty key, the text is left as it is.
 */
using UnityEngine;
public class NGUILabelFromErrorMsg : MonoBehaviour
{
	public string errorMsgTableKey;
	public string key
	{
		set { 
			errorMsgTableKey = value; 
			setText();
		}
	}


	void OnEnable()
	{
		setText ();
	}


	void setText()
	{
		UILabel l;
		if ((l = GetComponent<UILabel>()) != null && !string.IsNullOrEmpty(errorMsgTableKey)) {
			l.text = Global.GetErrorString(errorMsgTableKey);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
