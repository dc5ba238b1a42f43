using UnityEngine;

public class SetActiveByTimed : MonoBehaviour {
    public  float time;
    private float setTime;
	// Use this for initialization
	void Start () {
        setTime = time;
	}
	
	// Update is called once per frame
	void Update () {
        // time is never restored from setTime, so re-enabling the object hides it again on the
        // next frame.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            {
                gameObject.SetActive(false);
                
            }
        }
	}
}
