using UnityEngine;

public class Timed : MonoBehaviour
{
    public Material m_Mat;
    public float m_fTime;
    public float m_fDestruktionSpeed = 0.1f;

    // Use this for initialization
    void Start()
    {
        //material
        m_Mat = GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // At the default 0.1 per second the value climbs from 0 to 1.5 in 15 seconds, then wraps
        // back to 0.
        m_fTime += Time.deltaTime * m_fDestruktionSpeed;
        //if m_fTime reach the value
        if (m_fTime >= 1.5f)
        {
            m_fTime = 0.0f;
        }

        m_Mat.SetFloat("_Amount", m_fTime);
    }
}
