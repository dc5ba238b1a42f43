/*
 * Destroys its object in the first LateUpdate in which its ParticleSystem exists and is no longer
 * alive.
 */
using UnityEngine;

public class ParticleAutoRemove : MonoBehaviour
{
	public string BornSound = string.Empty;

	public float DestroyDelay = 0.2f;

	private void Start()
	{
	}

	private void LateUpdate()
	{
		if ((bool)GetComponent<ParticleSystem>() && !GetComponent<ParticleSystem>().IsAlive())
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
