/*
 * Plays a randomly chosen Animator state at start and then every two seconds, cutting off whatever
 * state was playing.
 */
using UnityEngine;

public class PlayAnim : MonoBehaviour {

    public float m_timer = 0.0f;
	// Use this for initialization
	void Start () 
    {
        RandomPlayAnim();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The timer resets to zero instead of subtracting two, so any time past two seconds is
        // dropped.
        m_timer += Time.deltaTime;
        if (m_timer >= 2)
        {
            RandomPlayAnim();
            m_timer = 0.0f;
        }
	}

    private void RandomPlayAnim()
    {
        // Random.Range with int arguments excludes the upper bound, so index runs from 0 to 9;
        // indexes 1 and 2 pick the same state, giving it twice the chance (20%) of any other.
        int index = Random.Range(0, 10);
        if (index == 0)
        {
            this.GetComponent<Animator>().Play("fire_bow 0");
        }
        if (index == 1)
        {
            this.GetComponent<Animator>().Play("attack_stab");
        }
        if (index == 2)
        {
            this.GetComponent<Animator>().Play("attack_stab");
        }
        if (index == 3)
        {
            this.GetComponent<Animator>().Play("damage_left");
        }
        if (index == 4)
        {
            this.GetComponent<Animator>().Play("death");
        }
        if (index == 5)
        {
            this.GetComponent<Animator>().Play("enraged");
        }
        if (index == 6)
        {
            this.GetComponent<Animator>().Play("attack_slice");
        }
        if (index == 7)
        {
            this.GetComponent<Animator>().Play("laugh");
        }
        if (index == 8)
        {
            this.GetComponent<Animator>().Play("run");
        }
        if (index == 9)
        {
            this.GetComponent<Animator>().Play("attack_stab 0");
        }
    }
}
