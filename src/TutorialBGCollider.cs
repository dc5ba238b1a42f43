/*
 * Surrounds a rectangular window with four box colliders, on a 1136x640 virtual screen centered at
 * the origin. A rectangle or circle glow marks the window. showRect resizes the colliders to the
 * gaps between the window and each screen edge and sizes the rectangle glow to match. showCircle
 * reuses that layout and swaps in the circle glow. OnGUI gives two buttons that call these with
 * fixed values.
 */
using UnityEngine;

public class TutorialBGCollider : MonoBehaviour 
{
    public const float HALF_SCREEN_WIDTH = 568;
    public const float HALF_SCREEN_HEIGHT = 320;

    public BoxCollider left;
    public BoxCollider right;
    public BoxCollider top;
    public BoxCollider bottom;

    public UISprite circleGlow;
    public UISprite rectGlow;

    private void setColliders(Rect window)
    {
        // Each size is twice the gap from the window edge to the screen edge. For a 200x200 window
        // at (100, 100): left = 2 × (568 + 100 - 100) = 1136, right = 736, top = 240 and bottom =
        // 640. The other axes keep their existing sizes.
        left.size = new Vector3(2*(HALF_SCREEN_WIDTH + window.center.x - window.width * 0.5f), left.size.y, left.size.z);
        right.size = new Vector3(2*(HALF_SCREEN_WIDTH - window.center.x - window.width * 0.5f), right.size.y, right.size.z);
        top.size = new Vector3(top.size.x, 2*(HALF_SCREEN_HEIGHT - window.center.y - window.height * 0.5f), top.size.z);
        bottom.size = new Vector3(bottom.size.x, 2*(HALF_SCREEN_HEIGHT + window.center.y - window.height * 0.5f), bottom.size.z);
    }

    public void showRect(Vector2 center, float w, float h)
    {
        setColliders(new Rect(center.x - w*0.5f, center.y - h*0.5f, w, h));
        rectGlow.gameObject.SetActive(true);
        circleGlow.gameObject.SetActive(false);
        rectGlow.transform.localPosition = center;
        rectGlow.width = (int)w;
        rectGlow.height = (int)h;
    }

    public void showCircle(Vector2 center, float radius)
    {
        // The radius is used as both width and height, and the rectangle glow is then swapped for
        // the circle glow.
        showRect(center, radius, radius);
    
        rectGlow.gameObject.SetActive(false);
        circleGlow.gameObject.SetActive(true);
        circleGlow.transform.localPosition = center;
        circleGlow.width = (int)radius;
    }

    void OnGUI()
    {
        // Immediate-mode buttons that trigger a fixed rectangle or circle of size 200 at (100,
        // 100).
        if(GUILayout.Button("Rect"))
        {
            showRect(new Vector2(100, 100), 200, 200);
        }
        if(GUILayout.Button("Circle"))
        {
            showCircle(new Vector2(100, 100), 200);
        }
    }
}
