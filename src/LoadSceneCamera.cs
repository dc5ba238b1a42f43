/*
 * On a camera, captures the current frame into LoadAnimationCamera.LoadingTexture when
 * shouldFilmNewTex is set and then hides bgTexture; otherwise it draws that stored texture in
 * place of what the camera sees.
 */
using UnityEngine;

public class LoadSceneCamera : MonoBehaviour
{
	public GameObject bgTexture;
	[HideInInspector]
	public bool shouldFilmNewTex = false;
	private bool isBGTexture { get { return this.gameObject == bgTexture; } }

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (LoadAnimationCamera.LoadingTexture == null)
		{
			Graphics.Blit(source, LoadAnimationCamera.LoadingTexture);
		}
		else if (shouldFilmNewTex)
		{
			Graphics.Blit(source, LoadAnimationCamera.LoadingTexture);
			shouldFilmNewTex = false;

			bgTexture.SetActive(false);
		}
		else
		{
			Graphics.Blit(LoadAnimationCamera.LoadingTexture, destination);
		}
	}
}
