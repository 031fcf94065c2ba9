using UnityEngine;

/// <summary>
/// Drives from waypoint to waypoint at a steady speed, starting toward the destination of the
/// waypoint it starts at.
/// </summary>
public class SOLTEBEXDeliveryTruck : SOLTEBEXWaypointFollower
{
	[SerializeField]
	private float _speed = 1;

	[SerializeField]
	private SOLTEBEXWaypoint _startWaypoint;

	private void Start()
	{
		waypointReached( _startWaypoint );
	}

	private void Update()
	{
		if( SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.play )
		{
			return;
		}

		updateDirection();

		transform.position += transform.forward * ( _speed * Time.deltaTime ) + responseVector * Time.deltaTime;
		// The soft collision push is used for one frame only, as for zombies.
		responseVector = Vector3.zero;
	}
}
