/*
 * When any collider enters this trigger, the login character switches from running to the battle
 * idle clip.
 */
using UnityEngine;
using Assets.Script.Common;

public class Stop : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    { 
		if(null!= other){
            GameObject mains = GameObject.Find("Main Camera");
            // Looks up "Main Camera" by name; if that object or its LoadSceceProgress is missing,
            // this throws.
            LoadSceceProgress animat = mains.GetComponent<LoadSceceProgress>();
            animat.state = 1;
        }
	}
}
