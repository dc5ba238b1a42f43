/*
 * Pulses an icon and shows a particle effect above the shop object while the static
 * IsShowingAnimate flag is set. Start spawns the effect and seeds the flag from the ShopTopIcon
 * PlayerPrefs entry and the team level. recalculateTopIcon can be called statically: it clears the
 * flag when Global.LevelAndPassNoMsg rejects the shop's open level and pass, then refreshes the
 * animation if an instance has started.
 */
using UnityEngine;
using System.Collections;
using static ClientDefine;
public class TopIconScaleGoods : MonoBehaviour
{
	public GameObject TopIcon;
	public GameObject planeObj;
	private GameObject IconTeXiao;
	static TopIconScaleGoods instance;
	public static bool IsShowingAnimate = false;
	public static bool IsFreeRefreshShop;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		TopIcon.transform.localPosition = new Vector3 (0, 0.6f, 0);
		GameObject baseObj = Resources.Load ("Effect/Particles/CanCombine") as GameObject;
		IconTeXiao = NGUITools.AddChild (planeObj, baseObj);
		IconTeXiao.transform.localPosition = Vector3.zero;
		
		S_Player PlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		if (PlayerInfo != null) {
			// At team level 10 or more, a stored 1 turns the pulse on and any other stored value
			// leaves the flag unchanged. Below 10, the key is reset to 0 and the pulse is off.
			// With no PlayerInfo the flag keeps its current value.
			if (PlayerInfo.m_teamLevel >= 10) {
				if (PlayerPrefs.HasKey ("ShopTopIcon")) {
					if (PlayerPrefs.GetInt ("ShopTopIcon") == 1) {
						IsShowingAnimate = true;
					}
				} else {
					// 老玩家第一次进入【获取碎片】界面，图标不消失问题
					PlayerPrefs.SetInt ("ShopTopIcon", 0);
					IsShowingAnimate = false;
				}
			} else {
				PlayerPrefs.SetInt ("ShopTopIcon", 0);
				IsShowingAnimate = false;
			}
		}
		recalculateTopIcon ();
	}

	void Update ()
	{
	}

	public static void recalculateTopIcon ()
	{
		S_Player PlayerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		if (!Global.LevelAndPassNoMsg (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_shopOpenPass)) {
			IsShowingAnimate = false;
		}
		
		if (instance != null) {
			instance.updateAnimation ();
		}
	}

	private void updateAnimation ()
	{
		if (IsShowingAnimate) {
			IconTeXiao.SetActive (true);
			ScaleTopIcon ();
		} else {
			IconTeXiao.SetActive (false);
			TopIcon.transform.localScale = new Vector3 (0.05f, 0.05f, 0.05f);
			iTween.Stop (TopIcon);
		}
	}
   
	public void ScaleTopIcon ()
	{
		float delayTime = 0.05f;
		Hashtable targs = new Hashtable ();
		targs ["scale"] = new Vector3 (0.06f, 0.06f, 0.06f);
		targs ["islocal"] = true;
		targs ["easetype"] = iTween.EaseType.easeInQuad;
		targs ["looptype"] = iTween.LoopType.pingPong;
		targs ["time"] = 0.5f;
		iTween.ScaleTo (TopIcon, targs);
	}
}
