using UnityEngine;
/// <summary>
/// View references for one activity row, with no logic of its own.
/// </summary>
public class newActivityCell : MonoBehaviour {
	public UILabel m_Des;
	public UILabel m_ActivityName;
	public UISprite m_BackColor;
	public UISprite m_FrameColor;
	public UITexture m_Icon;
	public GameObject m_QianWang;			
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
