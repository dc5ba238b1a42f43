/*
 * Drives a pulsing wave on a 10-second loop. Each frame the centre is jittered at random. Strongth
 * rises for 4 seconds and then eases down, and Black grows from 5.2 seconds until the loop
 * restarts. Update computes the values and OnRenderImage pushes them to the material before each
 * blit.
 */
using UnityEngine;


[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Aubergine/SoundWave")]
public class PP_SoundWave : PostProcessBase
{
    public float centerX = 0.5f;
    public float centerY = 0.5f;
    private float XRand = 1.0F / 1000.0F;
    private float YRand = 1.0F / 1000.0F;
    private float Strongth = 1.0F / 1000.0F;
    public float StrongthAdd = 0.3f;
    private float Time1 = 0.0F;
    private float Black = 1.0F / 1000.0F;

    private void Awake()
    {
        material.SetFloat("_CenterX", centerX);
        material.SetFloat("_CenterY", centerY);
        // Awake and OnEnable push 1.0 here; the values from Update replace these on the first
        // render.
        material.SetFloat("_CenterXRand", 1.0F);
        material.SetFloat("_CenterYRand", 1.0F);
        material.SetFloat("_Strongth", 1.0F);
        material.SetFloat("_Black", 1.0F);
    }

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/SoundWave");

        material.SetFloat("_CenterX", centerX);
        material.SetFloat("_CenterY", centerY);
        material.SetFloat("_CenterXRand", 1.0F);
        material.SetFloat("_CenterYRand", 1.0F);
        material.SetFloat("_Strongth", 1.0F);
        material.SetFloat("_Black", 1.0F);
    }

    void Update()
    {
        Time1 += Time.deltaTime;
        // After 10 s the strength and black level go back to 0.001 and the cycle restarts.
        if (Time1 > 10)
        {
            XRand = 1.0F / 1000.0F;
            YRand = 1.0F / 1000.0F;
            Strongth = 1.0F / 1000.0F;
            Black = 1.0F / 1000.0F;
            Time1 = 0;
        }
        else if (Time1 > 5.2f)
        {
            // Grows 2 per second, so over 5.2–10 s it reaches about 9.6.
            Black += Time.deltaTime * 2;
        }
        // Random.Range with ints excludes 40, so the result is 1..39 and the jitter spans -0.017
        // to 0.097.
        XRand = Random.Range(1, 40) * 0.003f - 0.02f;
        YRand = Random.Range(1, 40) * 0.003f - 0.02f;

        // At the default 0.3 per second, Strongth passes 0.08 in about 0.27 s, possibly
        // overshooting by one frame's step.
        if (Strongth <= 0.08f && Time1 < 4)
        {
            Strongth = Time.deltaTime * StrongthAdd + Strongth;
        }
        else if (Strongth > 0.03f && Time1 >= 4)
        {
            // Falls at one fifth of the rise rate, 0.06 per second by default, and stops once at
            // or below 0.03.
            Strongth = Strongth - 0.2f * Time.deltaTime * StrongthAdd;
        }
    }

    //被相机调用应用图像效果
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_CenterX", centerX);
        material.SetFloat("_CenterY", centerY);
        material.SetFloat("_CenterXRand", XRand);
        material.SetFloat("_CenterYRand", YRand);
        material.SetFloat("_Strongth", Strongth);
        material.SetFloat("_Black", Black);
        Graphics.Blit(source, destination, material);
    }
}
