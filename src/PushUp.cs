/*
 * Raises a set of transforms from below into their recorded rest heights as scene time advances,
 * using an animation curve to shape the motion. The editor command Solve Height must run first. It
 * stores each object's local y in off and a drop distance in height, and Update then indexes off
 * in step with PushupObjects. Copy Curve and Paste Curve pass a curve reference between components
 * through a static field.
 */
using UnityEngine;

public class PushUp : MonoBehaviour {

	SceneAnimator sa;
	
	public AnimationCurve Curve;
	public float startDelay;
	
	public float pushUpTime=1;
	public Transform[] PushupObjects;
	public float height;
	public float[] off;
		
	
	void Start () {
		sa=GetComponent<SceneAnimator>();
	}

	void Update () {
		
		// Example: startDelay 2, pushUpTime 1 and sceneTime 2.5 give t 0.5, while times before 2
		// give 0 and times after 3 give 1.
		float t = Mathf.Clamp01(Mathf.InverseLerp(startDelay,startDelay+pushUpTime,sa.sceneTime));
		float v = Curve.Evaluate(t);
				
		for (int i=0; i<PushupObjects.Length; i++) {
			Transform obj = PushupObjects[i];
			Vector3 coord=obj.localPosition;
			
			// At v 0 each object sits height below its rest y, and at v 1 it is back at off[i].
			coord.y=off[i]-height*(1f-v);
			obj.localPosition=coord;				
		}
	
	}
	static AnimationCurve copiedCurve;
	
	[ContextMenu("Copy Curve")]
	public void copyCurve () {
		copiedCurve=Curve;
	}
	[ContextMenu("Paste Curve")]
	public void pasteCurve () {
		Curve=copiedCurve;
	}
	
	
	[ContextMenu("Solve Height")]
	public void setHeight () {
		height=getHeightMax();
		
		off=new float[PushupObjects.Length];
		for (int i=0; i<off.Length; i++) {
			off[i]=PushupObjects[i].localPosition.y;
		}
	}
	
	float getHeightMax () {
		float h = PushupObjects[0].localPosition.y;
		
		for (int i=0; i<PushupObjects.Length; i++) {
			Renderer r = PushupObjects[i].renderer;
			if (r) {
				h = Mathf.Max(r.bounds.max.y,h);
			}
		}
		
		return h;
	}
	
	void OnDrawGizmosSelected () {
		
		if (PushupObjects==null) return;
		if (PushupObjects.Length<0) return;
		
		Renderer r;
		try {
			r = PushupObjects[0].renderer;
		} catch (System.Exception) {
			return;
		}	
		
		if (!r) return;
		
		Bounds bounds = r.bounds;
		for (int i=1; i<PushupObjects.Length; i++) {
			
			r = PushupObjects[i].renderer;
			if (r) { 
				bounds.Encapsulate(r.bounds.min);
				bounds.Encapsulate(r.bounds.max);
			}
		} 
		
		Gizmos.color=Color.grey;
		Gizmos.DrawWireCube(new Vector3(bounds.center.x,bounds.max.y,bounds.center.z),new Vector3(bounds.size.x,0,bounds.size.z));	
		Vector3 c = new Vector3(bounds.center.x,bounds.min.y,bounds.center.z);
		Gizmos.DrawLine(c,new Vector3(bounds.center.x,bounds.max.y,bounds.center.z));
		Gizmos.DrawLine(c,new Vector3(bounds.max.x,bounds.max.y,bounds.max.z));
		Gizmos.DrawLine(c,new Vector3(bounds.max.x,bounds.max.y,bounds.min.z));
		Gizmos.DrawLine(c,new Vector3(bounds.min.x,bounds.max.y,bounds.max.z));
		Gizmos.DrawLine(c,new Vector3(bounds.min.x,bounds.max.y,bounds.min.z));
	}
		
}
