/*
 * Unity asset type that stores an array of SoundClip settings.
 */
using UnityEngine;

public class SoundClipList : ScriptableObject {
	public SoundClip[] soundList;
}
