/*
 * Plays the assigned clip once at start and deactivates this object as soon as the clip is no
 * longer playing.
 */
using UnityEngine;

public class PlayAnimTest : MonoBehaviour 
{

    public AnimationClip clip;
	// Use this for initialization
	void Start () 
    {
	    GetComponent<Animation>().Play(clip.name);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (GetComponent<Animation>().IsPlaying(clip.name) == false)
        {
            gameObject.SetActive(false);
        }
	}
}
