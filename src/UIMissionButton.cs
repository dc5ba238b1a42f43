using UnityEngine;

public class UIMissionButton : MonoBehaviour {
	public UISprite MissiondropdownArrows;
	public int Stare = 1;
	bool Staret = true;

	
	void Start () {
	
	}



	/// <summary>
	/// Each click flips Staret, so after one click it is false and after two it is true again.
	/// </summary>
	void OnClick(){
				if (Staret == true) {
					Staret = false;
				} else {
					Staret = true;
								}
}
}
