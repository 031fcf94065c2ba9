using UnityEngine;

/// <summary>
/// Added by AmmoBoxManager to each box it spawns; a weapon aimed at it reloads and destroys it.
/// </summary>
public class AmmoBox : MonoBehaviour
{
	public void destroy()
	{
		// The destroyed box compares equal to null, which frees its slot in AmmoBoxManager.
		Destroy( gameObject );
	}
}
