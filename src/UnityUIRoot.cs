/*
 * Notification types as combinable bit flags, and interface orientations numbered from one.
 */
using UnityEngine;

public enum RemoteNotificationType {
	None  = 0,
	Badge = 1,
	Sound = 2,
	Alert = 4,
}

public enum UIInterfaceOrientation {
    Portrait = 1,
    PortraitUpsideDown = 2,
    LandscapeRight = 3,
	LandscapeLeft = 4,
}
