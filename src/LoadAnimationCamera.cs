/*
 * On a camera, copies every rendered frame into a screen-sized static RenderTexture while passing
 * the image through unchanged, so other loading code can show the last captured frame.
 */
using UnityEngine;

public class LoadAnimationCamera : MonoBehaviour
{	
	/// Camera to draw a texture.
	/// 记录贴图的global变量
	public static RenderTexture LoadingTexture;
	public static GameObject Active;
	
	void Awake()
	{
		RenderSettings.fog = false;
		Active = this.gameObject;
		PP_LoadFinish.Reset();
		
		LoadingTexture = new RenderTexture(Screen.width, Screen.height, 0);
	}
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, LoadingTexture);
		Graphics.Blit(source, destination);
	}
}
