/*
 * Serializable record tagging a GameObject as box or point, with a name and UI flag.
 */
using UnityEngine;

[System.Serializable]
public class BoxAndBindPoint {
    public TYPE type;
    public enum TYPE
    {
        BOX ,
        POINT,
    }
    public GameObject go;
    public bool IsUiShowFlag;
    public string Name = "NONE";
}
