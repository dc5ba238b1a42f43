using UnityEngine;

/// <summary>
/// One grid cell in the Promote hero list; m_Check marks the selected hero.
/// </summary>
public class PromoteRoleInfo : MonoBehaviour {

	public UITexture m_HeroIcon;
	public GameObject m_Check;
	public UILabel m_Level;
	public UISprite m_PromoteRoleQuality;
	public UISprite m_currentFrameQuality;

	public GameObject m_RedPoint;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
