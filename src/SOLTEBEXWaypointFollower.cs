using UnityEngine;

/// <summary>
/// Base of everything that walks or drives from waypoint to waypoint; SoftCollisions reads and
/// writes radius, position and responseVector.
/// </summary>
public class SOLTEBEXWaypointFollower : MonoBehaviour
{
	public float radius;
	public Vector3 position;
	public Vector3 responseVector;

	protected Vector3 _currentTarget;

	public void updateDirection()
	{
		// Keeps its own height so it only turns in the horizontal plane.
		Vector3 target = new Vector3( _currentTarget.x, transform.position.y, _currentTarget.z );

		if( target != transform.position )
		{
			transform.LookAt( target );
		}
	}

	public virtual void waypointReached( SOLTEBEXWaypoint waypoint )
	{
		_currentTarget = waypoint.getDestination().position;
	}
}
