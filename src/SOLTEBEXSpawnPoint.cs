using UnityEngine;

/// <summary>
/// Waypoint where zombies appear; they start toward its destination.
/// </summary>
public class SOLTEBEXSpawnPoint : SOLTEBEXWaypoint
{
}
