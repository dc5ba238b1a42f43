/*
 * Freezes a blurred copy of the scene behind menus. On the first rendered frame it blurs the
 * image, caches it in SceneTexture and stops the camera drawing, and later frames just copy the
 * cache. OnDisable restores the camera and clears the flag, so the next enable blurs a fresh
 * frame. MobileBloom is switched off while this is enabled and back on when it is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PP_MenuOpenBlur : PostProcessBase
{
    /// <summary>
    /// 场景图片
    /// </summary>
    public RenderTexture SceneTexture;

    /// <summary>
    /// Set after the first blur; once true, OnRenderImage only copies SceneTexture until OnDisable
    /// clears it.
    /// </summary>
    private bool m_isBlur;

    /// <summary>
    /// Holds the culling mask in use before the freeze, restored in OnDisable.
    /// </summary>
    private int m_bakCullingMask;

    public float OffsetX = 1.0F / 1000.0F;
    public float OffsetY = 1.0F / 1000.0F;

    private bool m_isSupported = true;

    public bool shouldModifyCullingMask = true;
    private void Awake()
    {
        material.SetFloat("_OffsetX", OffsetX);
        material.SetFloat("_OffsetY", OffsetY);
        if (shouldModifyCullingMask)
        {
            // Starts from every layer except 5, then removes 11, 26 and 29, so those layers stay
            // out of this camera's blurred image.
            GetComponent<Camera>().cullingMask = ~(1 << 5);
            GetComponent<Camera>().cullingMask &= ~(1 << 11);  //3d文字不显示模糊
            GetComponent<Camera>().cullingMask &= ~(1 << 26);   //SceneUI不显示模糊
            GetComponent<Camera>().cullingMask &= ~(1 << 29);  //3d文字不显示模糊
        }

        // The local variable only tests support; the shader used for rendering is assigned in
        // OnEnable.
        Shader shader = Shader.Find("Hidden/Aubergine/Blur");
        m_isSupported = shader != null && shader.isSupported;

        // When unsupported, no SceneTexture is made and _enabled only toggles m_isBlur.
        if (m_isSupported)
        {
            //创建场景纹理
            SceneTexture = new RenderTexture(Screen.width, Screen.height, 0);
        }
    }

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/Blur");

        material.SetFloat("_OffsetX", OffsetX);
        material.SetFloat("_OffsetY", OffsetY);

        //关闭辉光
        if (MobileBloom.globallyEnabled)
        {
            (GetComponent<Camera>().GetComponent("MobileBloom") as MonoBehaviour).enabled = false;
        }
    }

    //被相机调用应用图像效果
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!m_isBlur)
        {
            material.SetFloat("_OffsetX", OffsetX);
            material.SetFloat("_OffsetY", OffsetY);
            RenderTexture rt = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
            Graphics.Blit(source, rt, material);
            for (int i = 0; i < 2; i++)
            {
                RenderTexture rt2 = RenderTexture.GetTemporary(source.width / 4, source.height / 4, 0);
                // Unlike the plain blur, the offsets are 0.5 and then 1.1, so both passes spread
                // their taps and the second spreads them wider.
                float off = 0.5f + (float)i * 0.6f;
                Graphics.BlitMultiTap(rt, rt2, material,
                    new Vector2(-off, -off),
                    new Vector2(-off, off),
                    new Vector2(off, off),
                    new Vector2(off, -off)
                    );
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;
            }

            Graphics.Blit(rt, destination);
            // Caches the blurred frame so later frames need no camera render or blur.
            Graphics.Blit(rt, SceneTexture);
            RenderTexture.ReleaseTemporary(rt);
            m_isBlur = true;

            if (shouldModifyCullingMask)
            {
                m_bakCullingMask = GetComponent<Camera>().cullingMask;
                
                // With mask 0 the camera draws nothing, and clearing to a colour fills the unused
                // frame; SceneTexture is what appears.
                GetComponent<Camera>().cullingMask = 0;
            }
            GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
        }
        else
        {
            Graphics.Blit(SceneTexture, destination);
        }
    }
    void OnDisable()
    {
        if (m_isBlur)
        {
            // The Skybox clear flag is only restored here, so without shouldModifyCullingMask the
            // camera keeps the Color clear set during the blur.
            if (shouldModifyCullingMask)
            {
                GetComponent<Camera>().cullingMask = m_bakCullingMask;
                GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
            }
            m_isBlur = false;
        }


        //开启辉光
        if (MobileBloom.globallyEnabled)
        {
            (GetComponent<Camera>().GetComponent("MobileBloom") as MonoBehaviour).enabled = true;
        }
    }

    public bool IsBlur()
    {
        return m_isBlur;
    }

    /// <summary>
    /// When the shader is unsupported, setting this records the state for IsBlur without enabling
    /// any rendering.
    /// </summary>
    public bool _enabled
    {
        set
        {
            if (m_isSupported)
            {
                this.enabled = value;
            }
            else
            {
                m_isBlur = value;
            }
        }
    }
}
