// Stand-in for the AR tracker SDK: no camera and no tracking. The host sets a trackable's status, and
// the tracker calls its registered handlers once a frame.
using System.Collections.Generic;
using UnityEngine;

public class TrackerBehaviour : MonoBehaviour
{
	public enum InitError { INIT_SUCCESS, INIT_DEVICE_NOT_SUPPORTED }

	public List<ITrackerEventHandler> handlers = new List<ITrackerEventHandler>();

	public void RegisterTrackerEventHandler(ITrackerEventHandler handler) { handlers.Add(handler); }

	void Update()
	{
		foreach (ITrackerEventHandler h in handlers)
			h.OnTrackablesUpdated();
	}
}

public class TrackableBehaviour : MonoBehaviour
{
	public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED }

	public int ID;
	Status status = Status.UNKNOWN;
	List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

	// The host's call: a new status from the camera.
	public void SetStatus(Status newStatus)
	{
		Status previous = status;
		status = newStatus;
		if (previous != newStatus)
			foreach (ITrackableEventHandler h in handlers)
				h.OnTrackableStateChanged(previous, newStatus, ID);
	}
}

public class VirtualButtonBehaviour : MonoBehaviour { }
