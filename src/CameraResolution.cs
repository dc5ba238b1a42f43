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
        // Integer division: the ratio is 0 for portrait and at least 1 for landscape, so a square
        // screen (ratio exactly 1) keeps its size. For 1920x1080, height 1080/9*16 gives width
        // 1920.
        if(width / height < 1)
        {
            height = width / 16 * 9;
        }
        else if(width / height > 1)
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
