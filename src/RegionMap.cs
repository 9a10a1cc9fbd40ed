/*
 * Runs a settings screen where the player picks a carton size with GUI buttons and a region by
 * clicking a 3D map. The map is placed in front of GUICam and distanced so its measured bounds fit
 * the view, and it is refitted each frame. Choices go into the static Tine fields; once a carton
 * and a region are chosen, the screen moves to confirmation, with an extra yes/no question first
 * for region VE without the seven-fourths carton. The run button clears the selection, marks the
 * region dirty and disables the component.
 */
using UnityEngine;

[System.Serializable]
public class platformFonts
{
	public Font iPhone3GS;
	public Font iPhone4;
	public Font iPhone4S;
	public Font Other;
	public Font iPad;
	
	public Font active
	{
		get
		{
			// Unknown devices use the iPhone4S font, both iPad generations share one font, and any
			// generation not listed gets Other.
			switch(iPhoneSettings.generation)
			{
			case iPhoneGeneration.Unknown: return iPhone4S;
			case iPhoneGeneration.iPhone3GS: return iPhone3GS;
			case iPhoneGeneration.iPad1Gen: return iPad;
			case iPhoneGeneration.iPad2Gen: return iPad;
			case iPhoneGeneration.iPhone4: return iPhone4;
			default: return Other;
			}
		}
	}
}
[System.Serializable]
public class ColliderSet
{
	public MeshCollider MI;
	public MeshCollider NO;
	public MeshCollider OS;
	public MeshCollider SO;
	public MeshCollider VE;
	
	/// <summary>
	/// Colliders are tested in the order MI, NO, OS, VE, SO and the first hit wins; a miss returns
	/// Region.None.
	/// </summary>
	public Region Raycast(Ray r)
	{
		RaycastHit trash;
		if(MI.Raycast(r,out trash, Mathf.Infinity))
		{
			return Region.MI;
		}
		if(NO.Raycast(r,out trash, Mathf.Infinity))
		{
			return Region.NO;
		}
		if(OS.Raycast(r,out trash, Mathf.Infinity))
		{
			return Region.OS;
		}
		
		if(VE.Raycast(r,out trash, Mathf.Infinity))
		{
			return Region.VE;
		}
		if(SO.Raycast(r,out trash, Mathf.Infinity))
		{
			return Region.SO;
		}
		
		return Region.None;
	}
}


public class RegionMap : MonoBehaviour
{
	
	public ColliderSet colliders;
	public RendererSet renderers;
	
	public Camera GUICam;
	
	public Material MapActive;
	public Material MapInactive;
	
	public Renderer instruction;
	
	public bool isConfirming;
	public GUIStyle confirmTextStyle;
	public GUIStyle confirmButtonStyle;
	
	public AnchoredButton RunButton;
	
	public AnchoredButton isSkummaText;
	public AnchoredButton isSkumma;
	public AnchoredButton isntSkumma;
	public bool isSkummaConfirming;
	
	public AnchoredButton OneLiterButton;
	public AnchoredButton SevenFourthsButton;
	
	public Color inactiveColor;
	public Color activeColor;
	
	[System.NonSerialized]
	public Vector3 offset;
	[System.NonSerialized]
	public Vector3 size;
	
	/// <summary>
	/// Built from rotationOff in Update only when that vector changes; it is identity until the
	/// first Update, so Start fits the map unrotated.
	/// </summary>
	Quaternion _rotationOff = Quaternion.identity;
	
	Vector3 _priorRot;
	
	public Vector3 rotationOff = new Vector3(90f,180f,0f);
	
	public float padding = 0.1f;
	
	public Material BackdropPlane;
	
	public float instructionBackdropOpacity;
	
	public Renderer background;
	
	public void Start()
	{
		// The bounds start as a point at the map's own position, so the pivot is always inside
		// them; children whose name contains "Plane" are left out.
		Bounds combinedBounds = new Bounds(transform.position, Vector3.zero);
		Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer childRender in childRenderers)
		{
			if(childRender.gameObject.name.Contains("Plane"))
				continue;
			
			Bounds b = childRender.bounds;
			
			combinedBounds.Encapsulate(b.min);
			combinedBounds.Encapsulate(b.max);
		}
		
		// offset is the world-space centre, later used as an offset in the camera's frame. size
		// holds half extents, padded by 10% by default.
		offset = combinedBounds.center;
		size = combinedBounds.extents;
		
		size*=1.0f+padding;
		
