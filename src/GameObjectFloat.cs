/*
 * Makes an object pulse its scale by chaining iTween scale tweens whose completion calls move
 * again. Each tween alternates between slightly above and slightly below the scale captured on the
 * first call, and stop cancels the chain and restores that scale.
 */
using UnityEngine;
using System.Collections;

public class GameObjectFloat : MonoBehaviour {

    public float magnitude;
    public bool autoFloat;
    public Vector3 directionModifiers = Vector3.one;

    private Vector3 originalScale;
    private bool moving;
    private bool posTag;

    public void move()
    {
        // The base scale is captured only when starting, so chained calls pulse around it instead
        // of drifting.
        if (!this.moving)
        {
            this.originalScale = base.transform.localScale;
            this.moving = true;
        }
        Hashtable args = new Hashtable();
        // With directionModifiers (1,1,1) and a draw of 0.025, successive targets are original
        // plus 0.025, then original minus a fresh draw, on each axis.
        args["scale"] = (this.originalScale + (this.directionModifiers * Random.Range(0.02f, 0.03f) * (this.posTag ? -1f : 1f)));
        args["time"] = Random.Range(1.5f, 2.5f);
        args["islocal"] = true;
        args["oncomplete"] = "move";
        args["oncompletetarget"] = base.gameObject;
        args["easetype"] = iTween.EaseType.easeInOutQuad;
        iTween.ScaleTo(base.gameObject, args);
        this.posTag =! this.posTag;
    }

    public void stop()
    {
        iTween.Stop(base.gameObject);
        base.transform.localScale = this.originalScale;
        this.moving = false;
    }

    void Start()
    {
        if (this.autoFloat)
        {
            this.move();
        }
    }
}
