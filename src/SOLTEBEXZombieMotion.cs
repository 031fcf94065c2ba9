/*
 * Drives one zombie's movement and animation each frame from its state while the game is in play
 * mode. Start registers the five clips on the Animation component, with looping idle and walk
 * clips and one-shot attack, hit and death clips. Update adds gravity, the push that soft
 * collision stored in the zombie's responseVector and forward walking into a single
 * CharacterController move. It cross-fades the walk and attack clips over half a second.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(SOLTEBEXZombie))]
public class SOLTEBEXZombieMotion : MonoBehaviour
{
	private SOLTEBEXZombie _zombie;
	
	[SerializeField]
	private AnimationClip _idleClip;
	[SerializeField]
	private AnimationClip _walkClip;
	[SerializeField]
	private AnimationClip _attackClip;
	[SerializeField]
	private AnimationClip _hitClip;
	[SerializeField]
	private AnimationClip _deathClip;
	
	private CharacterController _characterController;
	
	// Use this for initialization
	void Start ()
	{
		// All five clips must be assigned, since Start reads each clip's name.
		_characterController = GetComponent<CharacterController>();
		_zombie = GetComponent<SOLTEBEXZombie>();
		
		animation.AddClip(_idleClip, _idleClip.name);
		animation.AddClip(_walkClip, _walkClip.name);
		animation.AddClip(_attackClip, _attackClip.name);
		animation.AddClip(_hitClip, _hitClip.name);
		animation.AddClip(_deathClip, _deathClip.name);
		animation[_idleClip.name].wrapMode = WrapMode.Loop;
		animation[_walkClip.name].wrapMode = WrapMode.Loop;
		animation[_attackClip.name].wrapMode = WrapMode.Once;
		animation[_hitClip.name].wrapMode = WrapMode.Once;
		animation[_deathClip.name].wrapMode = WrapMode.Once;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.play)
		{
			return;
		}
		
		Vector3 setVector = Vector3.zero;
		
		ZombieState state = _zombie.getCurrState();
		
		_zombie.updateDirection();
		
		//Gravity
		setVector += Time.deltaTime * new Vector3(0, -8, 0);
		
		//Response vector
		setVector += Time.deltaTime * _zombie.responseVector;
		// The push is cleared once used, so each collision response moves the zombie for a single
		// frame.
		_zombie.responseVector = Vector3.zero;
		
		// Only idle and hungry zombies walk forward; every other state stands still and fades the
		// walk clip out.
		if(state == ZombieState.ZombieIdle || state == ZombieState.ZombieHungry)
		{
			animation.Blend(_walkClip.name, 1f, 0.5f);
			
			float speedSetting = Time.deltaTime * _zombie.getMovementSpeed();
			
			setVector += (transform.forward * (speedSetting));
		}
		else
		{
			// Blending toward zero is skipped when the clip's weight is already zero.
			if(animation[_walkClip.name].weight != 0f)
			{
				animation.Blend(_walkClip.name, 0f, 0.5f);
			}
		}
		
		if(state == ZombieState.ZombieAttacking || state == ZombieState.ZombieEating)
		{
			animation.Blend(_attackClip.name, 1f, 0.5f);
		}
		else
		{
			if(animation[_attackClip.name].weight != 0f)
			{
				animation.Blend(_attackClip.name, 0f, 0.5f);
			}
		}
		
		_characterController.Move(setVector);
	}
	
	public AnimationClip getAttackClip()
	{
		return _attackClip;
	}
	
	public AnimationClip getHitClip()
	{
		return _hitClip;
	}
	
	public AnimationClip getDeathClip()
	{
		return _deathClip;
	}
}
