using UnityEngine;

/// <summary>
/// The store the zombies attack; the game is over once its health reaches 0.
/// </summary>
public class SOLTEBEXPizzaStore : MonoBehaviour, IDamageReciever
{
	[SerializeField]
	private int _initialHealth = 100;

	private int _health;

	private static SOLTEBEXPizzaStore _shared = null;

	void IDamageReciever.OnRecieveDamage( int damage )
	{
		// The weapons have already scaled the damage by their store multiplier.
		takeDamage( damage );
		SOLTEBEXWeaponPanel.shared.setHealthBar( _health, _initialHealth );
	}

	public static SOLTEBEXPizzaStore GetShared()
	{
		return _shared;
	}

	private void Awake()
	{
		_shared = this;
		_health = _initialHealth;
	}

	public void takeDamage( int damage )
	{
		_health -= damage;
	}

	public bool isDestroyed()
	{
		return _health <= 0;
	}

	public int getHealth()
	{
		return _health;
	}

	public int getInitialHealth()
	{
		return _initialHealth;
	}
}
