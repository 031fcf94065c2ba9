/*
 * Spawns ammo-box objects now and then at fixed spawn points taken from this object's child
 * transforms, and plays the reload sound when a weapon uses up a box. Start builds two parallel
 * lists with one position and one slot per child; a null slot means the point is free. During
 * play, Update counts down a timer and calls spawnRandomAmmoBox, which fills one free slot unless
 * the cap on boxes is reached. The static instance is set only in Awake, so getShared returns null
 * to any caller that runs before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmmoBoxManager : MonoBehaviour
{
	#region PROPERTIES
	#region PUBLIC
	[SerializeField]
	private float	_spawnTime		= 2;

	[SerializeField]
	private float	_timer;

	[SerializeField]
	private int		_maxAmmoBoxOnField	= 2;

	[SerializeField]
	private int		_ammoboxLifespan	= 2;

	[SerializeField]
	private GameObject _ammoBoxPrefab;

	[SerializeField]
	private AudioClip _reloadClip;

	#endregion

	#region READONLY
	#endregion

	#region PROTECTED
	#endregion

	#region PRIVATE
	

	private List<Vector3> _spawnPositions;
	private List<AmmoBox> _ammoBoxlist;

	private GameObject ammoBoxSpawnPointHolder;

	private AudioSource _audioSource;

	#endregion

	#endregion

	#region	SINGLETON
	//---------------------------

	#region	PRIVATE
	private static AmmoBoxManager _singelton = null;
	#endregion
	
	#region PUBLIC
	public void Awake()
	{
		if( _singelton != null )
		{
			Debug.Log( "There can only be a single instance of the AmmoBoxManager!" );
		}
		else
		{
			_singelton = this;
		}
	}

	public static AmmoBoxManager getShared()
	{
		return _singelton;
	}
	#endregion

	//---------------------------
	#endregion

	#region PUBLIC

	public void changeSpawnTime( float time )
	{
		_spawnTime = time;
	}

	public void playReloadAudio()
	{
		if( _reloadClip != null )
		{
			_audioSource.PlayOneShot( _reloadClip );
		}
	}

	private void Start()
	{
		_ammoBoxlist = new List<AmmoBox>();
		_spawnPositions = new List<Vector3>();

		// The first spawn attempt waits one full interval after Start.
		_timer = _spawnTime;

		initSpawnPoints();

		_audioSource = gameObject.AddComponent<AudioSource>();
	}

	private void initSpawnPoints()
	{
		ammoBoxSpawnPointHolder = this.gameObject;

		Transform[] trans = ammoBoxSpawnPointHolder.GetComponentsInChildren<Transform>();

		// The loop starts at 1 to skip the holder's own transform, which GetComponentsInChildren
		// returns at index 0 along with the children.
		for( int i = 1; i < trans.Length; i++ )
		{
			_spawnPositions.Add( trans[i].position );
			// Each position gets a matching null slot, so both lists keep the same length and
			// share indices.
			_ammoBoxlist.Add( null );
		}
	}

	private void Update()
	{
		if( SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.play )
		{
			return;
		}
		if( Application.loadedLevel == 4)
			return;

		_timer -= Time.deltaTime;

		if( _timer <= 0 )
		{
			spawnRandomAmmoBox();
			// The timer resets even when no box could be placed, so the next attempt waits a full
			// interval.
			_timer = _spawnTime;
		}
	}

	public Transform spawnRandomAmmoBox()
	{
		int count = 0;
		int spawnIndex = Random.Range( 0, _ammoBoxlist.Count );

		for( int i = 0; i < _ammoBoxlist.Count; i++ )
		{
			// A slot counts as taken while its AmmoBox is alive; Unity's overloaded null
			// comparison makes a destroyed box read as null, which frees its slot.
			if( _ammoBoxlist[i] != null )
			{
				count++;
			}
		}

		if( count >= _maxAmmoBoxOnField )
		{
			return null;
		}

		// Probing starts at the random index and wraps around: with 4 slots and spawnIndex 2 the
		// order is 2, 3, 0, 1, and the first free slot gets the box.
		for( int i = 0; i < _ammoBoxlist.Count; i++ )
		{
			int index = spawnIndex + i;
			if( index >= _ammoBoxlist.Count )
			{
				index %= _ammoBoxlist.Count;
			}

			if( _ammoBoxlist[index] == null )
			{
				GameObject ammoBox = (GameObject)Instantiate( _ammoBoxPrefab );
				ammoBox.name = "ammoBox";

				ammoBox.transform.parent = ammoBoxSpawnPointHolder.transform;
				ammoBox.transform.position = _spawnPositions[index];
				// The AmmoBox component is added at runtime and then read back to fill the slot.
				ammoBox.AddComponent<AmmoBox>();

				_ammoBoxlist[index] = ammoBox.GetComponent<AmmoBox>();
				i = _ammoBoxlist.Count;

				return ammoBox.transform;
			}
		}

		return null;
	}
	#endregion

	public float ammoboxLifespan
	{
		get
		{
			return _ammoboxLifespan;
		}
	}
}
