using UnityEngine;

public class MainWorldMap : MonoBehaviour {

	public static MainWorldMap Active = null;

	void Awake ()
	{
		if(Active == null)
		{
			Active = this;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Camera input is driven from here each frame, so it stops whenever
		// CocCameraControl.Active is missing.
		if(CocCameraControl.Active)
		{
			// The order is move, zoom, then momentum, so momentum runs after this frame's drag and
			// zoom.
			CocCameraControl.Active.ProcessMouseMove();
			CocCameraControl.Active.ProcessMouseZoom ();
			CocCameraControl.Active.ProcessMouseMomentum();
		}
	}
}
