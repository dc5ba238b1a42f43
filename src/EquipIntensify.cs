using UnityEngine;

/// <summary>
/// Equipment upgrade screen with no behaviour yet.
/// </summary>
public class EquipIntensify : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
