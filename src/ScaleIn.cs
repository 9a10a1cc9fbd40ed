/*
 * Grows a set of transforms from zero up to the scales they had at Start, timed by scene time and
 * shaped by an animation curve. When the object is selected in the editor, it draws each object's
 * bounds with lines from its pivot.
 */
using UnityEngine;

public class ScaleIn : MonoBehaviour {

	SceneAnimator sa;
	
	public AnimationCurve Curve;
	public float startDelay;
	
	public float scaleInTime=1;
	public Transform[] scaleObjects;
	Vector3[] initScales;
	
	// Use this for initialization
	void Start () {
		
		sa=GetComponent<SceneAnimator>();
		
		// Scales are captured only once here, so the objects must be at full size when the
		// component starts.
		initScales = new Vector3[scaleObjects.Length];
		for (int i=0; i<initScales.Length; i++) {
			initScales[i] = scaleObjects[i].localScale;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		float t = Mathf.Clamp01(Mathf.InverseLerp(startDelay,startDelay+scaleInTime,sa.sceneTime));
		float v = Curve.Evaluate(t);
				
		for (int i=0; i<scaleObjects.Length; i++) {
			Transform obj = scaleObjects[i];
			// Vector3.Lerp clamps v to 0..1, so curve values outside that range hold at zero or at
			// full scale.
			obj.localScale=Vector3.Lerp(Vector3.zero,initScales[i],v);			
		}
	}
	
	void OnDrawGizmosSelected () {
		
		if (scaleObjects==null) return;
		if (scaleObjects.Length<0) return;
		
		Renderer r;
		try {
			r = scaleObjects[0].renderer;
		} catch (System.Exception) {
			return;
		}	
		
		if (!r) return;
		Gizmos.color=Color.grey;
		for (int i=0; i<scaleObjects.Length; i++) {
			
			r = scaleObjects[i].renderer;
			Bounds bounds = r.bounds;
			
			Vector3 c = scaleObjects[i].position;
			Vector3 min = bounds.min;
			Vector3 max = bounds.max;
			
			
			Gizmos.DrawLine(c,min);
			Gizmos.DrawLine(c,max);
			
			Gizmos.DrawLine(c,new Vector3(min.x,min.y,max.z));
			Gizmos.DrawLine(c,new Vector3(min.x,max.y,max.z));
			Gizmos.DrawLine(c,new Vector3(min.x,max.y,min.z));
			Gizmos.DrawLine(c,new Vector3(max.x,max.y,min.z));
			Gizmos.DrawLine(c,new Vector3(max.x,min.y,min.z));
			Gizmos.DrawLine(c,new Vector3(max.x,min.y,max.z));
			
			Gizmos.DrawWireCube(bounds.center,bounds.size);
		} 
	}

}
