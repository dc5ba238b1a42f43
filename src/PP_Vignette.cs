using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Also runs in the editor, so the vignette shows without entering Play mode.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Aubergine/Vignette")]
//光圈 效果
public class PP_Vignette : PostProcessBase
{
	/// <summary>
	/// The $LogRange and $Range tags give the intended Inspector ranges; the code does not clamp
	/// either value.
	/// </summary>
	public float radius = 3f; // $LogRange(0.0, 10.0) Radius
    public float darkness = 0.5f; // $Range(0.0, 1.0) Darkness

    /// <summary>
    /// Material shader = material variable defined inside of PostProcessBase.cs script
    /// PostProcessBase.cs cannot be edited directly inside of inspector so we create and initialize
    /// the shader here.
    /// </summary>
    void OnEnable()
    {
        //initializes the shader once script activated  Finds the shader in the - Resources - Shaders folder.
        shader = Shader.Find("Hidden/Aubergine/Vignette");
    }

    /// <summary>
    /// Called by camera to apply image effect
    /// https://docs.unity3d.com/Documentation/ScriptReference/MonoBehaviour.OnRenderImage.html
    /// The source variable is what the camera sees.
    /// The destination variable is the texture that will be rendered to the screen
    /// </summary>
    /// <param name="source">
    /// Texture that will be manipulated and copied into the destination variable
    /// to render to the screen (Texture2D).
    /// </param>
    /// <param name="destination">
    /// If destination texture is null, it means we are rendering to frame buffer.
    /// </param>
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        //sets shader properties
        material.SetFloat("_Radius", radius);
        // Set every frame so Inspector changes apply at once, in edit mode too.
        material.SetFloat("_Darkness", darkness);
        //https://docs.unity3d.com/ScriptReference/Graphics.Blit.html
        //Copy source texture (first variable) into destination texture (second variable) using material (third variable)
        //Material variable is defined in PostProcessBase
        Graphics.Blit(source, destination, material);
    }
}
