/*
 * Briefly flashes a light by tweening its range with iTween. On the second frame the range rises
 * from 1 to 30, then a completion callback tweens it back down to 1 in 0.45 seconds. A final
 * callback destroys the object 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class SkillLight : MonoBehaviour {
	public Light light;
	private float y;
    private int fram;
    public float AnimationTime = 0.3f;
	// Use this for initialization
	void Start () 
	{
        y = gameObject.transform.position.y;
	}
	
    // Update is called once per frame
    void Update()
    {
        fram += 1;
        // The equality test fires only once, on the second Update, because fram keeps counting up.
        if (fram == 2)
        {
            Hashtable hash = new Hashtable();
            hash["onupdate"] = "LightUpdate";
            hash["onupdatetarget"] = gameObject;
            hash["from"] = 1f;
            hash["to"] = 30f;
            // The rise lasts at least 0.3 seconds. For example, AnimationTime 0.2 gives 0.3 and
            // AnimationTime 0.5 gives 0.5, so the whole flash takes at least 0.85 seconds.
            if (AnimationTime > 0.3f)
            {
                hash["time"] = AnimationTime;
            }
            else
            {
                hash["time"] = 0.3f;
            }
			
            hash["easetype"] = iTween.EaseType.linear;
            hash["oncompletetarget"] = gameObject;
            // iTween invokes callbacks by method name on the target, so renaming these methods
            // breaks the chain silently.
            hash["oncomplete"] = "LightAreaRaiseEnd";
			
            iTween.ValueTo(gameObject, hash);

        }

    }

    void LightUpdate(float value)
    {
        if (light != null)
        {

            light.range = value;

        }

    }

    void LightAreaRaiseEnd()
    {
        Hashtable hash = new Hashtable();
        hash["onupdate"] = "LightUpdate_";
        hash["onupdatetarget"] = gameObject;
		
        hash["from"] = 30f;
        hash["to"] = 1f;
		
        hash["time"] = 0.45;
		
        hash["easetype"] = iTween.EaseType.linear;
        hash["oncompletetarget"] = gameObject;
        hash["oncomplete"] = "LightEnd";
		
        iTween.ValueTo(gameObject, hash);
    }

    void LightUpdate_(float value)
    {
        if (light != null)
        {

            light.range = value;

        }

    }

    void LightEnd()
    {
        Destroy(gameObject,0.1f);
    }
}
