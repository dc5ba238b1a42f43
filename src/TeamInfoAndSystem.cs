/*
 * Exposes, through a first-instance Active, the container that team info sub-panels are added
 * under.
 */
using UnityEngine;

public class TeamInfoAndSystem : MonoBehaviour 
{
	public static TeamInfoAndSystem Active=null;
	
	public GameObject ChildrenGameObject;
	
	void Awake()
	{
		if( Active == null )
			Active = this;
	}
}
