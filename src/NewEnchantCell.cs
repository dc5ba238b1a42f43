using UnityEngine;

/// <summary>
/// Holds widget references only and has no behaviour of its own.
/// </summary>
public class NewEnchantCell : MonoBehaviour {

    public UISprite m_Back;
    public UITexture m_Icon;
    public UISprite m_Frame;
    public GameObject m_MainObj;
    public GameObject m_Reduce;
    public UILabel m_CurrentNum;
    public UILabel m_TotalNum;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
