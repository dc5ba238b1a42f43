/*
 * Sets a localized description on start when the label is assigned.
 */
using UnityEngine;

public class LeaveFormationBtn : MonoBehaviour {
	
	public UILabel m_Desc;
	
	void Start () {
		if(m_Desc != null) 
		{
			m_Desc.text = Global.GetErrorString("28671");
		}
	}
}
