/*
 * Matches the main camera's rotation each frame. In tutorial battle scenes it applies the Myself
 * layer at Start.
 */
using UnityEngine;

public class HpBillboard : MonoBehaviour
{
	private void Update()
	{
		if (Camera.main != null)
		{
			base.gameObject.transform.rotation = Camera.main.transform.rotation;
		}
	}

	private void Start()
	{
		if (BattleScene.Active is BattleSceneTutorial)
		{
			Utility.SetLayerRecursively(base.gameObject, LayerMask.NameToLayer("Myself"));
		}
	}
}
