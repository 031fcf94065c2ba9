using UnityEngine;

/// <summary>
/// Trigger that sends a follower entering it on to its destination.
/// </summary>
public class SOLTEBEXWaypoint : MonoBehaviour
{
	[SerializeField]
	private Transform _destination;

	private void OnTriggerEnter( Collider other )
	{
		SOLTEBEXWaypointFollower follower = other.gameObject.GetComponent<SOLTEBEXWaypointFollower>();

		if( follower != null )
		{
			follower.waypointReached( this );
		}
	}

	public Transform getDestination()
	{
		return _destination;
	}
}
