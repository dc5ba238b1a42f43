/*
 * Builds random names by joining one randomly picked entry from each of several static component
 * lists that are filled elsewhere; an empty list adds an empty string instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomName
{
    public static List<string> longNameFirstComponents = new List<string>();
    public static List<string> longNameSecondComponents = new List<string>();
    public static List<string> longNameThirdComponents = new List<string>();
    public static List<string> shortNameFirstComponents = new List<string>();
    public static List<string> shortNameSecondComponents = new List<string>();
    private static int IndexOffSet = 3;

    public static bool tableRead = false;

    private static string randomShortName()
    {
        // Joins one entry from each of the three longName lists, in first, second, third order.
        string ret = (longNameFirstComponents.Count > 0 ? longNameFirstComponents[Random.Range(0, longNameFirstComponents.Count)] : string.Empty)
                        + (longNameSecondComponents.Count > 0? longNameSecondComponents[Random.Range(0, longNameSecondComponents.Count)] : string.Empty)
                        + (longNameThirdComponents.Count > 0 ? longNameThirdComponents[Random.Range(0, longNameThirdComponents.Count)] : string.Empty);
                        
        return ret;
    }

    private static string randomLongName()
    {
        // Joins one entry from each of the two shortName lists.
        string ret = (shortNameFirstComponents.Count > 0 ? shortNameFirstComponents[Random.Range(0, shortNameFirstComponents.Count)] : string.Empty)
                     +(shortNameSecondComponents.Count > 0 ? shortNameSecondComponents[Random.Range(0, shortNameSecondComponents.Count)] : string.Empty);

        return ret;
    }

    public static string get(bool special = false)
    {
        // The special form puts one entry of shortNameSecondComponents after the text
        // Global.GetErrorString gives for "28416".
        if (special)
            return Global.GetErrorString("28416") + (shortNameSecondComponents.Count > 0 ? shortNameSecondComponents[Random.Range(0, shortNameSecondComponents.Count)] : string.Empty);

        // Integer Random.Range excludes its upper bound, so this is 0 or 1 and each builder is
        // picked about half the time.
        if (Random.Range(0, 2) == 1)
            return randomShortName();
        else
            return randomLongName();
    }
}
