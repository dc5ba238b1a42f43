/*
 * Counts down destroyTime seconds from Start, then removes its Bullet from the creating actor's
 * bullet list and destroys the object.
 */
using UnityEngine;

public class DestroyBullet : MonoBehaviour
{
	public float destroyTime = 5f;

	private float TimeMax = 5f;

	private void Start()
	{
		TimeMax = destroyTime;
	}

	private void Update()
	{
		TimeMax -= Time.deltaTime;
		if (TimeMax <= 0f)
		{
			if (base.gameObject.GetComponent<Bullet>() != null)
			{
				base.gameObject.GetComponent<Bullet>().m_creatActor.m_bulletList.Remove(base.gameObject.GetComponent<Bullet>());
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
