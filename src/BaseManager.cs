using UnityEngine;

/// <summary>
/// Common base for per-character managers. It holds the owner references and the hooks for reset,
/// suspend and resume, which subclasses override.
/// </summary>
public class BaseManager : MonoBehaviour {

	[HideInInspector]
	public Actor m_actor;

	[HideInInspector]
	public NpcBase m_npcBase;

	/// <summary>
	/// Subclasses read this flag to skip speed changes and completion handling while paused.
	/// </summary>
	[HideInInspector]
	public bool m_isSuspended = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void Reset()
	{
	}

	public virtual void Suspend()
	{
		
	}

	public virtual void Resume()
	{

	}
}
