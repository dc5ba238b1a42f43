/*
 * Shows the loading screen texture through a fade shader and then hides it. The fade starts on
 * request and the object is deactivated one second later. Active and start are static, so every
 * instance shares the same tracked object and fade state. BegineLoadTextureFadeOut starts the fade
 * on its first call and ends it at once on a second call. Reset clears the shared state.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PP_LoadFinish : PostProcessBase
{
    public float Strength = 0.009f;
    public float Speed = 4.0f;
    public float Aphla = 1.0f;
    float time;
    static GameObject Active;
    private void Awake()
    {
        material.SetFloat("_Strength", Strength);
        material.SetFloat("_Speed", Speed);
        material.SetFloat("_Aphla", Aphla);
        // Each Awake overwrites the shared Active, so only the most recently awakened instance is
        // tracked.
        Active = gameObject;
        start = false;
    }

    void OnEnable()
    {
        shader = Shader.Find("Hidden/Aubergine/LoadFinish");
        material.SetFloat("_Strength", Strength);
        material.SetFloat("_Speed", Speed);
        material.SetFloat("_Aphla", Aphla);
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The camera's own image is ignored while the loading texture exists; otherwise the frame
        // passes through unchanged.
        if (LoadAnimationCamera.LoadingTexture != null)
        {
            Graphics.Blit(LoadAnimationCamera.LoadingTexture, destination, material);
        }
        else
        {
            Graphics.Blit(source, destination);
        }
    }

    static bool start = false;

    void Update()
    {
        // time only advances once start is set, so without a fade request only a low Aphla can
        // hide the object.
        if (start)
        {
            time += Time.deltaTime;
        }

        material.SetFloat("_Strength", Strength);
        material.SetFloat("_Speed", Speed);
        material.SetFloat("_Aphla", Aphla);
        // Deactivating the object triggers OnDisable, which clears Active and, if the fade had
        // started, destroys the loading texture.
        if (time > 1 || Aphla < 0.05f)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        Active = null;
        // The texture is only destroyed once a fade was requested, so disabling before that keeps
        // it for later use.
        if (LoadAnimationCamera.LoadingTexture && start)
        {
            DestroyImmediate(LoadAnimationCamera.LoadingTexture);
            LoadAnimationCamera.LoadingTexture = null;
        }
    }


    public static void BegineLoadTextureFadeOut()
    {
        // If the object is tracked and the fade has already started, it is deactivated. OnDisable then clears Active.
        if (Active != null && start)
        {
            Active.SetActive(false);
            return;
        }

        // Without a tracked object, neither branch runs and the call has no effect.
        if (Active != null && !start)
        {
            start = true;
            return;
        }
    }
    public static void Reset()
    {
        Active = null;
        start = false;
    }
}
