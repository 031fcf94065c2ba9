/*
 * Runs the zombie waves: it spawns zombies at a fixed cooldown up to a per-wave quota, raises that
 * quota and the wave length each time the wave timer runs out, and keeps every live zombie in
 * _allZombies. Each frame Update also makes a random zombie taunt and runs soft collisions, first
 * among zombies and then among delivery trucks. Zombies report back through IZombieDelegate, so a
 * kill removes and destroys them here and an attack damages the pizza store and refreshes the
 * health bar. Other scripts reach the one instance through GetShared, which is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SOLTEBEXZombieController : MonoBehaviour, IZombieDelegate
{
	[SerializeField]
	private GameObject[] _zombiePrefabs;
	
	[SerializeField]
	private float _startDelay = 2f;
	[SerializeField]
	private float _spawnCooldown = 1f;
	[SerializeField]
	private float _waveTime = 20f;
	[SerializeField]
	private float _waveTimeExtra = 3f;
	/// <summary>
	/// Counts down to the next spawn attempt and is reset to _spawnCooldown whether or not the
	/// attempt succeeds.
	/// </summary>
	private float _spawnTimer;
	/// <summary>
	/// Zombies spawned so far in the current wave; reset to zero when a wave ends.
	/// </summary>
	private int _currentSpawnCount;
	private float _waveTimer;
	private float _tauntTimer; //This is for funny taunts
	
	/// <summary>
	/// Entries can be destroyed objects, so every loop over this list checks for null.
	/// </summary>
	private List<SOLTEBEXZombie> _allZombies = new List<SOLTEBEXZombie>();
	
	[SerializeField]
	private List<List<AudioClip>> _spawnClips = new List<List<AudioClip>>();
	
	private List<SOLTEBEXWaypointFollower> followerList = new List<SOLTEBEXWaypointFollower>();	//List of zombies and datram to soft collision
	
	[SerializeField]
	private List<AudioClip> _slowSpawnClips = new List<AudioClip>(); //index 0
	[SerializeField]
	private List<AudioClip> _fastSpawnClips = new List<AudioClip>(); //index 1
	[SerializeField]
	private List<AudioClip> _uniSpawnClips = new List<AudioClip>(); //index 2
	[SerializeField]
	private List<AudioClip> _demoSpawnClips = new List<AudioClip>(); //index 3
	
	/// <summary>
	/// Acts as the per-wave spawn quota: it starts here and grows at each new wave.
	/// </summary>
	[SerializeField] private int _initialSpawnCount = 2;
	[SerializeField] private int _increaseZombieMin = 1;
	[SerializeField] private int _increaseZombieMax = 2;
	[SerializeField] private bool _spawnSlowZombie = true;
	[SerializeField] private bool _spawnFastZombie = true;
	[SerializeField] private bool _spawnUnicycleZombie = true;
	[SerializeField] private bool _spawnDemoZombie = true;
	
	//Chances for each zombie to spawn, relative to the sum of all enabled chances.
	[SerializeField] private float _SlowZombieSpawnPercent = 0.25f; // 25% of the time
	[SerializeField] private float _FastZombieSpawnPercent = 0.25f; // 25% of the time
	[SerializeField] private float _UnicycleZombieSpawnPercent = 0.25f; // 25% of the time
	[SerializeField] private float _DemoZombieSpawnPercent = 0.25f; // 25% of the time
	
	/// <summary>
	/// Holds only the enabled zombie types, each with its prefab index and weight; spawnZombie
	/// needs at least one entry.
	/// </summary>
	private List<spawnInfo> _spawnList = new List<spawnInfo>();
	
	[SerializeField] private int _tauntTime = 5; //The interval between each taunt
	
	private static SOLTEBEXZombieController _shared = null;
	
	void IZombieDelegate.OnEndpointReached(SOLTEBEXZombie zombie)
	{
	}
	
	void IZombieDelegate.OnZombieKilled(SOLTEBEXZombie zombie)
	{
		_allZombies.Remove(zombie);
		Destroy(zombie.gameObject);
		SOLTEBEXGameManager.GetShared().OnZombieKilled();
	}
	
	void IZombieDelegate.OnZombieAttack(SOLTEBEXZombie zombie)
	{
		SOLTEBEXPizzaStore.GetShared().takeDamage(zombie.getAttackDamage());
		SOLTEBEXWeaponPanel.shared.setHealthBar(SOLTEBEXPizzaStore.GetShared().getHealth(), SOLTEBEXPizzaStore.GetShared().getInitialHealth());
	}
	
	public static SOLTEBEXZombieController GetShared()
	{
		return _shared;
	}
	
	void Awake ()
	{
		// A second instance only logs an error and leaves the first one as the shared instance.
		if(_shared != null)
		{
			Debug.LogError("There can only be a single instance of the zombie controller!");
		}
		else
		{
			_shared = this;
		}
	}
	
	public void setIncreaseZombieMax(int max)
	{
		_increaseZombieMax = max;
	}

	// Use this for initialization
	void Start ()
	{
		_currentSpawnCount = _initialSpawnCount;
		_waveTimer = _startDelay;
		_spawnTimer = _spawnCooldown;
		_tauntTimer = _tauntTime;
		
		//Add to list here
		
		_spawnClips.Add(_slowSpawnClips);
		_spawnClips.Add(_fastSpawnClips);
		_spawnClips.Add(_uniSpawnClips);
		_spawnClips.Add(_demoSpawnClips);
		
		if(_spawnSlowZombie)
			_spawnList.Add(new spawnInfo(0, _SlowZombieSpawnPercent));
		if(_spawnFastZombie)
			_spawnList.Add(new spawnInfo(1, _FastZombieSpawnPercent));
		if(_spawnUnicycleZombie)
			_spawnList.Add(new spawnInfo(2, _UnicycleZombieSpawnPercent));
		if(_spawnDemoZombie)
			_spawnList.Add(new spawnInfo(3, _DemoZombieSpawnPercent));
	}
	
	public void KillAllZombies()
	{
		//Just destroy immediately, don't change the rest of the logic.
		for(int i = _allZombies.Count - 1; i >= 0; i--)
		{
			SOLTEBEXZombie zombie = _allZombies[i];
			if(zombie != null)
			{
				zombie.instantDeath();
			}
		}
	}
	
	public void stopAllZombiesAttacking()
	{
		for(int i = _allZombies.Count - 1; i >= 0; i--)
		{
			SOLTEBEXZombie zombie = _allZombies[i];
			if(zombie != null)
			{
				zombie.findStore();
			}
		}
	}
	
	public void RemoveAllZombies()
	{
		for(int i = _allZombies.Count - 1; i >= 0; i--)
		{
			SOLTEBEXZombie zombie = _allZombies[i];
			if(zombie != null)
			{
				Destroy(zombie.gameObject);
			}
		}
		
		// The zombies are destroyed without the game manager being told of any kill.
		_allZombies.Clear();
	}

	// Update is called once per frame
	void Update ()
	{
		// No spawning, taunts or collisions run while level 4 is loaded, outside play mode or
		// after game over.
		if(Application.loadedLevel == 4)
		{
			return;
		}
		
		if(SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.play)
		{
			return;
		}

		if(SOLTEBEXGameManager.GetShared().isGameOver())
		{
			return;
		}

		_tauntTimer -= Time.deltaTime;
		if(_tauntTimer <= 0f)
		{
			playTaunt();
			_tauntTimer = _tauntTime;
		}
		
		_waveTimer -= Time.deltaTime;
		// With the defaults, the first wave ends after the 2 second start delay; the quota of 2
		// then grows by 1 or 2 and the next wave lasts 23 seconds, then 26, and so on.
		if(_waveTimer <= 0f)
		{
			_currentSpawnCount = 0;
			
			// The integer Random.Range excludes its upper bound, so adding 1 makes
			// _increaseZombieMax a possible result.
			_initialSpawnCount += Random.Range(_increaseZombieMin, _increaseZombieMax + 1);
			_waveTime += _waveTimeExtra;
			
			_waveTimer = _waveTime;
			
			Debug.Log("Next Wave");
		}
		
		_spawnTimer -= Time.deltaTime;
		if(_spawnTimer <= 0f)
		{
			_spawnTimer = _spawnCooldown;
			
			if(_currentSpawnCount < _initialSpawnCount)
			{
				// A failed spawn is not counted, so it is retried after another full cooldown.
				if(spawnZombie())
				{
					_currentSpawnCount++;
				}
			}
		}
		
		softCollisions();
	}
	
	/// <summary>
	/// Refreshes radius and position on each follower before every pass; trucks get their own pass
	/// so zombies and trucks never push each other.
	/// </summary>
	private void softCollisions()
	{
		followerList.Clear();
		
		for(int i = 0; i < _allZombies.Count; i++)
		{
			if(_allZombies[i]!=null)
			{
				followerList.Add(_allZombies[i]);
				// SOLTEBEXZombie is stored as a SOLTEBEXWaypointFollower, so SoftCollisions sees
				// only the position, radius and response vector set here.
				followerList[followerList.Count-1].radius = 0.6f;
				followerList[followerList.Count-1].position = _allZombies[i].transform.position;
			}
		}
		SoftCollisions.doSoftCollision(followerList.ToArray());
		
		followerList.Clear();
		SOLTEBEXDeliveryTruckController dtruckCheck = SOLTEBEXDeliveryTruckController.GetShared();
		if(dtruckCheck!=null)
		{
			//Do the same thing for delivery trucks at the same time as cones group
			List<SOLTEBEXDeliveryTruck> listtruck = dtruckCheck.getTrucks();
			for(int i = 0; i < listtruck.Count; i++)
			{
				followerList.Add(listtruck[i]);
				followerList[followerList.Count-1].radius = 0.7f;
				followerList[followerList.Count-1].position = listtruck[i].transform.position;
			}
			SoftCollisions.doSoftCollision(followerList.ToArray());
		}
	}
	
	public bool spawnZombie()
	{
		SOLTEBEXSpawnPoint spawnpoint = SOLTEBEXSpawnController.GetShared().getSpawnPoint();
		if(!spawnpoint)
		{
			return false;
		}
		
		// Weighted pick: with four weights of 0.25 and pickedNum 0.6, the loop first finds
		// pickedNum < pointer at i = 3, when pointer is 0.75, and picks index 2.
		float intervalSum = _spawnList[0].percent;
		
		for(int i = 1; i < _spawnList.Count; i++)
		{
			intervalSum += _spawnList[i].percent;
		}
		
		float pickedNum = Random.Range (0f, intervalSum);
		float pointer = 0f;
		// If no cumulative boundary exceeds pickedNum, including when it equals the full sum, the
		// last enabled type is used.
		int spawnIndex = _spawnList.Count - 1;
		
		for(int i = 0; i < _spawnList.Count; i++)
		{
			if(pickedNum < pointer)
			{
				spawnIndex = i - 1;
				break;
			}
			
			pointer += _spawnList[i].percent;
		}
		
		int zombieIndex = _spawnList[spawnIndex].index;
		
		SOLTEBEXZombie zombie = SOLTEBEXZombie.Create(_zombiePrefabs[zombieIndex], this);
		
		// The zombie is parented to the controller and walks from the spawn point toward that
		// spawn point's destination.
		zombie.transform.parent = this.gameObject.transform;
		zombie.transform.position = spawnpoint.transform.position;
		zombie.setEndPoint(spawnpoint.getDestination().position);
		
		_allZombies.Add(zombie);
		
		List<AudioClip> spawnClipList = _spawnClips[zombieIndex];
		
		// The clip list for the picked type must not be empty, or this index is out of range.
		AudioClip spawnClip = spawnClipList[Random.Range(0, spawnClipList.Count)];
		
		audio.PlayOneShot(spawnClip);
		
		return true;
	}
	
	public void pauseZombies()
	{
		for(int i = _allZombies.Count - 1; i >= 0; i--)
		{
			SOLTEBEXZombie zombie = _allZombies[i];
			if(zombie != null)
			{
				zombie.pause();
			}
		}
	}
	
	public void playTaunt()
	{
		//Just pick a random zombie to taunt
		if (_allZombies.Count <= 0)
			return;
		
		// If the picked entry is null, no zombie taunts until the next interval.
		SOLTEBEXZombie zombie = _allZombies[Random.Range(0, _allZombies.Count)];
		if(zombie != null)
		{
			zombie.playTaunt();
		}
	}
	
	public int getZombieCount()
	{
		return _allZombies.Count;
	}
}
