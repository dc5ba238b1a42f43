/*
 * Steps a LineRenderer's texture offset back by (xoffset, yoffset) every keytime seconds for a
 * fixed number of frames. It works on a new Mobile/Particles/Additive material that copies the
 * renderer's properties.
 */
using static ClientDefine;
using UnityEngine;

public class uvAnimation_Line: MonoBehaviour
{
    float time;
    public int TotalTimes;
    public float keytime;
    public float xoffset;
    public float yoffset;
    int ChangeTimes=1;
    Material matirial;

    void Start()
    {  
        Material a = new Material(Shader.Find("Mobile/Particles/Additive"));
        a.CopyPropertiesFromMaterial(gameObject.GetComponent<LineRenderer>().material);
        gameObject.GetComponent<LineRenderer>().material = a;
        matirial = gameObject.GetComponent<LineRenderer>().material;
        matirial.mainTextureOffset = new Vector2(xoffset, 1 - yoffset);
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time > keytime)
        {
            // ChangeTimes starts at 1 for the initial offset, so TotalTimes counts every frame
            // shown. With TotalTimes 4 and both offsets 0.25, the offset goes (0.25, 0.75), (0,
            // 0.5), (-0.25, 0.25), (-0.5, 0), then holds.
            if (ChangeTimes < TotalTimes)
            {
                ChangeTimes++;
                matirial.mainTextureOffset = new Vector2(matirial.mainTextureOffset.x - xoffset, matirial.mainTextureOffset.y - yoffset);
                time = 0;
            }
        }


    }
}
