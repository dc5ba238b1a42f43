/*
 * On click, reports its Index to UILogin.SelectServer; Index is hidden in the inspector, so it is
 * set from code.
 */
using UnityEngine;

public class SelectServerCell : MonoBehaviour {

	public UILabel name;
	
	public void OnClick()
	{
		UILogin.Active.SelectServer(Index);
	}
	
	[HideInInspector]
	public int Index;
}
