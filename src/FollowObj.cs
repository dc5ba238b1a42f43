/*
 * Copies Obj's position, and its rotation when fixRotation is set, at Start and on every
 * LateUpdate. Once Obj is null or destroyed, it stops emission on child particle systems instead.
 */
using UnityEngine;

public class FollowObj : MonoBehaviour
{
	public GameObject Obj;

	public bool fixRotation;

	private void Start()
	{
		if (!(Obj != null))
		{
			return;
		}
		base.gameObject.transform.position = Obj.transform.position;
		if (fixRotation)
		{
			base.gameObject.transform.rotation = Obj.transform.rotation;
		}
	}

	private void LateUpdate()
	{
		if (Obj != null)
		{
			base.gameObject.transform.position = Obj.transform.position;
			if (fixRotation)
			{
				base.gameObject.transform.rotation = Obj.transform.rotation;
			}
		}
		else
		{
			ParticleSystem[] componentsInChildren = GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].enableEmission = false;
			}
		}
	}
}
