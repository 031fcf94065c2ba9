// Stand-in for the Vuforia AR plug-in: the camera is a device, so the host reports the marker being
// found or lost through TrackableBehaviour.SetStatus, which tells the registered handlers.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler {
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour {
	public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

	private Status _status;
	private List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) {
		_handlers.Add(handler);
	}

	// Host call: the camera found (TRACKED) or lost (NOT_FOUND) the marker.
	public void SetStatus(Status newStatus) {
		Status previous = _status;
		_status = newStatus;
		foreach(ITrackableEventHandler handler in _handlers.ToArray()) {
			handler.OnTrackableStateChanged(previous, newStatus);
		}
	}
}

public class ImageTargetBehaviour : TrackableBehaviour {}

public class CloudRecoAbstractBehaviour : MonoBehaviour {}

public class CylinderTargetAbstractBehaviour : MonoBehaviour {}

public class DataSetLoadAbstractBehaviour : MonoBehaviour {}
