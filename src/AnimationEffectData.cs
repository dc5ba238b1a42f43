/*
 * Plain record of an animation effect's asset path, node name, modes and rate.
 */
using UnityEngine;

public class AnimationEffectData  {

    public int m_ID;			
	public string m_EffectPath;			
	public string m_NodeName;			
	public int m_DirectionMode;					
	public int m_FollowMode;
	public int m_Rate;


}
