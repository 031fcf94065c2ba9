/*
 * A waypoint-following zombie that walks toward targets, can be lured by landed pizzas, attacks
 * the pizza shop once it reaches it, and dies when its health runs out. Create spawns it, sets its
 * delegate and caches the mesh material used for the hit tint. Update runs only in play mode: it
 * fades the hit tint, calls attack at each _attackDelay interval while attacking, and steers
 * toward the pizza while hungry or eating until the pizza is close or gone. Damage arrives through
 * IDamageReciever, which plays hit effects and, at zero health, starts Die, which reports the
 * death to the delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum ZombieState
{
	ZombieIdle,
	// Walking is the same state as idle: both walk forward to the current target.
	ZombieWalking = ZombieIdle,
	ZombieHungry,
	ZombieEating,
	ZombieAttacking,
	ZombieDead
}

public interface IZombieDelegate
{
	void OnEndpointReached( SOLTEBEXZombie zombie );
	void OnZombieKilled( SOLTEBEXZombie zombie );
	void OnZombieAttack( SOLTEBEXZombie zombie );
}

[RequireComponent( typeof( AudioSource ) )]
public class SOLTEBEXZombie : SOLTEBEXWaypointFollower, IDamageReciever
{
	#region PROPERTIES
	#region PUBLIC
	[SerializeField]
	private int _health = 100;

	[SerializeField]
	private float _movementSpeed = 1;

	[SerializeField]
	private float _attackCounter = 0;

	[SerializeField]
	private int _attackDamage = 10;

	[SerializeField]
	protected float _attackDelay = 5;

	[SerializeField]
	private float _deathAnimationSpeed = 1;

	[SerializeField]
	private ZombieState _currState;

	[SerializeField]
	private List<AudioClip> _attackClips	= new List<AudioClip>();

	[SerializeField]
	private List<AudioClip> _hitClips		= new List<AudioClip>();

	[SerializeField]
	private List<AudioClip> _tauntClips		= new List<AudioClip>();

	[SerializeField]
	private List<AudioClip> _headShotClips	= new List<AudioClip>();


	#endregion

	#region READONLY
	#endregion

	#region PROTECTED
	protected IZombieDelegate _zombieDelegate;
	#endregion

	#region PRIVATE
	private GameObject _closestPizza;

	[SerializeField]
	private GameObject _meshObject;

	private Material _material;

	private float _hitTimer;
	private float _audioHitTimer;
	#endregion
	#endregion

	private static Vector3 spawnLocation = new Vector3( 0, 100, 0 );

	#region INTERFACES
	#region IDamageReciver
	void IDamageReciever.OnRecieveDamage( int damage )
	{
		// The tint restarts on every hit, even on a dead zombie, because it is set before the
		// health check.
		_hitTimer = 0.3f;

		// A zombie at or below zero ignores further damage, so Die starts only once.
		if( _health <= 0 )
			return;

		_health -= damage;

		// _hitClips must hold at least one clip: Random.Range(0, 0) returns 0, and indexing an
		// empty list throws.
		AudioClip hit = _hitClips[Random.Range( 0, _hitClips.Count )];

		// This timer blocks a new hit sound until the previous one has finished.
		if( _audioHitTimer <= 0 )
		{
			audio.PlayOneShot( hit );
			_audioHitTimer = hit.length;
		}

		SOLTEBEXZombieMotion zm = GetComponent<SOLTEBEXZombieMotion>();
		animation.CrossFade( zm.getHitClip().name );

		if( _health <= 0 )
		{
			AnimationClip deathClip = zm.getDeathClip();
			
			_currState = ZombieState.ZombieDead;
			

			float hitTime	= hit.length;
			float deathTime = deathClip.length;
			
			animation.CrossFade( deathClip.name );

			animation[deathClip.name].speed = _deathAnimationSpeed;

			// Die waits for the longer of the hit sound and the death clip, e.g. 2 s for a 0.5 s
			// sound and a 2 s clip; the clip length used is the unscaled one, not adjusted by
			// _deathAnimationSpeed.
			float max = Mathf.Max( hitTime, deathTime );
			StartCoroutine( Die( max ) );
			
		}
	}
	#endregion
	#endregion

	#region STATIC_FUNCTIONS
	public static SOLTEBEXZombie Create( GameObject prefab, IZombieDelegate zDelegate )
	{
		GameObject zombieObj = Instantiate( prefab, spawnLocation, Quaternion.identity ) as GameObject;

		zombieObj.name = "Zombie";
		zombieObj.tag  = "ZOMBIE";

		SOLTEBEXZombie zombie = zombieObj.GetComponent<SOLTEBEXZombie>();

		zombie.setDelegate( zDelegate );
		// Update tints _material on hits, and _material is set only here, so zombies need to be
		// made through Create.
		zombie._material = zombie._meshObject.GetComponent<SkinnedMeshRenderer>().material;

		return zombie;
	}
	#endregion

	private void Update()
	{
		if( SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.play )
		{
			return;
		}

		if( _audioHitTimer > 0 )
		{
			_audioHitTimer -= Time.deltaTime;
		}

		_hitTimer -= Time.deltaTime;
		// _hitTimer falls from 0.3 to 0, fading the tint from red back to white; at 0.15 the
		// colour is halfway.
		if( _hitTimer >= 0 )
		{
			_material.SetColor( "_Mcolor", Color.Lerp( Color.white, Color.red, _hitTimer / 0.3f ) );
		}


		// A dead zombie still finishes the tint fade but does nothing else.
		if( _currState == ZombieState.ZombieDead )
			return;

		if( _currState == ZombieState.ZombieAttacking )
		{
			_attackCounter += Time.deltaTime;

			// _attackCounter keeps its current value when attacking begins, so with the default
			// delay of 5 and a start at 0 the first attack comes after 5 s.
			if( _attackCounter >= _attackDelay )
			{
				attack();
				_attackCounter = 0;
			}
		}
		else if( _currState == ZombieState.ZombieHungry || _currState == ZombieState.ZombieEating )
		{
			// Unity's null check makes a destroyed pizza read as gone, and the zombie then heads
			// back to the pizza store.
			if( _closestPizza.gameObject == null )
			{
				_closestPizza = null;
				_currState = ZombieState.ZombieWalking;
				setEndPoint( SOLTEBEXPizzaStore.GetShared().transform.position );
			}
			else
			{

				setEndPoint( _closestPizza.transform.position );

				// Within 1 unit the state becomes eating; nothing here switches it back to hungry
				// while the pizza exists.
				if( Vector3.Distance( _closestPizza.transform.position, transform.position ) <= 1 )
				{
					_currState = ZombieState.ZombieEating;
				}
			}
		}

	}

	#region TILE_EVENTS
	public void endpointReached()
	{
		_zombieDelegate.OnEndpointReached( this );
	}
	#endregion

	#region METHODS
	public virtual void attack()
	{
		AudioClip attack = _attackClips[Random.Range( 0, _attackClips.Count )];
		audio.PlayOneShot( attack );

		_zombieDelegate.OnZombieAttack( this );
	}

	public void eatPizza( GameObject pizza )
	{
		// Only state and target are set here; Update turns them into steering on the next frame.
		_currState = ZombieState.ZombieHungry;
		_closestPizza = pizza;
	}

	public bool isDistracted()
	{
		return ( _currState == ZombieState.ZombieHungry ||
				_currState == ZombieState.ZombieEating );
	}

	public virtual IEnumerator Die( float delay )
	{
		yield return new WaitForSeconds( delay );

		_zombieDelegate.OnZombieKilled( this );
	}

	private void OnTriggerEnter( Collider other )
	{
		// Touching the pizza shop trigger notifies the delegate first, then switches to attacking,
		// which Update drives from then on.
		if( other.gameObject.CompareTag( "PIZZA_SHOP" ) )
		{
			endpointReached();
			_currState = ZombieState.ZombieAttacking;
		}
	}

	public void headShot()
	{
		if( _headShotClips.Count <= 0 )
		{
			return;
		}
		AudioClip clip = _headShotClips[Random.Range( 0, _headShotClips.Count )];

		audio.PlayOneShot( clip );
	}

	#endregion

	#region GETTERS

	public ZombieState getCurrState()
	{
		return _currState;
	}

	public float getHealth()
	{
		return _health;
	}

	public int getAttackDamage()
	{
		return _attackDamage;
	}

	public float getMovementSpeed()
	{
		return _movementSpeed;
	}
	#endregion

	#region SETTERS
	public void setDelegate( IZombieDelegate zombieDelegate )
	{
		// A delegate can be set only once; later calls log an error and keep the first one.
		if( _zombieDelegate != null )
		{
			Debug.LogError( "Zombie Delegate has already been set!" );
			return;
		}

		_zombieDelegate = zombieDelegate;
	}

	public void setEndPoint( Vector3 endpoint )
	{
		// The target keeps the zombie's own height, so LookAt turns it only about the vertical
		// axis, without tilting.
		Vector3 dest = new Vector3( endpoint.x, gameObject.transform.position.y, endpoint.z );

		transform.LookAt( dest );
		_currentTarget = dest;
	}

	public void instantDeath()
	{
		( (IDamageReciever)this ).OnRecieveDamage( _health );
	}

	#endregion

	public void playTaunt()
	{
		if( _tauntClips.Count <= 0 )
		{
			return;
		}

		AudioClip clip = _tauntClips[Random.Range( 0, _tauntClips.Count )];

		audio.PlayOneShot( clip );
	}

	public override void waypointReached( SOLTEBEXWaypoint waypoint )
	{
		// Each waypoint hands over its destination, which becomes the next end point.
		setEndPoint( waypoint.getDestination().position );
	}

	public void pause()
	{
		animation.Stop();
	}

	public void findStore()
	{
		// Leaving the hungry and eating states stops the pizza steering in Update; the current
		// target is left unchanged.
		_currState = ZombieState.ZombieWalking;
	}
}
