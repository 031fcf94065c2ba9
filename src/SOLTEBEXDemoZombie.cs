/*
 * A zombie variant that explodes. Its attack waits through most of the attack animation, deals one
 * normal attack, spawns an explosion effect, removes itself and reports the kill. Its death does
 * the same after part of the death animation.
 */
using UnityEngine;
using System.Collections;

public class SOLTEBEXDemoZombie : SOLTEBEXZombie
{
	[SerializeField]
	private GameObject _explosionParticle;

	public override void attack()
	{
		Debug.Log( "DEMO ATTACK" );
		StartCoroutine( explodeZombie() );
		// This large delay keeps the base Update from calling attack again before the coroutine
		// destroys the zombie.
		_attackDelay = 10000;
	}

	private IEnumerator explodeZombie()
	{
		SOLTEBEXZombieMotion zm = GetComponent<SOLTEBEXZombieMotion>();

		// Waits 70% of the attack clip, e.g. 0.7 s for a 1 s clip.
		yield return new WaitForSeconds( zm.getAttackClip().length * 0.7f );

		base.attack();

		GameObject explosion = (GameObject)Instantiate( _explosionParticle, transform.position, Quaternion.identity );
		Destroy( explosion, 5 );
		Destroy( gameObject );
		_zombieDelegate.OnZombieKilled( this );
	}

	public override IEnumerator Die( float delay )
	{
		SOLTEBEXZombieMotion zm = GetComponent<SOLTEBEXZombieMotion>();

		yield return new WaitForSeconds( zm.getDeathClip().length * 0.6f );
		GameObject explosion = (GameObject)Instantiate( _explosionParticle, transform.position, Quaternion.identity );
		Destroy( explosion, 5 );
		Destroy( gameObject );
		_zombieDelegate.OnZombieKilled( this );
	}
}
