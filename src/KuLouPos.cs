/*
 * In LateUpdate, while the Actor's playing action is Global.ActionBorn and y exceeds 90, the first
 * such frame is skipped and later frames drop the object 100 units each. For example, starting at
 * y 150, it reaches 50 on the second frame and then stops.
 */
using UnityEngine;

public class KuLouPos : MonoBehaviour {
	private int Frame = 0;
	void LateUpdate()
	{
		if(this.gameObject.GetComponent<Actor>() != null)
		{
			if(this.gameObject.GetComponent<Actor>().m_actionManager != null)
			{				 
				if(this.gameObject.GetComponent<Actor>().m_actionManager.m_playingActionName == Global.ActionBorn)
				{
					if(this.gameObject.transform.position.y > 90)
					{
						if(Frame == 0)
						{
							Frame++;
						}
						else
						{
							this.gameObject.transform.position -= new Vector3(0,100,0);
						}
					}
				}
			}
		}
	}
}
