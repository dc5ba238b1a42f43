using UnityEngine;

/// <summary>
/// View holder for one row of equipment data; the fields are assigned in the editor and filled by
/// other scripts.
/// </summary>
public class IntensifyData : MonoBehaviour {

    public UITexture m_icon;
    public UILabel m_name;
    public UILabel m_lv;
    public UILabel m_usetname;
    public UILabel m_Fighting;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
