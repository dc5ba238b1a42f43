/*
 * In Korean, Awake gives the ButtonTextureByLanguage on this object RoleInfo.Active.SetUIForKorea
 * as its fe, when both exist.
 */
using UnityEngine;

public class OnlyKorea : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
	    if (Global.CurrLanguage == Global.Language.Korean)
	    {
		    ButtonTextureByLanguage btntex = gameObject.GetComponent<ButtonTextureByLanguage>();
		    if (btntex != null && RoleInfo.Active != null)
		    {
			    btntex.fe = RoleInfo.Active.SetUIForKorea;
		    }
	    }
    }
}
