/*
 * Deactivates its object in both Awake and Start whenever the shared NeedCutEffect flag is set.
 */
using UnityEngine;

public class EffectQuality : MonoBehaviour
{
	public static bool NeedCutEffect;

	private void Awake()
	{
		if (NeedCutEffect)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		if (NeedCutEffect)
		{
			base.gameObject.SetActive(false);
		}
	}
}
