/*
 * Portrait button for RoleSkills that keeps one portrait checked across instances. A tap clears
 * the current skill selection, shows the tapped hero, then refreshes that hero's per-skill red
 * hints.
 */
using UnityEngine;

public class SkillCharPortrait : MonoBehaviour
{
    const float dragThreshold = 15.0f;
    [HideInInspector]
	public int roleIndex;
	public UITexture headIcon;
	public GameObject check;
	public UILabel lvl;
	public UISprite m_RoleQuality;
	public UISprite m_RoleLeftQuality;
	public GameObject m_SkillRedPoint;
	[HideInInspector]
	static SkillCharPortrait checkedPortrait = null;
	
	public bool isChecked
	{
		set
		{
			if (value)
			{
				if (checkedPortrait != null)
				{
					checkedPortrait.isChecked = false;
				}
				check.SetActive(true);
				checkedPortrait = this;
			}
			else
			{
				check.SetActive(false);
			}
		}
	}
	
	float onPressYPos;
	
	public void onPress()
	{
		onPressYPos = Input.mousePosition.y;
	}
	
	/// <summary>
	/// Vertical travel over 15 pixels since onPress counts as a scroll drag: press at y=200 and
	/// release at y=180 moves 20, so it is ignored.
	/// </summary>
	public void onRelease()
	{
		if (Mathf.Abs(Input.mousePosition.y - onPressYPos) > dragThreshold)
		{
			// it's a drag, ignore
			return;  
		}
		// it's a click
        RoleSkills.instance.clearSkillSelection();
		// Selection was cleared just before, so the coroutine falls back to the main skill icon
		// instead of the previous hero's slot.
		RoleSkills.instance.showSkillsOfHeroOffset(roleIndex);
        RoleSkills.instance.CheckSkillRedPoint(roleIndex);
	}
}
