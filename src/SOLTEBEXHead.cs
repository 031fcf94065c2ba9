/*
 * Lets a head collider report which zombie it belongs to, through a zombie object assigned in the
 * inspector.
 */
using UnityEngine;

public class SOLTEBEXHead : MonoBehaviour
{
	[SerializeField]
	private GameObject _zombie;

	public SOLTEBEXZombie getZombie()
	{
		if( _zombie == null )
		{
			Debug.Log( "IS NLUUL" );
		}
		return _zombie.GetComponent<SOLTEBEXZombie>();
	}
}
