/*
 * Shows or hides the assigned tween object and the button's own game object, each straight from a
 * boolean argument.
 */
using UnityEngine;

public class BattleButton : MonoBehaviour
{

	public GameObject tween;

	public BattleButton() {
	}


	public void SetAnimation(bool isClose) {
		if (isClose) {
			tween.SetActive (true);
		} else {
			tween.SetActive (false);
		}
	}

	public void SetVisible(bool Visible) {
		if (Visible)
			this.gameObject.SetActive (true);
		else
			this.gameObject.SetActive (false);
	}
	

}
