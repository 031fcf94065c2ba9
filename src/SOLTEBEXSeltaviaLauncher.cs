/*
 * Fires a volley of three rockets that explode on contact. fireWeapon runs the base recoil and
 * muzzle flash, then spawns rockets offset sideways and upward from a point 0.8 units along the
 * aim. Each rocket is parented to the image target and given this launcher as its delegate. Each
 * hit calls back here to damage every IDamageReciever within the blast radius, scaled for the
 * pizza shop, and to destroy that rocket.
 */
using UnityEngine;

public class SOLTEBEXSeltaviaLauncher : SOLTEBEXWeapon, IRocketDelegate
{
	[SerializeField]
	private GameObject _rocket;
	[SerializeField]
	private AudioClip _explosionSound;
	[SerializeField]
	private GameObject _explosionParticle;
	[SerializeField]
	private float _explosionRadius = 3;

	void IRocketDelegate.onRocketHit( GameObject rocket )
	{
		audio.PlayOneShot( _explosionSound );
		Collider[] objectsInBlastRadius = Physics.OverlapSphere( rocket.transform.position, _explosionRadius );
		foreach( Collider c in objectsInBlastRadius )
		{
			IDamageReciever damageReciever = (IDamageReciever)c.gameObject.GetComponent( typeof( IDamageReciever ) );
			int damage = _damage;

			if( c.gameObject.tag == "PIZZA_SHOP" )
			{
				damage = (int)( _storeDamageMultiplier * _damage );
			}

			if( damageReciever != null )
			{
				damageReciever.OnRecieveDamage( damage );
			}
		}

		GameObject explosion = (GameObject)Instantiate( _explosionParticle, rocket.transform.position, Quaternion.identity );
		Destroy( explosion, 5 );
		Destroy( rocket );
	}

	protected override void fireWeapon( Ray ray )
	{
		base.fireWeapon( ray );

		Quaternion rot = Quaternion.LookRotation( ray.direction );
		Vector3 forwardOffset = ray.direction * 0.8f;
		Vector3 rocketSpawn = gameObject.transform.position + forwardOffset;

		GameObject imageTarget = SOLTEBEXGameManager.GetShared().getImageTarget();

		for( int i = 0; i < 3; i++ )
		{
			// (1 - i) gives +1, 0 and -1, so the rockets sit 0.15 units right, centred and 0.15
			// units left, and all are raised 0.2 units.
			Vector3 dif = rocketSpawn + gameObject.transform.right * ( 1 - i ) * 0.15f;
			dif += gameObject.transform.up * 0.2f;

			GameObject rocket = (GameObject)Instantiate( _rocket, dif, rot );
			// Rockets check this name to ignore one another, since a volley spawns them close
			// together.
			rocket.name = "SeltaviaRocket";
			rocket.transform.parent = imageTarget.transform;

			SOLTEBEXSeltaviaRocket rocketComponent = rocket.GetComponent<SOLTEBEXSeltaviaRocket>();
			rocketComponent.setDelegate( this );
		}
	}
}
