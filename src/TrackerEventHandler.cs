using UnityEngine;


/// <summary>
/// A custom handler that implements the ITrackerEventHandler interface.
/// </summary>
public class TrackerEventHandler : MonoBehaviour, ITrackerEventHandler
{
    #region MONOBEHAVIOUR_METHODS
    
    /// <summary>
    /// Registers only when a TrackerBehaviour sits on the same GameObject. Without one,
    /// OnTrackablesUpdated is never called.
    /// </summary>
    void Start()
    {
        TrackerBehaviour tb = GetComponent<TrackerBehaviour>();
        if (tb)
            tb.RegisterTrackerEventHandler(this);
    }

    #endregion // MONOBEHAVIOUR_METHODS

    #region PUBLIC_METHODS
    
    public void OnTrackablesUpdated()
    {
    }

    #endregion // PUBLIC_METHODS
}
