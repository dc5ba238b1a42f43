/*
 * Drives a language picker: a button showing the current language's picture and native name, which
 * expands a list of choices by tweening child alpha and position. Awake hides the whole picker
 * when language selection isn't needed. When Simplified Chinese isn't offered, it drops that entry
 * and narrows the background by 100. Start marks the current language. Each Choose method stores a
 * new language, updates the button and check marks, asks UILogin to refresh, then collapses the
 * list. A four-value state blocks input while tweens run, and Event_AnimationEnd must be called
 * when they finish to reach a resting state.
 */
using UnityEngine;

public class LanguageSelect : MonoBehaviour {

	public Texture TCPic;
	public Texture EnPic;
	public Texture SCPic;
	public Texture ThaiPic;

	public UITexture SelectTexture; // now language

	public UILabel SelectLabel;
	public GameObject EnSign;
	public GameObject TCSign;
	public GameObject SCSign;
	public GameObject ThaiSign;
	string TC = "繁體中文";
	string En = "English";
	string SC = "简体中文";
	string Thai = "ภาษาไทย";

	public UITexture BG;
	public GameObject SCObject;
	
	/// <summary>
	/// E_Hide and E_Show are resting states; the two Animation values mean a tween is running and
	/// input is ignored.
	/// </summary>
	enum ButtonState
	{
		E_Hide = 0,
		E_Show,
		E_ShowAnimation,
		E_HideAnimation,
	}

