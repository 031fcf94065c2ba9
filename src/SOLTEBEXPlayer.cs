/*
 * Keeps the AR camera's weapon list, the current index and a visibility flag, and fires the
 * current weapon along a ray from the camera's position and forward direction. Awake parents every
 * weapon to this object and disables it. weaponVisible then switches only the current weapon.
 * OnWeaponSelect disables the old weapon, moves the index with wrap-around and enables the new one
 * only while weapons are visible. The list must not be empty, since every method indexes it.
 */
using UnityEngine;
using System.Collections.Generic;

public enum WeaponSelectDirection
{
	WeaponSelectDirectionLeft,
	WeaponSelectDirectionRight
}

public interface IWeaponSelector
{
	void OnWeaponSelect( WeaponSelectDirection direction );
}

/// <summary>
/// On the AR camera: holds the weapons in front of it and fires the current one along its line of
/// sight.
/// </summary>
public class SOLTEBEXPlayer : MonoBehaviour, IWeaponSelector
{
	[SerializeField]
	private List<SOLTEBEXWeapon> _weapons = new List<SOLTEBEXWeapon>();

	[SerializeField]
	private GameObject _weaponDecalPrefab;

	public bool disablePizzaLauncherRelaod = false;
	public bool disableQuarnRelaod = false;

	private int _currentWeapon = 0;
	private bool _weaponVisible = false;

	private static SOLTEBEXPlayer _shared = null;

	public static SOLTEBEXPlayer shared
	{
		get
		{
			return _shared;
		}
	}

	void IWeaponSelector.OnWeaponSelect( WeaponSelectDirection direction )
	{
		_weapons[_currentWeapon].setWeaponEnabled( false );

		if( direction == WeaponSelectDirection.WeaponSelectDirectionLeft )
		{
			// Adding Count before subtracting keeps the left operand non-negative, since C# %
			// keeps the sign; with 3 weapons, index 0 becomes (0 + 3 - 1) % 3 = 2.
			_currentWeapon = ( _currentWeapon + _weapons.Count - 1 ) % _weapons.Count;
		}
		else
		{
			_currentWeapon = ( _currentWeapon + 1 ) % _weapons.Count;
		}

		if( _weaponVisible )
		{
			_weapons[_currentWeapon].setWeaponEnabled( true );
		}

		SOLTEBEXWeaponPanel.shared.updateWeaponSprites();
		_weapons[_currentWeapon].updateBullets();
	}

	private void Awake()
	{
		_shared = this;

		// SOLTEBEXWeapon.Start then turns each weapon's world pose into its offset from the camera.
		foreach( SOLTEBEXWeapon weapon in _weapons )
		{
			weapon.transform.parent = transform;
			weapon.setWeaponEnabled( false );
		}
	}

	public void fireWeapon()
	{
		_weapons[_currentWeapon].attemptFire( new Ray( transform.position, transform.forward ) );
	}

	public void weaponVisible( bool visible )
	{
		_weaponVisible = visible;
		_weapons[_currentWeapon].setWeaponEnabled( visible );
	}

	public WeaponType getCurrentWeaponType()
	{
		return _weapons[_currentWeapon].weaponType;
	}

	public WeaponType getNextWeaponType()
	{
		// Wraps the same way as a right selection, so with one weapon this is the current weapon's
		// type.
		return _weapons[( _currentWeapon + 1 ) % _weapons.Count].weaponType;
	}

	public GameObject getWeaponDecalPrefab()
	{
		return _weaponDecalPrefab;
	}
}
