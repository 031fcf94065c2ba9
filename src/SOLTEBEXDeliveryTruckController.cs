/*
 * Scene singleton that, in Awake, becomes the shared instance and caches the SOLTEBEXDeliveryTruck
 * components under its object once, so trucks added later are not in the list getTrucks returns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the delivery trucks as its children.
/// </summary>
public class SOLTEBEXDeliveryTruckController : MonoBehaviour
{
	private static SOLTEBEXDeliveryTruckController _shared = null;

	private List<SOLTEBEXDeliveryTruck> _trucks;

	public static SOLTEBEXDeliveryTruckController GetShared()
	{
		return _shared;
	}

	private void Awake()
	{
		_shared = this;
		_trucks = new List<SOLTEBEXDeliveryTruck>( GetComponentsInChildren<SOLTEBEXDeliveryTruck>() );
	}

	public List<SOLTEBEXDeliveryTruck> getTrucks()
	{
		return _trucks;
	}
}
