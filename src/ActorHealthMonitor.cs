/*
 * Watches the Actor on the same GameObject and, the first time its HP fraction drops below
 * hpThreshold, sends funcName to target once and then removes itself.
 */
using UnityEngine;

public class ActorHealthMonitor : MonoBehaviour {

	public float hpThreshold = 0.5f;
	public string funcName;
	public GameObject target;

	Actor a;
	bool triggered = false;

	// Use this for initialization
	void Start () {
		if (a == null)
			a = gameObject.GetComponent<Actor> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (target != null
		    && !string.IsNullOrEmpty(funcName)
		    && a != null
		    && a.GetHpPercent() < hpThreshold
		    && !triggered) {
			target.SendMessage(funcName);
			triggered = true;
			Destroy (this);
		}
	}
}
