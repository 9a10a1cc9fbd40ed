/*
 * Gives each listed material an up-vector _Normal and, for each sphere, its bounds center and
 * smallest extent as _SphrA to _SphrG, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SphereDefs : MonoBehaviour {
	
	public Material[] mats;
	public Renderer[] spheres;
	
	void Update () {
		
		foreach (Material mat in mats) {
			
			mat.SetVector("_Normal",Vector3.up);
			
			string[] letters = new string[]{"A","B","C","D","E","F","G"};
			for (int i=0; i<spheres.Length; i++) {
				Bounds b = spheres[i].bounds;
				Vector3 extents = b.extents;
				
				float radius = Mathf.Min(new float[]{extents[0],extents[1],extents[2]});
				
				// The cast leaves w at 0, so adding the radius packs the center into xyz and the
				// radius into w.
				Vector4 vec = new Vector4(0,0,0,radius)+(Vector4)b.center; 
				
				mat.SetVector("_Sphr"+letters[i],vec);
			}
		}
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.color=Color.black;
		for (int i=0; i<spheres.Length; i++) {
				Bounds b = spheres[i].bounds;
				Vector3 extents = b.extents;
				
				float radius = Mathf.Min(new float[]{extents[0],extents[1],extents[2]});
				
				Gizmos.DrawWireSphere(b.center,radius);
			}
	} 
}
