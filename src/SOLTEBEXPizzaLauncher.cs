/*
 * Fires pizza landmines and handles their expiry as an area blast. fireWeapon spawns a mine 0.8
 * units along the aim ray, registers this launcher as its delegate and passes on speed and
 * duration. When the mine reports expiry, each collider within the radius that carries an
 * IDamageReciever takes the weapon damage, with the pizza shop taking a scaled share. The effect
 * and the mine are then destroyed.
 */
using UnityEngine;

public class SOLTEBEXPizzaLauncher : SOLTEBEXWeapon, ILandmineDelegate
{
	[SerializeField]
	private GameObject _landmine;
	[SerializeField]
	private float _landmineSpeed = 8;
	[SerializeField]
	private float _landmineDuration = 5;
	[SerializeField]
	private AudioClip _explosionSound;
	[SerializeField]
	private GameObject _explosionParticle;
	[SerializeField]
	private float _explosionRadius = 3;

	void ILandmineDelegate.OnLandmineExpired( GameObject landmine )
	{
		audio.PlayOneShot( _explosionSound );
		Collider[] objectsInBlastRadius = Physics.OverlapSphere( landmine.transform.position, _explosionRadius );
		foreach( Collider c in objectsInBlastRadius )
		{
			IDamageReciever damageReciever = (IDamageReciever)c.gameObject.GetComponent( typeof( IDamageReciever ) );
			int damage = _damage;

			if( c.gameObject.tag == "PIZZA_SHOP" )
			{
				// For example, damage 40 with multiplier 0.5 gives 20; the int cast drops any
				// fraction.
				damage = (int)( _storeDamageMultiplier * _damage );
			}

			if( damageReciever != null )
			{
				damageReciever.OnRecieveDamage( damage );
			}
		}

		GameObject explosion = (GameObject)Instantiate( _explosionParticle, landmine.transform.position, Quaternion.identity );
		Destroy( explosion, 5 );
		Destroy( landmine );
	}

	protected override void fireWeapon( Ray ray )
	{		
		Quaternion rot = Quaternion.LookRotation( ray.direction );
		Vector3 forwardOffset = ray.direction * 0.8f;
		Vector3 landmineSpawn = gameObject.transform.position + forwardOffset;

		GameObject mine = (GameObject)Instantiate( _landmine, landmineSpawn, rot );

		SOLTEBEXPizzaLandmine zMine = mine.GetComponent<SOLTEBEXPizzaLandmine>();
		zMine.setDelegate( this );
		zMine.setDuration( _landmineDuration );
		zMine.setSpeed( _landmineSpeed );
	}
}
