/*
 * Stops a looping particle emitter after LastTime seconds and destroys its GameObject DestroyDelay
 * seconds later, so emitted particles can finish. With the defaults, emission stops at 1 s and the
 * object is destroyed at 1.2 s.
 */
using UnityEngine;

public class ParticleAutoRemoveForLoop : MonoBehaviour {

    float m_timer;

    public string BornSound = string.Empty;
    public float LastTime = 1f;
    public float DestroyDelay = 0.2f;

    // Use this for initialization
    void Start () 
    {
        m_timer = 0;
    }
    
    // Update is called once per frame
    void Update () 
    {
        m_timer += Time.deltaTime;
    }

    void LateUpdate() 
    {
        if (m_timer >= LastTime)
        {
                GetComponent<ParticleEmitter>().emit = false;
            
        }
        if (m_timer >= (LastTime + DestroyDelay))
        {
            Destroy(gameObject);
        }

    
    }
}
