/*
 * A toggle callback sets the button's background and normal sprite to the coloured or grey version
 * by toggle state. If the donate manager is active, it then shows m_MuJuanTimeLimit when
 * m_MuJuanBtn is on, and n_GetMedalLimit otherwise.
 */
using UnityEngine;

public class SetGuildStoreButton : MonoBehaviour
{

    public UISprite bgSprite;
    public void ChangeButtonBg()
    {
        bool isDown=GetComponent<UIToggle>().value;
        bgSprite.spriteName = isDown ? "button_tag" : "button_tag_grey";
        GetComponent<UIButton>().normalSprite = isDown ? "button_tag" : "button_tag_grey";
        if (GuildNewDonateManager.Active)
        {
            // The result depends on m_MuJuanBtn's toggle, whichever button raised this callback.
            if (GuildNewDonateManager.Active.m_MuJuanBtn.gameObject.GetComponent<UIToggle>().value == true)
            {
                GuildNewDonateManager.Active.m_MuJuanTimeLimit.gameObject.SetActive(true);
                GuildNewDonateManager.Active.n_GetMedalLimit.gameObject.SetActive(false);
            }
            else
            {
                GuildNewDonateManager.Active.m_MuJuanTimeLimit.gameObject.SetActive(false);
                GuildNewDonateManager.Active.n_GetMedalLimit.gameObject.SetActive(true);
            }
        }
    }
}
