/*
 * Carries the object and role data as one OnChangeMeshOver argument.
 */
using UnityEngine;

public class ChangeMeshOverEventPara 
{
	public GameObject Obj;
	public ClientDefine.S_Role roleData;
}
