// Stand-in for the image-effect scripts the game puts on cameras (Standard Assets ScreenOverlay and
// GrayscaleEffect, and MobileBloom). Nothing is drawn here: they hold the settings the game gives them.
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
{
    public float intensity = 1f;
}

public class GrayscaleEffect : MonoBehaviour
{
    public Shader shader;
}

public class MobileBloom : MonoBehaviour
{
    public static bool globallyEnabled;
}
