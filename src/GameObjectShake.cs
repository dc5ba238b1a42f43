/*
 * Static helper coroutine that jitters an object's world x and y at random around its starting
 * position for a given duration. Per-object state lives in two dictionaries keyed by GameObject. A
 * second Shake on an object that is already shaking only resets its timer and duration, so shakes
 * never stack. The first coroutine keeps its saved position and restores it when the shake ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectShake
{
    static float magnitude = 0.02f;
    static float damper = 1f;
    /// <summary>
    /// An object has an entry here only while its first Shake coroutine is running, and the
    /// coroutine removes it at the end.
    /// </summary>
    static Dictionary<GameObject, float> shakeDuration = new Dictionary<GameObject, float>();
    static Dictionary<GameObject, float> shakeElapsed = new Dictionary<GameObject, float>();
    /// <summary>
    /// Setting the duration to 0 ends the running loop at its next check, which then restores the
    /// original position.
    /// </summary>
    public static void cancelShake(GameObject c) {
        if(shakeDuration.ContainsKey(c)) {
            shakeDuration[c] = 0;
        }
    }
    public static IEnumerator Shake(GameObject c, float duration, float delay = 0, float customMagnitude = 0.02f)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // Elapsed time is reset before the running check, so a repeated call restarts the timer of
        // the shake already in progress.
        shakeElapsed[c] = 0.0f;
        if(shakeDuration.ContainsKey(c)) {
            shakeDuration[c] = duration;
            yield break;
        }
        // Only the coroutine that starts the shake records this position, so later calls cannot
        // capture an already offset position.
        Vector3 originalPos = c.transform.position;
        shakeDuration[c] = duration;

        while(shakeElapsed[c] < shakeDuration[c])
        {
            shakeElapsed[c] += Time.deltaTime;

            float percentComplete = shakeElapsed[c] / shakeDuration[c];
            // Full strength for the first 75 % of the time, then a linear fade to zero. At 50 %
            // the clamp gives 0 and the damper is 1, at 87.5 % it is 0.5, and at 100 % it is 0.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= customMagnitude * damper;
            y *= customMagnitude * damper;

            // Only x and y are offset from the saved position, and z stays fixed.
            c.transform.position = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            yield return null;
        }
        shakeDuration.Remove(c);
        c.transform.position = originalPos;
    }
}
