/*
 * Holds one static integer button id that any scene code can read or write.
 */
using UnityEngine;

public static class MainPlot_M 
{
    private static int btnId;
    public static int BtnId
    {
        get { return btnId; }
        set { btnId = value; }
    }
}
