/*
 * Turns the object every frame to face the main camera, with its parent's forward direction as the
 * up vector, then zeroes any chosen world rotation axes.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	public bool freezeX, freezeY, freezeZ;

	private Transform m_camera;
	private Transform m_parent;
    // Use this for initialization
    void Start()
    {
		if(Camera.main)
		{
			m_camera = Camera.main.transform;
			m_parent = transform.parent;
			UpdateFix();
		}
    }

    // Update is called once per frame
    void Update()
    {
		UpdateFix();
    }
	void UpdateFix()
	{
		// Both are cached only in Start, so without a main camera or a parent at that moment the
		// object never turns.
		if(m_camera && m_parent)
		{
			transform.LookAt(m_camera.gameObject.transform.position, transform.parent.forward);
			if(freezeX || freezeY || freezeZ)
				transform.eulerAngles = new Vector3((freezeX) ? 0.0f : transform.eulerAngles.x, (freezeY) ? 0.0f : transform.eulerAngles.y, (freezeZ) ? 0.0f : transform.eulerAngles.z);
		}
	}
}
