/*
 * Each LateUpdate overwrites the camera's viewport rect with X, Y, W and H. These run after
 * Update, so changes to the rect made earlier in the frame don't last; the default is a
 * full-screen view.
 */
using UnityEngine;

public class SetViewport : MonoBehaviour {
    public float X;
    public float Y;
    public float H = 1;
    public float W = 1;

    void LateUpdate()
    {
        if (gameObject.GetComponent<Camera>() != null)
        {
            Rect tempRec = gameObject.GetComponent<Camera>().rect;
            tempRec.x = this.X;
            tempRec.y = this.Y;
            tempRec.height = this.H;
            tempRec.width = this.W;

            gameObject.GetComponent<Camera>().rect = tempRec;
        }
    }
}
