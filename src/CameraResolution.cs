using UnityEngine;

public class CameraResolution : MonoBehaviour
{
    private Camera Camera_;
    // Use this for initialization
    void Start()
    {
        Resolution currentReolution = Screen.currentResolution;
        int width = currentReolution.width;
        int height = currentReolution.height;
        // Fit the window to 16:9: a screen narrower than 16:9 keeps its width, a wider one keeps its
        // height, and a 16:9 screen (1920x1080) keeps its size.
        if(width * 9 < height * 16)
        {
            height = width / 16 * 9;
        }
        else if(width * 9 > height * 16)
        {
            width = height / 9 * 16;
        }
        Screen.SetResolution(width, height, false);
        // get aspect
        Camera_ = gameObject.GetComponent<Camera>();

        // Fixed 16:9-ish aspect regardless of the window size just set.
        Camera_.aspect = 1.78f;
    }
}