	void Awake()
	{
		if(!Global.NeedLanguageSelect)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			if(!Global.NeedSimplifiedChinese)
			{
				BG.width = BG.width - 100;
				SCObject.SetActive(false);
			}
		}
	}

	// Use this for initialization
	void Start () {
		// A current language outside these four, such as XingJiang, sets nothing, so the button
		// keeps its inspector setup.
		if(Global.CurrLanguage == Global.Language.English)
		{
			SelectTexture.mainTexture = EnPic;
			SelectLabel.text = En;
			TCSign.SetActive(false);
			SCSign.SetActive(false);
			ThaiSign.SetActive(false);
			EnSign.SetActive(true);
		}
		else if(Global.CurrLanguage == Global.Language.ChineseTraditional)
		{
			SelectTexture.mainTexture = TCPic;
			SelectLabel.text = TC;
			TCSign.SetActive(true);
			EnSign.SetActive(false);
			SCSign.SetActive(false);
			ThaiSign.SetActive(false);
		}
		else if(Global.CurrLanguage == Global.Language.SimplifiedChinese)
		{
			SelectTexture.mainTexture = SCPic;
			SelectLabel.text = SC;
			SCSign.SetActive(true);
			EnSign.SetActive(false);
			TCSign.SetActive(false);
			ThaiSign.SetActive(false);
		}
		else if(Global.CurrLanguage == Global.Language.Thai)
		{
			SelectTexture.mainTexture = ThaiPic;
			SelectLabel.text = Thai;
			ThaiSign.SetActive(true);
			SCSign.SetActive(false);
			EnSign.SetActive(false);
			TCSign.SetActive(false);
		}
	}

	public void ClickSelsetedButton()
	{
		if(isPlayingAnimation())
		{
			return;
		}
	
		// Only resting states reach here, so a click expands a collapsed list and collapses an
		// expanded one.
		switch(nowState)
		{
		case ButtonState.E_Hide:
			{
				AnimationBegin();
			}
			break;
		case ButtonState.E_Show:
			{
				AnimationBegin(false);
			}
			break;
		}
	}

	public void ChooseTC()
	{
		if(isPlayingAnimation())
		{
			return;
		}
		// Picking the language already active skips storing and refreshing, but the list still
		// collapses.
		if(Global.CurrLanguage != Global.Language.ChineseTraditional)
		{
			Global.StoreLanguageSetting(Global.Language.ChineseTraditional);
			SelectTexture.mainTexture = TCPic;
			SelectLabel.text = TC;
			TCSign.SetActive(true);
			EnSign.SetActive(false);
			SCSign.SetActive(false);
			ThaiSign.SetActive(false);

			UILogin.Active.RefreshLogoAndText();
		}
		
		// This also runs from E_Hide, which plays the tweens in reverse and enters
		// E_HideAnimation.
		AnimationBegin(false);
	}

	public void ChooseEn()
	{
		if(isPlayingAnimation())
		{
			return;
		}
		if(Global.CurrLanguage != Global.Language.English)
		{
			Global.StoreLanguageSetting(Global.Language.English);
			SelectTexture.mainTexture = EnPic;
			SelectLabel.text = En;
			TCSign.SetActive(false);
			SCSign.SetActive(false);
			ThaiSign.SetActive(false);
			EnSign.SetActive(true);

			UILogin.Active.RefreshLogoAndText();
		}
		
		AnimationBegin(false);
	}

	public void ChooseSC()
	{
		if(isPlayingAnimation())
		{
			return;
		}
		if(Global.CurrLanguage != Global.Language.SimplifiedChinese)
		{
			Global.StoreLanguageSetting(Global.Language.SimplifiedChinese);
			SelectTexture.mainTexture = SCPic;
			SelectLabel.text = SC;
			SCSign.SetActive(true);
			TCSign.SetActive(false);
			EnSign.SetActive(false);
			ThaiSign.SetActive(false);

			UILogin.Active.RefreshLogoAndText();
		}
		
		AnimationBegin(false);
	}

	public void ChooseThai()
	{
		if(isPlayingAnimation())
		{
			return;
		}
		if(Global.CurrLanguage != Global.Language.Thai)
		{
			Global.StoreLanguageSetting(Global.Language.Thai);
			SelectTexture.mainTexture = ThaiPic;
			SelectLabel.text = Thai;
			TCSign.SetActive(false);
			EnSign.SetActive(false);
			SCSign.SetActive(false);
			ThaiSign.SetActive(true);
			
			UILogin.Active.RefreshLogoAndText();
		}
		
		AnimationBegin(false);
	}
	/// <summary>
	/// Starts collapsed; only AnimationBegin and Event_AnimationEnd change it.
	/// </summary>
	ButtonState nowState = ButtonState.E_Hide;
	public bool isPlayingAnimation()
	{
		if(nowState == ButtonState.E_HideAnimation ||
		   nowState == ButtonState.E_ShowAnimation)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Forward true expands and false collapses. Each TweenAlpha and TweenPosition on this object
	/// and its active children is played in that direction.
	/// </summary>
	public void AnimationBegin(bool Forward = true)
	{
		if(Forward)
		{
			nowState = ButtonState.E_ShowAnimation;
		}
		else
		{
			nowState = ButtonState.E_HideAnimation;
		}

		TweenAlpha[] ftws = this.gameObject.GetComponentsInChildren<TweenAlpha>();
		TweenPosition[] pfws = this.gameObject.GetComponentsInChildren<TweenPosition>();
		
		for(int i = 0 ; i < ftws.Length ; i ++)
		{
			if(Forward)
			{
				ftws[i].PlayForward();
			}
			else
			{
				ftws[i].PlayReverse();
			}
		}
		for(int i = 0 ; i < pfws.Length ; i ++)
		{
			if(Forward)
			{
				pfws[i].PlayForward();
			}
			else
			{
				pfws[i].PlayReverse();
			}
		}
	}

	/// <summary>
	/// Meant to run when the tweens finish; until it does, isPlayingAnimation stays true and every
	/// click and choice is ignored. In a resting state it changes nothing.
	/// </summary>
	public void Event_AnimationEnd()
	{
		if(nowState == ButtonState.E_HideAnimation)
		{
			nowState = ButtonState.E_Hide;
		}
		else if(nowState == ButtonState.E_ShowAnimation)
		{
			nowState = ButtonState.E_Show;
		}
	}
	
}
