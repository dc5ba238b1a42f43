/*
 * Deactivates its own GameObject at start when the current language is English, Thai or XingJiang.
 */
using UnityEngine;

public class HideByLanguage : MonoBehaviour {

	Global.Language[] language = {Global.Language.English, Global.Language.Thai, Global.Language.XingJiang};

	// Use this for initialization
	void Start () {
		for(int i = 0 ; i < language.Length ; ++ i)
		{
			if(Global.CurrLanguage == language[i])
			{
				this.gameObject.SetActive(false);
			}
		}
	
	}
}
