/*
 * A coroutine animates this object's UIProgressBar with iTween ValueTo, optionally looping the bar
 * several times. After the last pass it removes this component.
 */
using UnityEngine;
using System.Collections;

public class NGUIPBarValueTo : MonoBehaviour
{    
    public IEnumerator valueTo(float from, float target, float duration, int animateCount = 1)
    {
        int times = animateCount;

        if (times < 1)
        {
            times = 1;
        }

        // With 3 passes, from 0.4, target 0.7 and duration 3, the passes run 0.4 to 1, 0 to 1,
        // then 0 to 0.7, each lasting 1 second.
        for (int i = 0; i < times; ++i)
        {
            Hashtable vtArgs = new Hashtable();
            vtArgs["from"] = i == 0 ? from : 0.0f;
            vtArgs["to"] = i == times - 1 ? target : 1.0f;
            vtArgs["time"] = duration / times;
            vtArgs["onupdate"] = "pbarUpdate";
            vtArgs["onupdatetarget"] = this.gameObject;

            if (i == times - 1)
            {
                vtArgs["oncomplete"] = "destroySelf";
                vtArgs["oncompletetarget"] = this.gameObject;
            }

            iTween.ValueTo(this.gameObject, vtArgs);
            // Waiting out each pass keeps the tweens from overlapping.
            yield return new WaitForSeconds((float)vtArgs["time"]);
        }
    }

    void pbarUpdate(float newVal)
    {
        gameObject.GetComponent<UIProgressBar>().value = newVal;
    }

    void destroySelf()
    {
        // Only this component is destroyed; the progress bar object remains.
        Destroy(this);
    }
}
