/*
 * Holds a shared static star id plus a StarXing value starting at 1.
 */
using UnityEngine;

public static class StarCountXing 
{
    private static int starid;
    public static int StarXing = 1;
    
    public static int Starid
    {
        get { return starid; }
        set { starid = value; }
    }
}
