/*
 * Fades the eye-open shader value of this object's child skinned meshes from 0 to 1. On Start it
 * sets up a linear iTween value tween over TimeSet seconds. Each update passes the current value
 * to MaterialUpdate. When the tween ends, MaterialChangeEnd disables this component.
 */
using UnityEngine;
using System.Collections;

public class ChangeMaterialParam1 : MonoBehaviour {
    public float TimeSet = 2f;
    // Use this for initialization
    void Start () {
        Hashtable hash = new Hashtable();
        hash["onupdate"] = "MaterialUpdate";
        hash["onupdatetarget"] = this.gameObject;
        hash["from"] = 0f;
        hash["to"] = 1f;
        hash["time"] = TimeSet;
        hash["easetype"] = iTween.EaseType.linear;
        hash["oncompletetarget"] = this.gameObject;
        hash["oncomplete"] = "MaterialChangeEnd";
        iTween.ValueTo(this.gameObject, hash);
    }

    void MaterialUpdate(float value)
    {
        SkinnedMeshRenderer[] smrs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
        for (int i = 0; i < smrs.Length; i++) {
            // Reading material gives each renderer its own material instance, so the change
            // affects only this object's meshes; renderers with any other shader are skipped.
            if (smrs [i].material.shader.name == "Toon/Basic_EyeOpen") {
                smrs [i].material.SetFloat ("_EyeOpenSet", value);
            }
        }
    }

    void MaterialChangeEnd()
    {
        enabled = false;
    }
}
