/*
 * Portrait button for a hero list that marks one portrait as selected at a time. A tap, as opposed
 * to a vertical drag, asks NewRoleSkill to show the skills of the hero at this button's role
 * index.
 */
using UnityEngine;

public class NewcharPortraitButton : MonoBehaviour
{
    const float dragThreshold = 15.0f;
    [HideInInspector]
    public int roleIndex;
    public UITexture headIcon;
    public GameObject check;
    public UILabel lvl;
    public UISprite m_RoleQuality;
    public UISprite m_RoleLeftQuality;
    [HideInInspector]
    static NewcharPortraitButton checkedPortrait = null;

    /// <summary>
    /// Setting true first clears whichever portrait the shared static field holds, so at most one
    /// check mark shows across all instances; re-checking the same portrait clears it and then sets
    /// it again.
    /// </summary>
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

    public void onRelease()
    {
        if (Mathf.Abs(Input.mousePosition.y - onPressYPos) > dragThreshold)
        {
            // it's a drag, ignore
            return;  
        }
        // it's a click
        NewRoleSkill.instance.showSkillsOfHeroOffset(roleIndex);
    }
}
