/*
 * Plays a timed screen transition by raising _Line from 0 toward 1 and rendering through a
 * screen-sized intermediate texture. The effect counts as finished when _Line reaches 1 or maxtime
 * seconds pass. It then asks BattleScene.Active to finish the scene change, and only if that
 * returns true does the component release its texture, disable itself and deactivate its object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PP_CameraCut : PostProcessBase
{
    float Line = 0.0f;
    public float speed = 0.1f;
    public float maxtime = 10;
    float time = 0;
    RenderTexture inter;
    void OnEnable()
    {
        // Sized to the screen at enable time and destroyed in Reset, so each enable/Reset cycle
        // allocates and frees one texture.
        inter = new RenderTexture(Screen.width, Screen.height, 24);
        shader = Shader.Find("Hidden/Aubergine/CameraCut");
        material.SetFloat("Line", 0);
        time = 0;
        Line = 0;
        m_isEffectEnd = false;
    }

    void Update()
    {
        // With speed 0.1, Line reaches 1 after 10 seconds of game time.
        Line += Time.deltaTime * speed;

        if (Line > 1)
        {
            Line = 1;
        }


        time += Time.deltaTime;


        // If ChangeSceneEffectEnd returns false, the check repeats every frame until it returns
        // true.
        if (IsEffectEnd() && BattleScene.Active)
        {
            bool b = BattleScene.Active.ChangeSceneEffectEnd();
            if (b == true)
            {
                Reset();
            }
        }
    }

    //被相机调用应用图像效果
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Line", Line);
        Graphics.Blit(source, inter, material);
        source.DiscardContents();
        Graphics.Blit(inter, destination);
        inter.DiscardContents();
    }


    bool IsEffectEnd()
    {
        if (Line >= 1 || time >= maxtime)
        {
            return true;
        }
        return false;
    }

    void Reset()
    {
        time = 0;
        Line = 0.0f;
        Destroy(inter);
        this.enabled = false;
        m_isEffectEnd = true;
        gameObject.SetActive(false);
    }
}
