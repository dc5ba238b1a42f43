/*
 * On Awake, spawns a Prefab instance and attaches a FollowObj that tracks this object.
 */
using UnityEngine;

public class CreatFollowObj : MonoBehaviour
{
	public GameObject Prefab;

	private GameObject FollowObject;

	private void Awake()
	{
		FollowObject = UnityEngine.Object.Instantiate(Prefab);
		FollowObject.AddComponent<FollowObj>();
		FollowObject.GetComponent<FollowObj>().Obj = base.gameObject;
	}
}
