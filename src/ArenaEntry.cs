/*
 * Returns from the arena by loading the MainCity scene through LoadScene.
 */
using UnityEngine;

public class ArenaEntry : MonoBehaviour {

	public void backFromArena () {
		LoadScene.GotoScene ("MainCity", false);
	}
}
