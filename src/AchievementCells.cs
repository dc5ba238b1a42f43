/*
 * Holds the row views for achievement lists and the controller for the daily list.
 * AchievementCellLong draws one achievement row with its name, reward icons, progress and a
 * status-driven button. DailyData draws one compact login reward cell, and its status setter
 * drives the glow, grey look and checkmark. Everyday builds AchievementCellLong rows for
 * Daily-type entries of AllAchievemen and names each row after its table ID, with an underscore
 * prefix while Finished. It sends button clicks either to Achievement.getAchievementAward or to
 * Achievement.Active.GoToUI. updateDailyAchievementCell redraws or removes one row, or rebuilds
 * the whole list when a new entry appears.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementCellLong : MonoBehaviour
{
	[HideInInspector]
	public int achievementID;
	public UITexture m_Icon;

	public UILabel m_Namee;
	public UILabel m_Explain;

	public GameObject[] smallIcons;

	public UILabel m_TargetType;
	public UILabel m_Target;
	public UILabel retardedSlash;

	public GameObject m_Sprite;
	public GameObject m_button;

	public UILabel m_AwardType;

	public UISprite iconFrame;
	public UISprite iconBG;

	public UISprite[] smallIconFrames;
	public UISprite[] smallIconBGs;
    public UITexture[] rewardTextures;
	public UILabel[] rewardNums;

	public UISprite m_BtnSprite;

	public UILabel m_label_reward;

	/// <summary>
	/// Set by showAchievement. The currentStatus setter reads m_GotoUI from it, so showAchievement
	/// has to run before a status is assigned.
	/// </summary>
	AchievementData m_TargetData;

	void Start()
	{
		m_label_reward.text = Global.GetErrorString("28038");
	}

	Achievement.Status _status;

	public Achievement.Status currentStatus
	{
		get
		{
			return _status;
		}

		set
		{
			// With no jump target (m_GotoUI 0 or less), the button is a claim button that is
			// enabled and marked by m_Sprite only when Finished. With a jump target, the enabled
			// state is left as it is, and only the sprite and label change: one look for
			// Unfinished and the claim look for every other status.
			if (m_TargetData.m_GotoUI <= 0)
			{
				_status = value;
				m_AwardType.text = Global.GetErrorString("28036");

				m_BtnSprite.spriteName = "button_bar_get";
				m_button.GetComponent<UIButton>().isEnabled = _status == Achievement.Status.Finished;
				if (m_button.GetComponent<UIButton>().isEnabled)
				{
					m_button.GetComponent<UIButton>().normalSprite = "button_bar_get";
				}
				NGUITools.SetActive(m_Sprite, _status == Achievement.Status.Finished);
			}
			else
			{
				_status = value;

				if (_status == Achievement.Status.Unfinished)
				{
					m_BtnSprite.spriteName = "ButtonBlue"; ;
					m_button.GetComponent<UIButton>().normalSprite = "ButtonBlue"; ;
					m_AwardType.text = Global.GetErrorString("28037");
				}
				else
				{
					m_BtnSprite.spriteName = "button_bar_get";
					m_button.GetComponent<UIButton>().normalSprite = "button_bar_get";
					m_AwardType.text = Global.GetErrorString("28036");

				}
			}
		}
	}

	public void showAchievement(AchievementData targetData, ClientDefine.S_AchievementData runtimeData)
	{
		// Leaves the row unchanged if either argument is null.
		if (targetData != null && runtimeData != null)
		{
			m_TargetData = targetData;
			achievementID = targetData.m_ID;
			ItemData tempItem = DataTables.GetItemData(targetData.m_Reward1);

			m_Namee.text = Global.GetString(targetData.m_Name);
			m_Explain.text = Global.GetString(targetData.m_Explain);
            ABLoader.setItemIcon(m_Icon, tempItem.m_Icon);
			setQuality(tempItem.m_Quality, tempItem.m_ClassValue1, tempItem.m_Type);
			setRewards(new int[] { targetData.m_Reward1, targetData.m_Reward2, targetData.m_Reward3 }, new int[] { targetData.m_Number1, targetData.m_Number2, targetData.m_Number3 });

			// m_Target must parse as an integer, even for target types whose text is replaced
			// below. The shown progress is capped at the target: with m_Target "10" and m_nData
			// 14, the row shows 10/10.
			int target = int.Parse(targetData.m_Target);
			m_TargetType.text = ((runtimeData.m_nData > target) ? target : runtimeData.m_nData).ToString();
			m_Target.text = targetData.m_Target.ToString();

			// Target types 31 and 32 collapse the progress to 0 or 1 out of 1. Type 4 always shows
			// 1/1, and type 3 hides the progress labels.
			if (targetData.m_TargetType == 31 || targetData.m_TargetType == 32)
			{
				m_TargetType.text = runtimeData.m_nData > 0 ? "1" : "0";
				m_Target.text = "1";
			}

			if (targetData.m_TargetType == 4)
			{
				m_TargetType.text = "1";
				m_Target.text = "1";
			}

			setProgressVisible(targetData.m_TargetType != 3);
			currentStatus = (Achievement.Status)runtimeData.m_nStatus;
		}
	}

	public void setQuality(int r, int m_classValue, int type)
	{
		iconFrame.spriteName = UIGlobal.FrameNameFromQuality(r, m_classValue, type);
		iconBG.spriteName = UIGlobal.BGNameFromQuality((int)r);
	}

	public void setRewards(int[] idArray, int[] countArray)
	{
		// Each array passed in, and each reward array on this component, must hold at least three
		// items. A reward ID of 0 hides its slot. Other slots show the item's icon, count and
		// quality frame.
		for (int i = 0; i < 3; i++)
		{
			smallIcons[i].SetActive(idArray[i] != 0 ? true : false);
			if (idArray[i] != 0)
			{
				ItemData tempItem = DataTables.GetItemData(idArray[i]);
                ABLoader.setItemIcon(rewardTextures[i], tempItem.m_Icon);
				rewardNums[i].text = countArray[i].ToString();
				smallIconFrames[i].spriteName = UIGlobal.FrameNameFromQuality(tempItem.m_Quality, tempItem.m_ClassValue1, tempItem.m_Type);
				smallIconBGs[i].spriteName = UIGlobal.BGNameFromQuality((int)tempItem.m_Quality);
			}
		}
	}

	public void setProgressVisible(bool shouldShow)
	{
		m_TargetType.gameObject.SetActive(shouldShow);
		m_Target.gameObject.SetActive(shouldShow);
		retardedSlash.gameObject.SetActive(shouldShow);
	}
}

public class DailyData : MonoBehaviour
{

	public GameObject takenCheckmark;
	[HideInInspector]
	public int achievementID;
	public UITexture m_Icon;
	public UILabel m_name;
	public UISprite border;
	public UISprite iconBG;
	public Material UITexGreyMat;
	public UIAtlas panelBaseGreyAtlas;
	public UIAtlas panelBaseNormalAtlas;
	public UISprite blockBG;
	public UILabel itemCount;
	public UISprite readyGlow;

	public UILabel vipNum;
	public UISprite vipBg;

	public ulong ID;

	void Start()
	{
	}

	void Update()
	{

	}

	void OnClick()
	{
	}

	Achievement.Status currentStatus;

	/// <summary>
	/// Setting a status restyles the cell. Finished lights the glow, and Taken greys the cell and
	/// shows the checkmark. Every other value clears both.
	/// </summary>
	public Achievement.Status status
	{
		get
		{
			return currentStatus;
		}
		set
		{
			currentStatus = value;
			setGlow(currentStatus == Achievement.Status.Finished);
			setGrey(currentStatus == Achievement.Status.Taken);
			NGUITools.SetActive(takenCheckmark, currentStatus == Achievement.Status.Taken);
		}
	}
	public void showAchievementInfo(AchievementData data)
	{
		// Null data leaves the cell unchanged. A positive m_Double fills the VIP label; otherwise
		// the VIP background is hidden. achievementID is set here, and
		// Achievement.updateLoginAchievementCell searches by it.
		if (data != null)
		{
			if (data.m_Double > 0)
			{
				vipNum.text = string.Format(Global.GetErrorString("28252"), data.m_Double.ToString());
			}
			else
			{
				NGUITools.SetActive(vipBg.gameObject, false);
			}
			ItemData tempData = DataTables.GetItemData(data.m_Reward1);
			m_name.text = Global.GetString(data.m_Name);
            ABLoader.setItemIcon(m_Icon, tempData.m_Icon);

			itemCount.text = data.m_Number1.ToString();

			achievementID = data.m_ID;

			setQuality(tempData.m_Quality, tempData.m_ClassValue1, tempData.m_Type);
		}
	}

	public void setQuality(int q, int m_ClassValue, int type)
	{
		border.spriteName = UIGlobal.FrameNameFromQuality(q, m_ClassValue, type);
		iconBG.spriteName = UIGlobal.BGNameFromQuality((int)q);
	}

	static UIAtlas runtimeGreyAtlas;

	public void setGrey(bool isGrey)
	{
		// The icon material, block sprite and border and background atlases are swapped together.
		// The grey atlas is first given the normal atlas's sprite list, so sprite names chosen by
		// setQuality resolve in either atlas.
		m_Icon.material = isGrey ? UITexGreyMat : null;
		blockBG.GetComponent<UIButton>().normalSprite = isGrey ? "bg_block_grey" : "bg_block";
		panelBaseGreyAtlas.spriteList = panelBaseNormalAtlas.spriteList;
		border.atlas = isGrey ? panelBaseGreyAtlas : panelBaseNormalAtlas;
		iconBG.atlas = isGrey ? panelBaseGreyAtlas : panelBaseNormalAtlas;
	}

	public void setGlow(bool shouldGlow)
	{
		readyGlow.enabled = shouldGlow;
	}
}

public class Everyday : MonoBehaviour
{
	/// <summary>
	/// Set to the first instance that runs Awake; later instances leave it unchanged.
	/// </summary>
	public static Everyday Instance;

	public GameObject gridGameObject;
	private GameObject longCellPrefab;
	public GameObject scrollViewGameObject;

	readonly List<AchievementCellLong> cells = new List<AchievementCellLong>();

	public List<GameObject> m_everydayObjList = new List<GameObject>();

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	void Start()
	{
		showDailyAchievements();
	}

	/// <summary>
	/// Lays out the grid again whenever the object is re-enabled, because reposition does nothing
	/// while the object is inactive.
	/// </summary>
	void OnEnable()
	{
		reposition();
	}

	public void showDailyAchievements()
	{
		foreach (var cell in cells)
		{
			Destroy(cell.gameObject);
		}

		cells.Clear();

		Dictionary<int, ClientDefine.S_AchievementData> allEveryday = ClientDataManager.CurrNewPlayerData.AllAchievemen;


		foreach (KeyValuePair<int, ClientDefine.S_AchievementData> kvp in allEveryday)
		{
			ClientDefine.S_AchievementData runtimeData = kvp.Value;
			AchievementData targetData = DataTables.GetAchievementData(runtimeData.m_nTableID);
			// Only Daily-type entries (m_Type 2) are shown, and only when their status is neither
			// None (0) nor Taken.
			if (targetData == null || targetData.m_Type != 2 || runtimeData.m_nStatus == (int)Achievement.Status.Taken || runtimeData.m_nStatus == 0)
			{
				continue;
			}

			if (longCellPrefab == null)
			{
				longCellPrefab = Resources.Load("UI/Achiev/Baseboard") as GameObject;
			}
			GameObject prefab = NGUITools.AddChild(gridGameObject, longCellPrefab);
			AchievementCellLong cell = prefab.GetComponent<AchievementCellLong>();
			prefab.name = targetData.m_ID.ToString();
			// A Finished row (status 2) gets an underscore before its name, for example "_105" for
			// table ID 105. OnButtonClicked removes the underscore again.
			if (runtimeData.m_nStatus == 2)
			{
				prefab.name = "_" + targetData.m_ID;
			}
			cell.showAchievement(targetData, runtimeData);
			UIButton button = cell.m_button.GetComponent<UIButton>();
			if (button != null)
			{
				UIEventListener.Get(button.gameObject).onClick += this.OnButtonClicked;
			}
			cells.Add(cell);
		}

		reposition();
	}

	private System.Collections.IEnumerator delayedReposition()
	{
		// Waits until the end of the frame, so rows added or destroyed this frame are settled
		// before the grid repositions. The grid object is checked again because it may be gone by
		// then.
		yield return new WaitForEndOfFrame();

		if (gridGameObject != null)
		{
			gridGameObject.GetComponent<UIGrid>().repositionNow = true;
		}
	}


	void reposition()
	{
		// Only runs when this object itself is active. The coroutine runs on
		// Utility.CoroutineContainer, not on this component.
		if (gameObject.activeSelf)
		{
			Utility.CoroutineContainer.StartCoroutine(delayedReposition());
		}
	}

	void OnButtonClicked(GameObject go)
	{
		// The clicked object is the row's button, so the ID is taken from its parent's name with
		// every underscore removed. Finished claims the award. Unfinished jumps through
		// Achievement.Active, so a live Achievement panel is needed. Any other status does
		// nothing.
		int achievementID = int.Parse(go.transform.parent.name.Replace("_", string.Empty));

		if (ClientDataManager.CurrNewPlayerData.AllAchievemen[achievementID].m_nStatus == (int)Achievement.Status.Finished)
		{
			Achievement.getAchievementAward(achievementID);
		}
		else if (ClientDataManager.CurrNewPlayerData.AllAchievemen[achievementID].m_nStatus == (int)Achievement.Status.Unfinished)
		{
			Achievement.Active.GoToUI(achievementID);
		}

	}
	public void updateDailyAchievementCell(int id)
	{
		// If a row exists, it is redrawn from the current data and then removed on Taken, None or
		// Close. If no row exists, an Unfinished or Finished entry triggers a full rebuild of the
		// list.
		AchievementCellLong cell = cells.Find(obj => obj.achievementID == id);

		if (cell != null)
		{
			ClientDefine.S_AchievementData runtimeData = ClientDataManager.CurrNewPlayerData.AllAchievemen[id];
			AchievementData targetData = DataTables.GetAchievementData(id);
			cell.showAchievement(targetData, runtimeData);

			if (cell.currentStatus == Achievement.Status.Taken)
			{
				cell.gameObject.SetActive(false);
				Destroy(cell.gameObject);
				cells.Remove(cell);
				reposition();
			}
			else if ((cell.currentStatus) == Achievement.Status.Finished)
			{
				// The current name gets one more underscore, so a row already named "_105" becomes
				// "__105". OnButtonClicked removes every underscore, so the ID still parses.
				cell.gameObject.name = "_" + cell.gameObject.name;
				reposition();
			}
			else if ((int)cell.currentStatus == 0 || cell.currentStatus == Achievement.Status.Close)
			{
				cell.gameObject.SetActive(false);
				Destroy(cell.gameObject);
				cells.Remove(cell);
				reposition();
			}
		}
		else
		{
			if (ClientDataManager.CurrNewPlayerData.AllAchievemen[id].m_nStatus == (int)Achievement.Status.Unfinished
			    || ClientDataManager.CurrNewPlayerData.AllAchievemen[id].m_nStatus == (int)Achievement.Status.Finished)
			{
				showDailyAchievements();
			}
		}
	}
}
