/*
 * Mail filter tabs. The static selectedMTB holds the one selected tab shared by all instances.
 * Clicking an unselected tab selects it, deselects the previous tab and asks MailPanel to filter
 * by this tab's tag. Clicking the already selected tab does nothing.
 */
using UnityEngine;

public class MailTagButton : MonoBehaviour
{
	public UISprite selectedSprite;
	public UISprite deselectedSprite;
	public UILabel tagName;
	public int tag;
	public MailPanel mp;
	private bool _isSelected;
	private static MailTagButton selectedMTB;
	
	public bool selected
	{
		get{
			return _isSelected;
		}
		set {
			// Selected and deselected sprites are always opposite.
			selectedSprite.enabled = value;
			deselectedSprite.enabled = !value;
			_isSelected = value;
		}
	}
	
	public void mailTagOnClick()
	{
		if (!selected) {
			selected = true;
			if (selectedMTB != null) {
				selectedMTB.selected = false;
			}
			selectedMTB = this;
			mp.filterMails(tag);
		}
	}
	// Use this for initialization
	void Start () {
		tagName.text = Global.GetErrorString ("28023");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
