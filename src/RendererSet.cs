/*
 * Colours the five region map meshes so only the renderer of Tine.region carries the active
 * material, and shows or hides all of them together; drawing reads true only when all five are
 * enabled.
 */
using UnityEngine;
using System;
[Serializable]
public class RendererSet
{
		public MeshRenderer MI;
		public MeshRenderer NO;
		public MeshRenderer OS;
		public MeshRenderer SO;
		public MeshRenderer VE;
		
		public void SetMaterials(Material active, Material inactive)
		{
			MI.sharedMaterial = inactive;
			NO.sharedMaterial = inactive;
			OS.sharedMaterial = inactive;
			SO.sharedMaterial = inactive;
			VE.sharedMaterial = inactive;
			
			// VESK shares VE's mesh; Region.None or any unlisted value leaves every mesh inactive.
			switch(Tine.region)
			{
			case Region.MI:
				MI.material = active;
				break;
			case Region.NO:
				NO.material = active;
				break;
			case Region.OS:
				OS.material = active;
				break;
			case Region.SO:
				SO.material = active;
				break;
			case Region.VE:
			case Region.VESK:
				VE.material = active;
				break;
			}
		}
	
	
		public bool drawing
		{
			get
			{
				return MI.enabled && NO.enabled && OS.enabled && SO.enabled && VE.enabled;
			}
			set
			{
				MI.enabled = value;
				NO.enabled = value;
				OS.enabled = value;
				SO.enabled = value;
				VE.enabled = value;
			}
		}
}
