/*
 * Stores the Transform of the first instance to wake in a static field, which ThrowGold reads as
 * its flight target.
 */
using UnityEngine;

public class GoldTarget : MonoBehaviour {

	public static Transform GoldTargetTransform = null;

	void Awake(){
		if (GoldTargetTransform == null) {
			GoldTargetTransform = gameObject.transform ;
		}
	}
}
