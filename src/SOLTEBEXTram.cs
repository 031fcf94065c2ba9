using UnityEngine;

/// <summary>
/// The tram pushes away (and hurts) the zombies that come within its radius, see SoftCollisions.
/// </summary>
public class SOLTEBEXTram : MonoBehaviour
{
	private static SOLTEBEXTram _shared = null;

	private void Awake()
	{
		_shared = this;
	}

	public static bool isOn()
	{
		return _shared != null && _shared.gameObject.activeInHierarchy;
	}

	public static Vector3 getTramPosition()
	{
		return _shared.transform.position;
	}
}
