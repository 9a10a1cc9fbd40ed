using UnityEngine;

/// <summary>
/// Copies Tine.sceneTime each frame so PushUp and ScaleIn read one shared clock.
/// </summary>
public class SceneAnimator : MonoBehaviour {
	
	public float sceneTime;
	
	// Update is called once per frame
	void Update () {
		sceneTime=Tine.sceneTime;
	}
	
}
