/*
 * Static helpers that return a name from RandomName.get(false) and a role table id picked
 * uniformly from a fixed list.
 */
using UnityEngine;

public class CrossRandomName : MonoBehaviour
{
    static int[] roleIndexArray = new int[]{501,502, 503, 504, 505, 506,  541,541, 551, 552, 553, 554, 555, 591,592, 601, 602, 603, 604, 605, 607, 641,642, 651, 652, 653, 654, 655, 656, 691,692};
    public static string MakeRandomName()
    {
        return RandomName.get(false);
    }

    public static int MakeRandomIndex()
    {
        int randomIndex = Random.Range(0, roleIndexArray.Length);
        return roleIndexArray[randomIndex];
    }
}
