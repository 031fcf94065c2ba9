using UnityEngine;

/// <summary>
/// On the image target: tells the tracking panel when the marker is found or lost.
/// </summary>
public class SOLTEBEXTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	private void Start()
	{
		TrackableBehaviour trackable = GetComponent<TrackableBehaviour>();

		if( trackable != null )
		{
			trackable.RegisterTrackableEventHandler( this );
		}
	}

	public void OnTrackableStateChanged( TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus )
	{
		if( newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED )
		{
			SOLTEBEXTrackingPanel.shared.trackingFound();
		}
		else
		{
			SOLTEBEXTrackingPanel.shared.trackingLost();
		}
	}
}
