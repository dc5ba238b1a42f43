/*
 * A toggle callback swaps this tab's sprite and height by toggle state. If a FaceBook panel is
 * active, it then shows the hint and like objects when the praise toggle is on, and hides them
 * otherwise.
 */
using UnityEngine;

public class SetFaceBookButton : MonoBehaviour {

    public UISprite buttonSprite;
	
	public void valueChanged()
	{
		bool isDown=GetComponent<UIToggle>().value;
		
		buttonSprite.spriteName=isDown ? "Tab_1" :"Tab_0";
        // The height follows the sprite just chosen: 48 for Tab_0 (toggle off), 52 for Tab_1.
        if (buttonSprite.spriteName == "Tab_0")
        {
            buttonSprite.GetComponent<UISprite>().height = 48;
        }
        else
        {
            buttonSprite.GetComponent<UISprite>().height = 52;
        }
        if (FaceBook.Active)
        {
            // Which layout is shown depends on the praise toggle's state, not on the toggle that
            // fired this.
            if (FaceBook.Active.m_PraiseButton.GetComponent<UIToggle>().value == true)
            {
                FaceBook.Active.m_PraiseHintLabel.SetActive(true);
                FaceBook.Active.m_LikeButton.SetActive(true);
                FaceBook.Active.m_PraiseLabel.color = new Color(1f, 1f, 1f);
                // White marks the selected tab's label, and the brown colour marks the other.
                FaceBook.Active.m_ShareLabel.color= new Color(0.4745098f, 0.2784314f, 0.101960786f);
            }
            else
            {
                FaceBook.Active.m_PraiseHintLabel.SetActive(false);
                FaceBook.Active.m_LikeButton.SetActive(false);
                FaceBook.Active.m_PraiseLabel.color = new Color(0.4745098f, 0.2784314f, 0.101960786f);
                FaceBook.Active.m_ShareLabel.color = new Color(1f, 1f, 1f) ;
            }
        }
	}
}
