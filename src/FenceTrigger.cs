using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FenceTrigger : MonoBehaviour {

	const float FENCE_RAISE_DURATION = 0.5f;//栅栏提起运动的时长
	const float FENCE_RAISE_INTERVAL = 0.1f;//相邻的栅栏出发的时间间隔

    private int exitCount = 0;

	public BattleSceneArena arenaScript;
	public List<GameObject> fences = new List<GameObject>();//存放场景的所有栅栏对象

    /// <summary>
    /// Counts exits of objects tagged "Myself" and fires once the count reaches
    /// arenaScript.myCharCount. The check runs only on exits of such objects, and the count is never reset.
    /// </summary>
    void OnTriggerExit(Collider c)
    {
		if(c.gameObject.CompareTag("Myself"))
		{
        	exitCount ++;
		}

		if(c.gameObject.CompareTag("Myself") && exitCount == arenaScript.myCharCount)
		{       
        	Debug.Log("Triggered");
			trigger();
		}
    }

	void OnTriggerEnter(Collider c)
	{
		enterTriggerCallback(c);
        Debug.Log("oncollisionenter");
     }

	/// <summary>
	/// Raises each fence by 1.8 along local Y. Each start is 0.1 s after the previous one, so with
	/// 5 fences the last starts at 0.4 s and ends at 0.9 s.
	/// </summary>
	protected virtual void trigger()
	{
		Hashtable args = new Hashtable();
		args["time"] = FENCE_RAISE_DURATION;
		args["islocal"] = true;
		float delay = 0;
		Vector3 fenceOffset = new Vector3(0,1.8f,0);
		foreach(GameObject fence in fences)
		{
			// One Hashtable is reused, so delay and position are overwritten before each MoveTo
			// call.
			args["delay"] = delay;
			args["position"] = (fence.transform.localPosition + fenceOffset);
			iTween.MoveTo(fence,args);
			delay+=FENCE_RAISE_INTERVAL;
		}	
	}

	protected virtual void enterTriggerCallback(Collider c)
	{
	}

	void Start () 
	{
		// The collider is forced to be a trigger so that OnTriggerExit and OnTriggerEnter fire.
		GetComponent<Collider>().isTrigger = true;
	}
	
	void Update () 
	{
		
	}
}
