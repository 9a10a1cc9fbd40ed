/*
 * Each frame, sets the renderer's shared material to the one assigned for the current Tine.region.
 */
using UnityEngine;

[System.Serializable]
public class regionMats {
	
	public Material MI,NO,OS,SO,VE;
	
	public Material active {
		get {
			switch (Tine.region){
				case Region.MI:
					return MI;
	
				case Region.NO:
					return NO;
							
				case Region.OS:
					return OS;
					
				case Region.SO:
					return SO;
				
				case Region.VE:	
					return VE;
					
				// VESK and any region not listed, including None, use the VE material.
				case Region.VESK:	
					return VE;
				
				default:
					return VE;
			}
		}
	}
	
	
}



[RequireComponent (typeof (MeshRenderer))]
public class SignAlternate : MonoBehaviour {
	
	public regionMats mats;
	
	// Update is called once per frame
	void Update () {
		
		renderer.sharedMaterial = mats.active;
				
	}
}
