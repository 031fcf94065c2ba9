/*
 * Singleton that returns a random SOLTEBEXSpawnPoint under its object, searched afresh on each
 * call, or null when there is none.
 */
using UnityEngine;

/// <summary>
/// Holds the spawn points as its children.
/// </summary>
public class SOLTEBEXSpawnController : MonoBehaviour
{
	private static SOLTEBEXSpawnController _shared = null;

	public static SOLTEBEXSpawnController GetShared()
	{
		return _shared;
	}

	private void Awake()
	{
		_shared = this;
	}

	public SOLTEBEXSpawnPoint getSpawnPoint()
	{
		SOLTEBEXSpawnPoint[] spawnPoints = GetComponentsInChildren<SOLTEBEXSpawnPoint>();

		if( spawnPoints.Length == 0 )
		{
			return null;
		}

		// The integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1.
		return spawnPoints[Random.Range( 0, spawnPoints.Length )];
	}
}
