/*
 * A thrown pizza moves forward until it collides with something. Buildings and the pizza shop make
 * it expire at once; any other collision lands it upright. Once landed, it lures zombies that
 * enter or stay in its trigger, and it expires when its duration runs out. Expiry is reported to
 * the delegate, which destroys the mine, so setDelegate must be called before the first collision
 * or timeout.
 */
using UnityEngine;

public interface ILandmineDelegate
{
	void OnLandmineExpired( GameObject landmine );
}

public class SOLTEBEXPizzaLandmine : MonoBehaviour
{
	[SerializeField]
	private float _timer;
	[SerializeField]
	private float _speed;
	[SerializeField]
	private float _duration;
	[SerializeField]
	private bool _landed;

	private ILandmineDelegate _delegate;

	private void Update()
	{
		if( _landed )
		{
			// The timer counts up only after landing, so flight time does not count toward the
			// duration.
			_timer += Time.deltaTime;
			if( _timer >= _duration )
			{
				_delegate.OnLandmineExpired( this.gameObject );
				// Clamping keeps the timer at the duration, so if the mine is not gone the
				// callback repeats on every later frame.
				_timer = _duration;
			}
		}
		else
		{
			float dist = Time.deltaTime * _speed;
			transform.position += transform.forward * dist;
		}
	}

	private void OnCollisionEnter( Collision collision )
	{
		if( collision.gameObject.tag == "BUILDING" ||
			collision.gameObject.tag == "PIZZA_SHOP" )
		{
			_delegate.OnLandmineExpired( this.gameObject );
		}
		else
		{
			_landed = true;
			transform.rotation = Quaternion.identity;
		}
	}

	private void OnTriggerEnter( Collider collider )
	{
		SOLTEBEXZombie zombie = collider.gameObject.GetComponent<SOLTEBEXZombie>();
		if( zombie )
		{
			attractZombie( zombie );
		}
	}

	/// <summary>
	/// Stay also attracts, so a zombie that was already inside the trigger when the mine landed is
	/// lured too.
	/// </summary>
	private void OnTriggerStay( Collider collider )
	{
		SOLTEBEXZombie zombie = collider.gameObject.GetComponent<SOLTEBEXZombie>();
		if( zombie )
		{
			attractZombie( zombie );
		}
	}

	private void attractZombie( SOLTEBEXZombie zombie )
	{
		// Only a landed mine lures, and a zombie that is already hungry or eating keeps its
		// current pizza.
		if( _landed && !zombie.isDistracted() )
		{
			zombie.eatPizza( this.gameObject );
			Debug.Log( "ZOMBIE ATTRACTED" );
		}
	}

	public void setDelegate( ILandmineDelegate lDelegate )
	{
		_delegate = lDelegate;
	}

	public void setSpeed( float speed )
	{
		_speed = speed;
	}

	public void setDuration( float duration )
	{
		_duration = duration;
	}
}
