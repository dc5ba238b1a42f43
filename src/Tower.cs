/*
 * A stationary actor that turns its mesh toward a look direction. LookAtObject stores the
 * direction, UpdateLookAt slerps toward it until the rotations match, and MoveToActor does
 * nothing.
 */
using UnityEngine;

public class Tower : Actor
{
	public override void LookAtObject (Vector3 target)
	{
		m_isNeedLookDirection = true;
		m_lookDirection = target;
	}

	public override void UpdateLookAt()
	{
		// rotate object towards walking direction
		if(m_isNeedLookDirection && m_meshObject != null)
		{
			// The stored vector is used as a direction, not a world position.
			Quaternion rot = Quaternion.LookRotation(m_lookDirection);
			m_meshObject.transform.rotation = Quaternion.Slerp(m_meshObject.transform.rotation, 
			                                                   rot, 
			                                                   Global.RotationSpeed * Time.deltaTime);

			if(m_meshObject.transform.rotation == rot)
				m_isNeedLookDirection = false;
		}
	}

	public override void MoveToActor (GameObject target)
	{
	}
}
