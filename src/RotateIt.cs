using UnityEngine;

public class RotateIt : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	    // Spins about the local Z axis at 10 degrees per second, whatever the frame rate.
	    transform.Rotate( (Vector3.forward) * Time.deltaTime * 10);
	}
}
