/*
 * Defines serializable sound clip settings for Unity, plus a field attribute, Late, that marks
 * fields such as the clip reference and can carry the name of a related ID field.
 */
using UnityEngine;
using System;

/// <summary>
/// Field-only attribute; the parameterless constructor leaves TargetIdField null.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LateAttribute : Attribute {
    public string TargetIdField;

    public LateAttribute() { }

    public LateAttribute(string targetIdField) {
        TargetIdField = targetIdField;
    }
}

[System.Serializable]
public class SoundClip {
	public string _name;
	[Late] public AudioClip _clip;
	[HideInInspector] public string _clipId;
	public int _repeate;
	public float _fadeTime;
	public int _rate = 100;   // 1-100
	public int _priority = 128; //200-0
	public float _clipVolume = 1;
    
    /// <summary>
    /// Returns the assigned clip, or null when none is set.
    /// </summary>
    public AudioClip Clip {
        get {
            if(_clip != null){
                return _clip;
            }else {
                return null;
            }
        }
    }
}
