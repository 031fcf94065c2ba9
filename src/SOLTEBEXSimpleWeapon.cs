/*
 * A hitscan weapon. After the base recoil and flash, it casts first against layer 13 looking for a
 * head collider; a head hit plays the head-shot sound, deals 1000 damage and ends the shot.
 * Otherwise it casts again against the wider mask, leaves a decal on GROUND hits and damages any
 * IDamageReciever it struck, with reduced damage on the pizza shop.
 */
using UnityEngine;

public class SOLTEBEXSimpleWeapon : SOLTEBEXWeapon
{
	[SerializeField]
	private ParticleSystem _particleSystem;

	protected override void fireWeapon( Ray ray )
	{
		base.fireWeapon( ray );

		_particleSystem.Emit( 1 );
		Debug.DrawLine( ray.origin, ray.direction, Color.red );

		RaycastHit hit;
		IDamageReciever damageReciever = null;
		// 1 << 13 limits this cast to layer 13, within 500 units.
		if( Physics.Raycast( ray, out hit, 500, 1 << 13 ) )
		{			
			SOLTEBEXHead head = hit.collider.gameObject.GetComponent<SOLTEBEXHead>();

			if( head != null )
			{				
				SOLTEBEXZombie zombie = head.getZombie();
				zombie.headShot();

				damageReciever = zombie;
				if( damageReciever != null )
				{
					Debug.Log( "Head Shot" );
					damageReciever.OnRecieveDamage( 1000 );
					return;
				}
			}
		}

		// For simplicity I am using a hard-coded distance.
		int ignoreZombieLayerMask = -5;
		// -5 has every bit set except bit 2, so this cast skips only layer 2.
		if( Physics.Raycast( ray, out hit, 10000, ignoreZombieLayerMask ) )
		{
			
			if( hit.transform.tag == "GROUND" )
			{
				GameObject bulletHole = (GameObject)Instantiate( SOLTEBEXPlayer.shared.getWeaponDecalPrefab() );
				if( bulletHole != null )
				{
					bulletHole.transform.parent = SOLTEBEXGameManager.GetShared().getImageTarget().transform;
					bulletHole.transform.position = hit.point;
					bulletHole.transform.forward = hit.normal;
				}
			}
			damageReciever = (IDamageReciever)hit.collider.gameObject.GetComponent( typeof( IDamageReciever ) );
		}
		// damageReciever stays null if the second cast misses or hits an object without an
		// IDamageReciever.
		if( damageReciever != null )
		{
			int damage = _damage;

			if( hit.collider.gameObject.tag == "PIZZA_SHOP" )
			{
				damage = (int)( _storeDamageMultiplier * _damage );
			}
			damageReciever.OnRecieveDamage( damage );
		}
	}
}
