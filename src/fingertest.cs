/*
 * Moves this object along the path named Finger from start to end every 1.75 seconds, looping, by
 * placing it at the tweened fraction on each update.
 */
using UnityEngine;
using System.Collections;

public class fingertest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Hashtable args = new Hashtable { { "from", 0f }, { "to", 1f }, { "looptype", iTween.LoopType.loop }, { "time", 1.75f }, { "onupdate", "pathUpdate" }, { "onupdatetarget", gameObject } };
        iTween.ValueTo(gameObject, args);
	}
	
    void pathUpdate(float newVal)
    {
        iTween.PutOnPath(gameObject, iTweenPath.GetPath("Finger"), newVal);
    }
}
