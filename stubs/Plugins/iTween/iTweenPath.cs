// Stand-in for iTween's iTweenPath: a named list of points set on a scene object, found by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private static Dictionary<string, iTweenPath> s_Paths = new Dictionary<string, iTweenPath>();

    private void OnEnable()
    {
        s_Paths[pathName.ToLower()] = this;
    }

    private void OnDisable()
    {
        s_Paths.Remove(pathName.ToLower());
    }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        if (s_Paths.TryGetValue(requestedName.ToLower(), out path))
        {
            return path.nodes.ToArray();
        }
        Debug.Log("iTweenPath: no path named " + requestedName);
        return null;
    }
}
