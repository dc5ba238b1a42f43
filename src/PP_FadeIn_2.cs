/*
 * Plays a stepped fade-in driven by three counter pairs: black, picture and picture 2. Each pair
 * advances once every BlackChangeTime seconds. In each pair Y counts down to 1, then X rises by 3
 * and Y restarts at 16. Update advances all three and pushes them to the material, OnRenderImage
 * draws through a screen-sized intermediate texture, and the effect ends when PictureStepX2
 * reaches 27. BattleScene.Active is then asked to finish the scene change. Only on a true result
 * does Reset free the texture, disable the component and deactivate its object.
 */
using UnityEngine;

public class PP_FadeIn_2 : PostProcessBase
{

    float BlackStepX = 2;
    float BlackStepY = 0;
    float PictureStepX = 1;
    float PictureStepY = 0;
    float PictureStepX2 = 0;
    float PictureStepY2 = 0;
    public float BlackChangeTime = 0.02f;
    float BlackTime = 0;

    private void Awake()
    {
        // These locals match the starting Y values set in OnEnable (14, 8, 2); the Y fields are
        // still 0 here, so the constants are pushed in their place.
        float Len = 2;
        float Len2 = 8;
        float Len3 = 14;
        material.SetFloat("_BlackStepX", BlackStepX);
        material.SetFloat("_PictureStepX", PictureStepX);
        material.SetFloat("_BlackStepY", Len3);
        material.SetFloat("_PictureStepY", Len2);
        material.SetFloat("_PictureStepX2", PictureStepX2);
        material.SetFloat("_PictureStepY2", Len);
    }

    void Update()
    {
        // The end check comes before this frame's advance, so the end is seen one frame after the
        // threshold is crossed.
        if (IsEffectEnd() && BattleScene.Active)
        {
            bool b = BattleScene.Active.ChangeSceneEffectEnd();
            if (b == true)
            {
                Reset();
            }
        }


        BlackTime += Time.deltaTime;
        if (BlackTime > BlackChangeTime)
        {
            // All three loops use the same tick count, e.g. BlackTime 0.05 with 0.02 per tick
            // gives add=2 and leaves 0.01.
            int add = (int)(BlackTime / BlackChangeTime);
            for (int i = 0; i < add; i++)
            {
                // From OnEnable's start the pairs first wrap on ticks 14, 8 and 2 respectively, so
                // the three sweeps run six ticks apart.
                if (BlackStepY > 1)
                {
                    BlackStepY--;
                }
                else
                {
                    BlackStepX += 3;
                    BlackStepY = 16;
                }
            }

            for (int i = 0; i < add; i++)
            {
                if (PictureStepY > 1)
                {
                    PictureStepY--;
                }
                else
                {
                    PictureStepX += 3;
                    PictureStepY = 16;
                }
            }

            for (int i = 0; i < add; i++)
            {
                // PictureStepX2 goes 0→3 on tick 2 and then gains 3 every 16 ticks, reaching 27 on
                // tick 130, about 2.6 s at 0.02 s per tick.
                if (PictureStepY2 > 1)
                {
                    PictureStepY2--;
                }
                else
                {
                    PictureStepX2 += 3;
                    PictureStepY2 = 16;
                }
            }
            // Only the whole ticks consumed are removed, so leftover time carries into the next
            // frame.
            BlackTime = BlackTime - add * BlackChangeTime;
        }

        material.SetFloat("_BlackStepX", BlackStepX);
        material.SetFloat("_PictureStepX", PictureStepX);
        material.SetFloat("_BlackStepY", BlackStepY);
        material.SetFloat("_PictureStepY", PictureStepY);
        material.SetFloat("_PictureStepX2", PictureStepX2);
        material.SetFloat("_PictureStepY2", PictureStepY2);
    }

    RenderTexture inter;


    void OnEnable()
    {
        inter = new RenderTexture(Screen.width, Screen.height, 24);
        shader = Shader.Find("Hidden/Aubergine/FadeIn_2");
        BlackStepX = 2;
        BlackStepY = 14;
        PictureStepX = 1;
        PictureStepY = 8;
        BlackTime = 0;
        PictureStepX2 = 0;
        PictureStepY2 = 2;
        m_isEffectEnd = false;
    }

    //被相机调用应用图像效果
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_BlackStepX", BlackStepX);
        material.SetFloat("_PictureStepX", PictureStepX);
        material.SetFloat("_BlackStepY", BlackStepY);
        material.SetFloat("_PictureStepY", PictureStepY);
        material.SetFloat("_PictureStepX2", PictureStepX2);
        material.SetFloat("_PictureStepY2", PictureStepY2);

        Graphics.Blit(source, inter, material);
        source.DiscardContents();
        Graphics.Blit(inter, destination);
        inter.DiscardContents();
    }

    bool IsEffectEnd()
    {
        if (PictureStepX2 >= 27)
        {
            return true;
        }
        return false;
    }

    void Reset()
    {
        Destroy(inter);
        this.enabled = false;
        this.gameObject.SetActive(false);
        m_isEffectEnd = true;
    }
}
