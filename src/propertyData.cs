using UnityEngine;

/// <summary>
/// View holder for one equipment's details; the class name differs from the file name, which Unity
/// requires to match for adding it as a component in the editor.
/// </summary>
public class propertyData : MonoBehaviour {
    public UITexture m_icon;
    public UILabel m_EquipName;
    public UILabel m_lv;
    public UILabel m_fighting;
    public UILabel m_Wg1;
    public UILabel m_Wg2;
    public UILabel m_Wg3;
    public UILabel m_Fg1;
    public UILabel m_Fg2;
    public UILabel m_explain;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
