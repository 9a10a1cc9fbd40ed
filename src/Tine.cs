using UnityEngine;

/// <summary>
/// Shared state of the scene that the other scripts read and write, and the scene clock: Run marks
/// the region dirty, which starts the story again at 0, and the story has ended once the clock passes
/// storyLength. Also tells whether the tracker sees the carton.
/// </summary>
public class Tine : MonoBehaviour, ITrackableEventHandler {
	
	public static Region region;
	public static float sceneTime;
	public static bool isShowingSettings;
	public static bool isCartonSelected;
	public static bool isSevenFourths;
	public static bool isSkumma;
	public static bool hasTracking;
	public static bool regionDirty;
	public static bool isPaused;
	public static bool showingGUI;
	public static bool hasEnded;
	public static Texture2D whitePX;
	
	public float storyLength = 30f;
	
	// The state starts over with each scene; RegionMap waits for a region to be tapped.
	void Start () {
		region = Region.None;
		sceneTime = 0f;
		isShowingSettings = showingGUI = isPaused = hasEnded = true;
		isCartonSelected = isSevenFourths = isSkumma = hasTracking = regionDirty = false;
		
		whitePX = new Texture2D(1,1);
		whitePX.SetPixel(0,0,Color.white);
		whitePX.Apply();
		
		TrackableBehaviour tb = GetComponent<TrackableBehaviour>();
		if (tb)
			tb.RegisterTrackableEventHandler(this);
	}
	
	void Update () {
		if (regionDirty) {
			regionDirty = false;
			sceneTime = 0f;
			hasEnded = false;
		}
		
		if (isPaused)
			return;
		
		sceneTime += Time.deltaTime;
		if (sceneTime > storyLength)
			hasEnded = true;
	}
	
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus, int ID) {
		hasTracking = newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED;
	}
}
