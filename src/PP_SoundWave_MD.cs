using UnityEngine;
using UnityEngine.Serialization;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Aubergine/SoundWave1")]
//屏幕波动响应效果
public class PP_SoundWave_MD : PostProcessBase
{
    private float Time1;
    public float centerX = 0.5f;//中心点位置
    public float centerY = 0.5f;
    private float XRand = 0.001f;
    private float YRand = 0.001f;
    private float Strongth = 0.001f;
    public float StrongthAdd = 0.3f;//强度增大
    private float Black = 0.001f;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before OnEnable, so this material is built from the shader set in the
        // Inspector.
        material.SetFloat("_CenterX", centerX);
        material.SetFloat("_CenterY", centerY);
        material.SetFloat("_CenterXRand", 1);
        material.SetFloat("_CenterYRand", 1);
        material.SetFloat("_Strongth", 1);
        material.SetFloat("_Black", 1);
    }

    /// <summary>
    /// Material shader = material variable defined inside of PostProcessBase.cs script
	/// PostProcessBase.cs cannot be edited directly inside of inspector so we create and initialize
	/// the shader here.
    /// </summary>
    void OnEnable()
    {
        //initializes the shader once script activated  Finds the shader in the - Resources - Shaders folder.
        shader = Shader.Find("Hidden/Aubergine/SoundWave");
        // OnDisable destroys the material, so after re-enabling these calls build a fresh one from
        // the shader found above.
        material.SetFloat("_CenterX", centerX);
        material.SetFloat("_CenterY", centerY);
        material.SetFloat("_CenterXRand", 1);
        material.SetFloat("_CenterYRand", 1);
        material.SetFloat("_Strongth", 1);
        material.SetFloat("_Black", 1);
    }
    /// <summary>
    /// 更新波动参数
    /// </summary>
    void Update()
    {
        // Seconds since the first update: strength rises until 1.7 s, and darkening starts after 8
        // s.
        Time1 += Time.deltaTime;
        if (Time1 > 8)
        {
            // Black grows by 0.8 per second after 8 s, with no upper bound here.
            Black += Time.deltaTime * 0.8f;
        }
        // The int Range(1, 40) gives 1..39, so each offset is 0.008*n - 0.04, from -0.032 to
        // 0.272.
        XRand = UnityEngine.Random.Range(1, 40) * 0.008f - 0.04f;
        YRand = UnityEngine.Random.Range(1, 40) * 0.008f - 0.04f;
        if (Strongth <= 0.06f && Time1 < 1.7f)
        {
            // Rising phase: at StrongthAdd 0.3 it gains 0.3 per second and stops once past 0.06.
            Strongth = Time.deltaTime * StrongthAdd + Strongth;
        }
        else if (Strongth >= 0 && Time1 >= 1.7f)
        {
            // Falling phase at a quarter of the rise rate, 0.075 per second by default; it can end
            // slightly below 0.
            Strongth = Strongth - 0.25f * Time.deltaTime * StrongthAdd;
        }
    }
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
