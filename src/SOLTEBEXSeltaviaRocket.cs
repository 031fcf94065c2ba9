/*
 * A rocket flies straight along its forward axis at a fixed speed. On touching any trigger except
 * another rocket, it reports the hit once to its delegate, which handles the blast and destroys
 * the rocket.
 */
using UnityEngine;

public interface IRocketDelegate
{
	void onRocketHit( GameObject rocket );
}

public class SOLTEBEXSeltaviaRocket : MonoBehaviour
{
	private IRocketDelegate _delegate;

	[SerializeField]
	private float _speed = 10;

	private void Update()
	{
		float dist = Time.deltaTime * _speed;
		transform.position += transform.forward * dist;
	}

	private void OnTriggerEnter( Collider collider )
	{

		// Contact with a rocket of the same name is ignored, so a volley does not set itself off.
		if( collider.gameObject.name == "SeltaviaRocket" )
		{
			return;
		}

		// A rocket whose delegate was never set flies on without exploding.
		if( _delegate != null )
		{
			_delegate.onRocketHit( this.gameObject );
			// The rocket explodes once, though its destruction waits for the frame's end.
			_delegate = null;
		}
	}

	public void setDelegate( IRocketDelegate rDelegate )
	{
		_delegate = rDelegate;
	}
}
