/// <summary>
/// Callback contracts for error reporting, trackable status changes with an ID, tracker update
/// notices, and virtual button presses and releases.
/// </summary>
public interface IQCARErrorHandler
{
    void SetErrorCode(TrackerBehaviour.InitError errorCode);
    void SetErrorOccurred(bool errorOccurred);
}

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus, int ID);
}

public interface ITrackerEventHandler
{
    void OnTrackablesUpdated();
}

public interface IVirtualButtonEventHandler
{
    void OnButtonPressed(VirtualButtonBehaviour vb);
    void OnButtonReleased(VirtualButtonBehaviour vb);
}
