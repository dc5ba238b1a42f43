/*
 * Plays a stepped fade-in driven by two counters, _PictureStepX and _PictureStepY, which advance
 * one tick every BigPictureChangeTime seconds. Update advances the counters and checks for the
 * end, and OnRenderImage draws through a screen-sized intermediate texture. Once the X counter
 * reaches 8, BattleScene.Active is asked to finish the scene change. Only on a true result does
 * Reset disable the component, deactivate its object and free the texture.
 */
using UnityEngine;

public class PP_FadeIn_1 : PostProcessBase
{
    float BigPictureStepX = 0;
    float BigPictureStepY = 0;
    /// <summary>
    /// Runs before OnEnable, so it pushes the field initial values (0, 0); OnEnable then sets Y to
    /// 8.
    /// </summary>
    private void Awake()
    {
        material.SetFloat("_PictureStepX", BigPictureStepX);
        material.SetFloat("_PictureStepY", BigPictureStepY);
    }

    void Update()
    {
        // The end check runs before this frame's advance, so the end is noticed on the frame after
        // X reaches 8.
        if (IsEffectEnd() && BattleScene.Active)
        {
            bool b = BattleScene.Active.ChangeSceneEffectEnd();
            if (b == true)
            {
                Reset();
            }
        }


        BigPictureTime += Time.deltaTime;
        if (BigPictureTime > BigPictureChangeTime)
        {
            // Several ticks can fall in one frame, e.g. deltaTime 0.07 with 0.03 per tick gives
            // add=2 and leaves 0.01 for the next frame.
            int add = (int)(BigPictureTime / BigPictureChangeTime);
            for (int i = 0; i < add; i++)
            {
                // Y counts down 8→1 over 7 ticks and the 8th tick moves X up by one and restarts Y
                // at 8, so X reaches 8 after 64 ticks, about 1.92 s at 0.03 s per tick.
                if (BigPictureStepY > 1)
                {
                    BigPictureStepY--;
                }
                else
                {
                    BigPictureStepX++;
                    BigPictureStepY = 8;
                }
            }
            BigPictureTime = BigPictureTime - add * BigPictureChangeTime;
        }
        material.SetFloat("_PictureStepX", BigPictureStepX);
        material.SetFloat("_PictureStepY", BigPictureStepY);
    }

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/FadeIn_1");
        inter = new RenderTexture(Screen.width, Screen.height, 24);
        BigPictureStepX = 0;
        BigPictureStepY = 8;
        BigPictureTime = 0;
        m_isEffectEnd = false;
    }

    public float BigPictureChangeTime = 0.03f;
    float BigPictureTime = 0;
    RenderTexture inter;
    //被相机调用应用图像效果
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {

        material.SetFloat("_PictureStepX", BigPictureStepX);
        material.SetFloat("_PictureStepY", BigPictureStepY);
        Graphics.Blit(source, inter, material);
        source.DiscardContents();
        Graphics.Blit(inter, destination);
        inter.DiscardContents();
    }


    bool IsEffectEnd()
    {
        if (BigPictureStepX >= 8)
        {
            return true;
        }
        return false;
    }

    void Reset()
    {
        this.enabled = false;
        this.gameObject.SetActive(false);
        Destroy(inter);
        m_isEffectEnd = true;
    }
}