		fitInCamera();
	}
	
	public void fitInCamera()
	{
		Camera cam = GUICam;
		Transform camTransform = cam.transform;
		
		Vector3 pos = camTransform.position;
	    Quaternion rotation = camTransform.rotation;

        Transform t = transform;
        t.rotation = rotation * _rotationOff;
        t.position = pos + rotation * offset;

		float xExtent = size.x;
        float zExtent = size.z;
		
		// NOTE: left and bottom need to be negative, right and top positive

        // Project the corners onto the screen plane.
		Vector3 left_bottom = camTransform.InverseTransformPoint(cam.ViewportToWorldPoint(new Vector3(0, 0, 1)));
        // Viewport (0,0) to (0.5,0.5) at depth 1 spans half the view, so ext_v is the visible half
        // width and half height one unit in front of the camera, comparable with the half extents
        // in size.
        Vector3 right_top = camTransform.InverseTransformPoint(cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1)));

        Vector3 ext_v = right_top - left_bottom;
		
		// Now compute the scale factor required to fit mesh in camera frustum
        float scaleFactor = Mathf.Max(xExtent / ext_v.x, zExtent / ext_v.y);

        t.position += camTransform.forward * scaleFactor;
	}
	
	public void Update()
	{
		background.enabled = Tine.isShowingSettings;
		
		// While confirming, the backdrop fades to instructionBackdropOpacity and the map is hidden
		// behind the instruction.
		BackdropPlane.color = new Color(1,1,1,(isConfirming)?instructionBackdropOpacity:1f);
		renderers.drawing = !isConfirming;
		instruction.enabled = isConfirming;
		
		if(isConfirming)
			return;
		
		if(_priorRot!=rotationOff)
		{
			_priorRot = rotationOff;
			_rotationOff = Quaternion.Euler(rotationOff);
		}
		
		renderers.SetMaterials(MapActive,MapInactive);
		
		if(Tine.region == Region.None)
			isSkummaConfirming = false;
		
		// Region VE with the one-liter carton asks the yes/no question before confirming; every
		// other choice goes straight to confirmation.
		if(Tine.isCartonSelected && Tine.region != Region.None && !isConfirming)
		{
			if(Tine.region == Region.VE && !Tine.isSevenFourths){
				isSkummaConfirming = true;
			}
			else
			{
				isConfirming = true;
			}
		}
		
		fitInCamera();
		
		// Clicks that miss every region collider leave the current region unchanged.
		if(Input.GetMouseButtonDown(0)){
			
			Ray ray = GUICam.ScreenPointToRay(Input.mousePosition);
			
			Region reg = colliders.Raycast(ray);
			if(reg != Region.None)
				Tine.region = reg;
		}
	}
	
	

	public GUIStyle regionStyle;
	
	public void OnGUI()
	{
		if(!Tine.showingGUI)
			return;
		
		if(!isConfirming)
		{
				// The selected carton button is tinted activeColor and the other inactiveColor;
				// with nothing selected, both are inactive.
				GUI.color = (Tine.isCartonSelected)?((Tine.isSevenFourths)?inactiveColor:activeColor):inactiveColor;
				if(OneLiterButton.Draw()){
					Tine.isCartonSelected = true;
					Tine.isSevenFourths = false;
				}
				
				GUI.color = (Tine.isCartonSelected)?((Tine.isSevenFourths)?activeColor:inactiveColor):inactiveColor;
				if(SevenFourthsButton.Draw()){
					Tine.isCartonSelected = true;
					Tine.isSevenFourths = true;
				}
		}
		
		
		if(isSkummaConfirming && !isConfirming)
		{
			Color old = GUI.color;
			// A nearly opaque white sheet covers the screen behind the question.
			GUI.color = new Color(1,1,1,0.9f);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),Tine.whitePX);
			
			GUI.color = old;
			isSkummaText.Draw();
			if(isSkumma.Draw())
			{
				Tine.isSkumma = true;
				isConfirming=true;
			}
			if(isntSkumma.Draw())
			{
				Tine.isSkumma = false;
				isConfirming=true;
			}
		}
		
		if(isConfirming)
		{
			Color old = GUI.color;
			if(Tine.hasTracking)
				GUI.color = Color.Lerp(Color.red,Color.white,Mathf.PingPong(Time.time*1.5f,1f));
			
			if(RunButton.Draw())
			{
				Tine.isShowingSettings = false;
				Tine.isCartonSelected = false;
				Tine.regionDirty = true;
				Tine.isPaused = false;
				instruction.enabled = false;
				isConfirming = false;
				background.enabled = false;
				// Disabling the component stops its Update and OnGUI calls until something enables
				// it again.
				enabled = false;
			}
			GUI.color = old;
		}
	}
}
