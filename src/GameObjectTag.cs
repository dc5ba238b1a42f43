/*
 * Stores one public string, objectTag, on a GameObject.
 */
using UnityEngine;

public class GameObjectTag : MonoBehaviour
{
	public string objectTag;
}
