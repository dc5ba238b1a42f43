/*
 * Holds references to display objects and a helper that checks whether this widget lies vertically
 * outside the clip region of the panel two levels up the hierarchy, or of its own panel if that
 * one has none.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBagStart : MonoBehaviour 
{
	public GameObject AllStart;  	
	public GameObject Start0;
	public GameObject Start1;
	public List<GameObject> m_StartSprite = new List<GameObject>();
	public List<GameObject> m_StartSprite1 = new List<GameObject>();
	private Bounds b;
	private float offsetMinusScrollPosition_initial;
	void Start ()
	{
	}

	private bool outsideClipRange()
    {
		// Bounds are measured relative to the grandparent, so they share its coordinate space with
		// its clip region.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent.parent, transform, true);
        UIPanel panel = transform.parent.parent.GetComponent<UIPanel>();
        if (panel == null)
        {
            panel = GetComponent<UIPanel>();
        }
        Vector4 finalClipRegion = panel.finalClipRegion;
        Bounds bounds2 = bounds;
        // finalClipRegion.w is the full clip height, so half of it is the distance from centre to
        // edge; a height of 0 falls back to Screen.height. Example: y 0 and w 400 give 200, so a
        // widget whose top is below -210 counts as outside.
        float num2 = ((finalClipRegion.w == 0f) ? Screen.height : (finalClipRegion.w * 0.5f));
        if (bounds2.max.y < finalClipRegion.y - num2 - 10f)
        {
            return true;
        }
        if (bounds2.min.y > finalClipRegion.y + num2 + 10f)
        {
            return true;
        }
        return false;
    }
	// Update is called once per frame
	void Update ()
	{
	
	}
}
