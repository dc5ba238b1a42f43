/*
 * At startup, finds the current language's position in a fixed three-language list and uses the
 * TextureName entry at that position for the sprite and all four button states. It can also hide
 * the label, and it fires the fe callback last.
 */
using UnityEngine;

public class ButtonTextureByLanguage : MonoBehaviour
{
    public delegate void FuncEvent();
    public string[] TextureName;
    /// <summary>
    /// Each position here is the index into TextureName: English 0, Thai 1, XingJiang 2.
    /// </summary>
    private Global.Language[] language = new Global.Language[3] { Global.Language.English, Global.Language.Thai, Global.Language.XingJiang};


    public GameObject label;
    public bool hideLabel=false;
    public FuncEvent fe;
    void Start()
    {
        for (int i = 0; i < language.Length; i++)
		{
			if (Global.CurrLanguage == language[i])
			{
				if (hideLabel && label!=null)
				{
					if (label.GetComponent<UILabel>() != null)
						label.GetComponent<UILabel>().enabled = false;
					else
						label.SetActive(false);
				}
				string textureName = string.Empty;

                // Falls back to TextureName[0] when the array is shorter than i+1, and leaves the
                // name empty when the array is empty.
                if (TextureName.Length - 1 >= i)
                    textureName = TextureName[i];
                else if ((TextureName.Length - 1 >= 0))
                    textureName = TextureName[0];

				gameObject.GetComponent<UISprite>().spriteName = textureName;

				UIButton button = gameObject.GetComponent<UIButton>();

                if (button != null)
                {
                    button.hoverSprite = textureName;
                    button.disabledSprite = textureName;
                    button.pressedSprite = textureName;
                    button.normalSprite = textureName;
                }
			}
		}
        // Called even when no language matched and nothing was changed.
        if(fe!=null) fe();
    }
}
