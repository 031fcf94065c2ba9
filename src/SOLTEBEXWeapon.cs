/*
 * Base weapon that gates firing on tutorial state, a fire-rate cooldown and ammo, and plays recoil
 * and muzzle-flash effects that Update switches off over time. attemptFire first checks whether
 * the aim ray hits an AmmoBox, and refills the clip and consumes the box when the weapon type
 * allows it. Then, once the cooldown has passed, it either dry-fires or spends a round, updates
 * the ammo panel and calls the virtual fireWeapon, which subclasses override for their projectile
 * or hitscan. Awake sets the starting ammo, so getAmmoCount is valid before Start runs.
 */
using UnityEngine;

public enum WeaponType
{
	Machinegun,
	Landmine_Launcher,
	Seltavia_Launcher
}

[RequireComponent( typeof( AudioSource ) )]
public class SOLTEBEXWeapon : MonoBehaviour
{
	#region PROPERTIES
	#region PUBLIC
	[SerializeField]
	protected int	_damage;

	[SerializeField]
	protected float _storeDamageMultiplier = 0.5f;

	[SerializeField]
	protected float _firingRate	= 1;

	[SerializeField]
	private int _initialAmmo	= 10;

	[SerializeField]
	private WeaponType _weaponType;

	[SerializeField]
	private AnimationClip _recoilClip;

	[SerializeField]
	private GameObject _muzzelFlash;

	#endregion

	#region READONLY
	#endregion

	#region PROTECTED
	#endregion

	#region PRIVATE
	private Animation _animation;

	[SerializeField]
	private AudioClip _fireSound;
	[SerializeField]
	private AudioClip _dryFireSound;
	/// <summary>
	/// An absolute Time.time stamp; firing is blocked until Time.time reaches it.
	/// </summary>
	private float _nextAllowedFireTime;

	private int _ammoCount;
	/// <summary>
	/// Counts down from a third of the recoil clip's length, as set in fireWeapon.
	/// </summary>
	private float _RecoilTimer;
	#endregion
	#endregion

	#region UNITY_EVENTS
	private void Awake()
	{
		_ammoCount = _initialAmmo;
	}

	private void Start()
	{
		_animation = GetComponentInChildren<Animation>();

		transform.localPosition = transform.position;
		transform.localRotation = transform.rotation;
	}
	private void Update()
	{
		if( _recoilClip != null || _muzzelFlash != null )
		{
			_RecoilTimer -= Time.deltaTime;

			// The muzzle flash goes out once less than 20% of the clip's length remains on the
			// timer, or at once with no clip.
			if( _muzzelFlash != null && _RecoilTimer < ( _recoilClip != null ? _recoilClip.length * 0.2f : 0 ) )
			{
				_muzzelFlash.SetActive( false );
			}

			// With a 1 s clip the timer starts at 0.33, the flash goes out after about 0.13 s, and
			// the animation is stopped after 0.33 s, so only the first third of the clip plays.
			if( _recoilClip != null && _RecoilTimer <= 0 )
			{
				_animation.Stop();
			}
		}
	}
	#endregion

	#region PROTECTED
	#endregion

	public void attemptFire( Ray ray )
	{
		if( !SOLTEBEXTutorialPanel.shared.shootingActive )
		{
			return;
		}

		AmmoBox ammoBoxW = null;

		RaycastHit hit;
		// The reload check runs before the cooldown check, so shooting a box reloads even while
		// firing is blocked; only the first collider within 1000 units counts.
		if( Physics.Raycast( ray, out hit, 1000 ) )
		{
			ammoBoxW = (AmmoBox)hit.collider.gameObject.GetComponent( typeof( AmmoBox ) );
		}

		if( ammoBoxW != null )
		{
			// The two launchers reload only while the player's matching flag is false, and the
			// machine gun always reloads; a box that is not consumed stays on the field.
			if( _weaponType == WeaponType.Landmine_Launcher &&
				SOLTEBEXPlayer.shared.disablePizzaLauncherRelaod == false )
			{
				reloadAmmoClip();
				AmmoBoxManager.getShared().playReloadAudio();
				ammoBoxW.destroy();
			}

			if( _weaponType == WeaponType.Seltavia_Launcher &&
				SOLTEBEXPlayer.shared.disableQuarnRelaod == false )
			{
				reloadAmmoClip();
				AmmoBoxManager.getShared().playReloadAudio();
				ammoBoxW.destroy();
			}

            if (_weaponType == WeaponType.Machinegun)
            {
                reloadAmmoClip();
                AmmoBoxManager.getShared().playReloadAudio();
                ammoBoxW.destroy();
            }


            // The tutorial advances whenever a box is hit in level 4 at the RELOAD stage, whether
            // or not a reload took place.
            if (Application.loadedLevel == 4 &&
                SOLTEBEXTutorialPanel.shared.stage == SOLTEBEXTutorialPanel.TutorialStage.RELOAD)
            {
                Debug.Log("NEXT");
                SOLTEBEXTutorialPanel.shared.next();
            }
		}


		// A box hit still falls through to a normal shot in the same call.
		if( Time.time < _nextAllowedFireTime )
		{
			return;
		}

		if( _ammoCount < 1 )
		{
			// An empty clip allows the next dry-fire after a quarter of the firing interval, e.g.
			// 0.25 s for a rate of 1.
			_nextAllowedFireTime = Time.time + _firingRate / 4;
			audio.pitch = 1;
			audio.PlayOneShot( _dryFireSound );
			return;
		}

		_nextAllowedFireTime = Time.time + _firingRate;

		// Ammo is spent only when the tutorial allows it; otherwise the count is left as is and
		// the panel just shows it.
		if( SOLTEBEXTutorialPanel.shared.ammoActive )
		{
			_ammoCount--;
		}

		SOLTEBEXWeaponPanel.shared.setBullets( _ammoCount );

		audio.pitch = 1;
		audio.PlayOneShot( _fireSound );

		fireWeapon( ray );
	}

	public void setWeaponEnabled( bool enabled )
	{
		MeshRenderer mesh = gameObject.GetComponentInChildren<MeshRenderer>();

		if( mesh != null )
		{
			mesh.enabled = enabled;
		}
	}

	public void updateBullets()
	{
		if( SOLTEBEXWeaponPanel.shared )
		{
			SOLTEBEXWeaponPanel.shared.setBullets( _ammoCount );
		}
	}

	/// <summary>
	/// This replaces any pending cooldown, so a short value can also shorten an existing one.
	/// </summary>
	public void preventFiring( float seconds )
	{
		_nextAllowedFireTime = Time.time + seconds;
	}

	public void reloadAmmoClip()
	{
		_ammoCount = _initialAmmo;
		updateBullets();
	}

	protected virtual void fireWeapon( Ray ray )
	{
		if( _recoilClip != null )
		{
			// Rewind restarts the clip, so rapid shots replay it from its start.
			_animation.Rewind( _recoilClip.name );
			_animation.Play( _recoilClip.name );
			_RecoilTimer = _recoilClip.length * 0.33f;
		}

		if( _muzzelFlash != null )
		{
			// Each flash gets a random roll about its forward axis.
			_muzzelFlash.transform.localEulerAngles = new Vector3( 0, 0, Random.Range( 0f, 360f ) );
			_muzzelFlash.SetActive( true );
		}
	}

	public WeaponType weaponType
	{
		get
		{
			return _weaponType;
		}
	}

	public int getAmmoCount()
	{
		return _ammoCount;
	}
}
