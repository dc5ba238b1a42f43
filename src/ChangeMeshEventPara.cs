/*
 * Carries the object and role data as one OnChangeMesh broadcast argument.
 */
using UnityEngine;

public class ChangeMeshEventPara
{
	public GameObject Obj;
	public ClientDefine.S_Role roleData;
}
