/*
 * Loads the picture named by LoadScene.loadTexName from a bundle onto a material and shows its
 * mesh. Update then waits for the mesh's animation to stop before enabling the capture components
 * and creating the loading-camera prefab.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneBegine : MonoBehaviour
{
   public GameObject TextureMesh;
   public Material loadingTextureMaterial = null;

   private int frameCount = 0;
   private bool animationInProgress = false;
	
	IEnumerator loadSceneCoroutine()
	{
		ABLoader loader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(loader.load("LoadingScreen", LoadScene.loadTexName, typeof(Texture)));

		loadingTextureMaterial.mainTexture = loader.loadedTexture;
		TextureMesh.SetActive(true);
		animationInProgress = true;

		yield break;
		
	}

    void Start()
    {
        this.StartCoroutine(loadSceneCoroutine
        ());
    }

    void Update()
    {
        if (animationInProgress)
        {
            ++this.frameCount;

            // If the animation has stopped by frame 10, capture is enabled one frame before the
            // prefab appears; otherwise both happen in the same frame.
            if (this.frameCount > 9 && !TextureMesh.GetComponent<Animation>().isPlaying)
            {
                gameObject.GetComponentInChildren<LoadAnimationCamera>().enabled = true;
                gameObject.GetComponentInChildren<RenderTo169Center>().enabled = true;
            }

            if (this.frameCount > 10 && !TextureMesh.GetComponent<Animation>().isPlaying)
            {
                Instantiate(LoadScene.LoadCameraPrefab, Vector3.zero, Quaternion.identity);
                animationInProgress = false;
            }
        }

    }
}
