/*
 * Loads the prefab at Resources path UIPath on Start and instantiates it at position unrotated,
 * logging when no prefab is found.
 */
using UnityEngine;

public class UILoader :  MonoBehaviour {
    public string UIPath = string.Empty;
    public Vector3 position = new Vector3(0, 0, 0);


	// Use this for initialization
	void Start () {
        GameObject ui = Resources.Load<GameObject>(UIPath);
        if (ui != null) {
            Instantiate(ui, position, Quaternion.identity);
        } else {
            Debug.Log(string.Format("UI prefab {0} not found!", UIPath));
        }
	}
}
