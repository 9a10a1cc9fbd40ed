/*
 * Moves an animated cow around a closed loop built from its control points, and reacts to clicks
 * with sounds and layered animations. Start closes the loop, smooths it with Catmull-Rom
 * subdivision, and thins it into subPoints. It also records cumulative lengths so Evaluate can map
 * a walked distance to a position. Each Update advances blend timers and swaps the story and idle
 * animations when the static Tine.hasEnded flag flips. While that flag is false the cow is held at
 * its start pose; otherwise it alternates randomly between walking and idling, and LateUpdate
 * bends the spine and head toward lookTarget while headLook is above zero.
 */
using UnityEngine;

[System.Serializable]
public class regionQuip
{
	public AudioClip quipA;
	public AudioClip quipB;
	public AudioClip quipC;	
	
	/// <summary>
	/// Indexes 0, 1 and 2 map to the three clips; any other index, including negatives, falls back
	/// to quipA.
	/// </summary>
	public AudioClip this[int index]
	{
		get
		{
			switch(index){
			case 0: return quipA;
			case 1: return quipB;
			case 2: return quipC;
			default: return quipA;					
			}
		}
	}
}

[System.Serializable]
public class regionedQuips
{
	public regionQuip MI;
	public regionQuip VE;
	public regionQuip NO;
	public regionQuip OS;
	public regionQuip SO;
	
	/// <summary>
	/// Picks the clip set for the current Tine.region; regions without a field here, such as None,
	/// get NO's set.
	/// </summary>
	public regionQuip active
	{
		get
		{
			switch(Tine.region)
			{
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
			default:
				return NO;
			}
		}
	}
}

[RequireComponent(typeof(Animation))]
public class CowPathWalker : MonoBehaviour
{
	public bool isWalking;
	
	public Vector3[] points = new Vector3[]{Vector3.left,Vector3.forward,Vector3.right};
	public Vector3[] subPoints;
	
	public float walkFadeTime = 0.5f;
	public string walkLeft = "anim_cow_turn_left";
	public string walkNorm = "anim_walk";
	public string walkRight = "anim_cow_turn_right";
	
	public string QuipA = "anim_quip1";
	public string QuipB = "anim_quip2";
	public string QuipC = "anim_quip3";
	public string Poked = "anim_poke";
	public float DelayPerQuip = 2f;
	
	public string StoryAnim = "anim_story_browncow";
	public string Idle = "anim_cow_idle";
	
	public regionedQuips quips;
	public Collider pokeBody;
	public Collider OtherCowBody;
	
	public float walkSpeed = 1f;
	public float turnPrediction = 0.2f;
	
	public float minPauseTime = 2f;
	public float maxPauseTime = 8f;
	public float minWalkTime = 3f;
	public float maxWalkTime = 8f;
	
	/// <summary>
	/// Number of subdivision passes in splitPath; each pass turns n segments into 4n.
	/// </summary>
	private const int sItr = 3;
	/// <summary>
	/// Heading change in degrees that makes splitPath keep a point while thinning.
	/// </summary>
	private const float angleTolerance = 2f;
	/// <summary>
	/// Distance from the last kept point beyond which splitPath keeps a point while thinning.
	/// </summary>
	private const float distanceLimit = 0.5f;
	private Animation Anim;
	public Transform Spine4;
	public Transform Spine5;
	public Transform Head;
	public Transform QuipMixJoint;
	public Transform lookTarget;
	public Transform TailRoot;
	public float walkedDistance;
	
	public AnimationCurve turnWeight;
	
	private Vector3 startingPos;
	private Quaternion startingRot;
	
	/// <summary>
	/// lengthHints[i] is the path length from subPoints[0] to subPoints[i], so it rises from 0 to
	/// pathLength and can be binary searched.
	/// </summary>
	private float[] lengthHints;
	private float pathLength;
	
	public int timesPoked = 0;
	
	public AnimationCurve QuipHeadlook;
	public float lookingTime;
	public bool isOnThirdQuip;
	
	void Start()
	{
		startingPos = transform.localPosition;
		startingRot = transform.localRotation;
		
		// Appending the first point closes the loop; subdividePath's neighbour wrapping assumes
		// the last point repeats the first.
		Vector3[] pts = new Vector3[points.Length+1];
		System.Array.Copy(points,0,pts,0,points.Length);
		pts[pts.Length-1] = points[0];
		
		
		subPoints = splitPath(pts);
		
		pathLength = 0f;
		// Cumulative lengths: for subPoints at x = 0, 1 and 3, lengthHints is {0, 1, 3} and
		// pathLength is 3.
		lengthHints = new float[subPoints.Length];
		lengthHints[0] = 0f;
		for(int l=1;l<subPoints.Length;l++)
		{
			float dist = Vector3.Distance(subPoints[l],subPoints[l-1]);
			pathLength+=dist;
			lengthHints[l] = pathLength;
		}
		
		
		string log = "Sub Points:";
		for(int i=0;i<subPoints.Length;i++)
			log+=((i==0)?" ":", ")+"("+subPoints[i].x+","+subPoints[i].y+","+subPoints[i].z+")";
		
		Debug.Log(log);
		
		log = "Transformed Points:";
		for(int i=0;i<subPoints.Length;i++)
		{
			Vector3 pt = transform.parent.TransformPoint(subPoints[i]);
			log+=((i==0)?" ":", ")+"("+pt.x+","+pt.y+","+pt.z+")";
		}
		
		Debug.Log(log);
		
		
		Anim = animation;
		// Quips are additive on layer 10 and only affect the bones under QuipMixJoint, so they
		// play over walking. The poke sits above them on layer 15, the story on layer 100
		// overrides everything, and idle on layer -1 is lowest.
		Anim[QuipA].AddMixingTransform(QuipMixJoint);
		Anim[QuipB].AddMixingTransform(QuipMixJoint);
		Anim[QuipC].AddMixingTransform(QuipMixJoint);
		Anim[QuipA].blendMode = AnimationBlendMode.Additive;
		Anim[QuipB].blendMode = AnimationBlendMode.Additive;
		Anim[QuipC].blendMode = AnimationBlendMode.Additive;
		Anim[QuipA].layer = 10;
		Anim[QuipB].layer = 10;
		Anim[QuipC].layer = 10;
		
		Anim[Poked].layer = 15;
		Anim[Poked].blendMode = AnimationBlendMode.Additive;
		Anim[Poked].AddMixingTransform(transform);
		
		Anim[StoryAnim].layer = 100;
		Anim[walkLeft].layer = 7;
		Anim[walkRight].layer = 6;
		Anim[walkNorm].layer = 5;
		
		Anim[Idle].layer = -1;
		
		// All locomotion clips keep playing at once, and their weights are set each frame by
		// weighIdleWalk and TurnLeftRight, so the turn clips start at zero.
		Anim.Play(walkLeft);
		Anim.Play(walkRight);
		Anim.Play(Idle);
		Anim.Play(walkNorm);
		
		Anim[walkLeft].weight = 0f;
		Anim[walkRight].weight = 0f;
	}
		
		public float nextWalkTime;
		public float nextPauseTime;
		
		public bool forceWalking;
		
		private float transTime;
		
		public bool Idling;
		
		public bool wasWandering;
	
		/// <summary>
		/// Time before which clicks are ignored; it is set DelayPerQuip seconds ahead on every
		/// click past it.
		/// </summary>
		private float canQuipTime;
		
		private void handleLookTime()
		{
			lookingTime-=Time.deltaTime;
			// During the third quip, headLook follows QuipHeadlook at the fraction of clip time
			// left, going from 1 toward 0. When the countdown passes zero, headLook is reset so
			// LateUpdate stops turning the head.
			if(isOnThirdQuip)
			{
				headLook = QuipHeadlook.Evaluate(lookingTime/quips.active[2].length);
		
				if(lookingTime<0f)
				{
					headLook = 0f;
					isOnThirdQuip = false;
				}
				
			}
		}
		
		private bool handleInvalidBreak()
		{
			// Returns true while the story is still running. Timers and walked distance are zeroed
			// and the cow is snapped to the pose it had in Start, so later walking restarts from
			// the loop's beginning, and Update skips walking and clicks.
			Transform t = transform;
			if(!Tine.hasEnded){
				nextWalkTime = 0f;
				nextPauseTime = 0f;
			
				walkedDistance = 0f;
				t.localPosition = startingPos;
				t.localRotation = startingRot;
				return true;
			}
			return false;
		}
		
		private void transIdleWalk()
		{
			// Toggles Idling once the relevant timer passes, and restarts the one-second
			// cross-blend by setting transTime to 1. Both timers are rerolled from now, so zeroing
			// them forces a toggle on the next frame.
			float time = Time.time;
			
			if(!Idling && time > nextWalkTime){
				Idling = true;
				transTime = 1f;
				
				nextWalkTime = time + Random.Range(minWalkTime,maxWalkTime);
				nextPauseTime = time + Random.Range(minPauseTime, maxPauseTime);
			}
			else if(Idling && time > nextPauseTime){
				Idling = false;
				transTime = 1f;
				
				nextWalkTime = time + Random.Range(minWalkTime,maxWalkTime);
				nextPauseTime = time + Random.Range(minPauseTime, maxPauseTime);
			}
		}
		private void weighIdleWalk()
		{
			// transTime decays from 1 to 0, so the newly chosen state's weight rises: while Idling
			// with transTime 0.25, idle weighs 0.75 and walking weighs 0.25.
			if(Idling)
			{
				Anim[Idle].weight = 1f-transTime;
				Anim[walkNorm].weight = transTime;
			}
			else
			{
				Anim[Idle].weight = transTime;
				Anim[walkNorm].weight = 1f-transTime;
				
			}
		}
		private void TurnLeftRight(Vector4 dddt)
		{	
			
			// walkWeight equals walkNorm's current weight, so the cow advances along the path only
			// as much as it visibly walks, and glides to a stop while blending to idle.
			float walkWeight = (Idling)?transTime:1f-transTime;
			walkedDistance+=walkSpeed*(Time.smoothDeltaTime*walkWeight);
			Anim[walkLeft].weight = 0f;
			Anim[walkRight].weight = 0f;
			
			// A negative w from dddEval drives the right-turn clip and any other value drives the
			// left one, each scaled by turnWeight and by walkWeight.
			if(dddt.w < 0){
				Anim[walkRight].weight = turnWeight.Evaluate(Mathf.Abs(dddt.w))*walkWeight;
			}
			else{
				Anim[walkLeft].weight = turnWeight.Evaluate(dddt.w)*walkWeight;
			}
		}
		
		private void applyRot(Vector3 tan)
		{
			// tan is in the parent's local space, matching localRotation.
			transform.localRotation = Quaternion.LookRotation(tan,Vector3.up);
		}
		
		private void applyPos(Vector3 pos)
		{
			transform.localPosition = pos;
		}
		
		
		public float headLook;
		
	private void walkingBlock()
	{
		if(Tine.hasEnded)
		{
			// weighIdleWalk runs before transIdleWalk, so a toggle made this frame shows in the
			// weights from the next frame.
			weighIdleWalk();
			transIdleWalk();
			
			Vector3 point = solvePoint();
			
			Vector4 dddt;
			Vector3 tan;
			solveTan(out tan, point);
			solvedddt(out dddt);
			
			TurnLeftRight(dddt);
			
			applyPos(point);
			applyRot(tan);
			
			
			if(!Idling)
			{
				// Looks ahead along the heading, turned into world space by the parent's rotation,
				// for twice turnPrediction. If the other cow's collider is hit, both timers are
				// zeroed so transIdleWalk switches this cow to idling on the next frame.
				Vector3 colliderCenter = pokeBody.bounds.center;
				Ray gazeRay = new Ray(colliderCenter,transform.parent.rotation*tan);
				Debug.DrawRay(gazeRay.origin,gazeRay.direction*turnPrediction);
			
				RaycastHit hit;
				if(OtherCowBody.Raycast(gazeRay, out hit, (turnPrediction*2f)))
				{
					Debug.DrawLine(hit.point, gazeRay.origin, Color.red);
					
					nextWalkTime = 0f;
					nextPauseTime = 0f;
				}
			}
		}
	}
	
	private Vector3 solvePoint()
	{
		return Evaluate(walkedDistance);
	}
	
	private void solveTan(out Vector3 tan, Vector3 ePoint)
	{
		// Forward difference of 0.03 along the path; Evaluate wraps the distance, so this also
		// works across the loop's end.
		tan = Evaluate(walkedDistance+0.03f)-ePoint;
		tan.Normalize();
	}
	
	private void solvedddt(out Vector4 dddt)
	{
		dddt = dddEval(walkedDistance, turnPrediction);
	}
	
	private void handleStateChange()
	{
		float deltatime = Time.smoothDeltaTime;
		// transTime falls by about one per second, so each idle/walk blend lasts roughly a second.
		transTime = Mathf.Clamp01(transTime-deltatime);
		
		// When Tine.hasEnded changes, ending the story swaps the story clip for idle, and the
		// reverse swaps back. The poke count also restarts, so the quips play in order again.
		if(Tine.hasEnded != wasWandering)
		{
			Anim.Stop((Tine.hasEnded)?StoryAnim:Idle);
			Anim.Play((Tine.hasEnded)?Idle:StoryAnim);
			Debug.Log("Starting "+((Tine.hasEnded)?Idle:StoryAnim)+" Stopping "+((Tine.hasEnded)?StoryAnim:Idle));
			
			wasWandering = Tine.hasEnded;
			timesPoked = 0;
		}
	}

	public void Update()
	{
		// forceWalking keeps the story flag set, which lets walking run without the story ending.
		if(forceWalking)
			Tine.hasEnded = true;
		
		
		// State change and look time run before the early return, so blends and the head look keep
		// updating while the cow is held at its start.
		handleStateChange();
		handleLookTime();
		
		if(handleInvalidBreak())
			return;
		
		
		bool hasClicked = Input.GetMouseButtonDown(0);
		
		walkingBlock();
		
		if(hasClicked && Time.time>canQuipTime)
		{
			
			// The cooldown restarts on any click past it, even one that misses the cow.
			canQuipTime = Time.time+DelayPerQuip;
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			bool inRange = pokeBody.Raycast(ray,out hit,Mathf.Infinity);
			if(inRange)
			{
				// The first three pokes play quips 0, 1 and 2 in order. From the fourth, q is 0 or
				// 1 from Random.Range's integer form, bumped by one when it equals the last quip,
				// so 0 becomes 1 and 1 becomes 2.
				int q = timesPoked;
				
				timesPoked++;
				
				if(timesPoked>3){
					q = Random.Range(0,2);
					if(q==lastQuip)
						q = (1+q)%3;
					
					lastQuip = q;
				}

				GameObject go = new GameObject("Temporary Sound");
				AudioSource audioSrc = go.AddComponent<AudioSource>();
				AudioClip quipClip = quips.active[q];
				audioSrc.clip = quipClip;
				audioSrc.Play();
				
				
				quipAudio = go.transform;// temporary sound will be destroyed but quipAudio still points so we capture singular Point until clip ends.
				
				Destroy(go,quipClip.length);
				
				// The quip index picks the additive animation: 1 is QuipB, 2 is QuipC, and
				// anything else is QuipA.
				string addQuip = QuipA;
				
				if(q == 1)
					addQuip = QuipB;
				else if(q == 2)
					addQuip = QuipC;
				
				// Only the third quip turns the head, for as long as its clip lasts.
				if(q==2)
				{
					lookingTime=quipClip.length;
					isOnThirdQuip = true;
				}
				
				Anim.CrossFade(Poked,0.3f);
				Anim.CrossFade(addQuip,1f);
			}
			
		}
		
		// Keeps the sound's source on the main camera while the clip plays; after the temporary
		// object is destroyed, Unity's null check fails and this stops.
		if(quipAudio)
		{
			quipAudio.position=Camera.main.transform.position;
		}


	}
	
	void OnDrawGizmosSelected()
	{
		// Draws the control points as small spheres and the smoothed loop as lines. While playing,
		// the cached subPoints are drawn; in the editor the path is rebuilt on each call.
		if(points!=null)
		{
			Vector3[] pts = new Vector3[points.Length+1];
			System.Array.Copy(points,0,pts,0,points.Length);
			pts[pts.Length-1] = points[0];
			
			Gizmos.color = Color.green;
			
			Gizmos.DrawWireSphere(transform.parent.TransformPoint(points[0]),0.03f);
			for(int i=1;i<points.Length;i++){
				Gizmos.DrawWireSphere(transform.parent.TransformPoint(points[i]),0.03f);
			}
			
			Gizmos.color = Color.Lerp(Color.red,Color.clear,0.3f);
			
			Vector3[] sPts = (Application.isPlaying)?subPoints:splitPath(pts);
			for(int i = 1; i < sPts.Length; i++)
			{
				// Colour cycles from red to green once per control point along the loop: with 3
				// points, a segment ending halfway gives Repeat(1.5, 1) = 0.5. pathLength stays 0
				// until Start runs, so before that the lines keep one colour.
				if(pathLength>0f)
					Gizmos.color = Color.Lerp(Color.red,Color.green,Mathf.Repeat((lengthHints[i]/pathLength)*points.Length,1f));
				
				Gizmos.DrawLine(transform.parent.TransformPoint(sPts[i]),transform.parent.TransformPoint(sPts[(i-1)]));
			}
		}
	}
	
	private int lastQuip;
	
	private float angleClamp(float angle, float mag)
	{
		// Euler angles arrive in 0 to 360. Below 180 counts as a positive turn capped at mag;
		// otherwise it is a negative turn kept no further than 360 - mag. With mag 30, 50 gives
		// 30, 350 stays, and 300 gives 330.
		if(angle < 180f)
			return (angle < mag)?angle:mag;
		else
			return (angle > 360f - mag)?angle:360f-mag;
		
	}
	
	Transform quipAudio;
	
	public void LateUpdate()
	{
		// Runs after animation has posed the bones, so these rotations replace the animated ones
		// for this frame.
		if(headLook<=0f)
			return;
		
		// The animated rotations are saved for blending when headLook is below 1.
		Quaternion Spine4off = Spine4.localRotation;
		Quaternion Spine5off = Spine5.localRotation;
		Quaternion Headoff= Head.localRotation;

            
            headLook = Mathf.Clamp01(headLook);

			Vector3 target = lookTarget.position;
			// Each bone is reset to a fixed base rotation and the target is expressed in that
			// bone's space. The look rotation toward it is then clamped per axis before being
			// applied; for Spine4 and the head, the y and z quaternion parts are swapped first.
			Spine4.localRotation = Quaternion.AngleAxis(90f, Vector3.right);
		   	Vector3 relativeNeckVec = Spine4.InverseTransformPoint(target);
		    Quaternion _rotationOff = Quaternion.LookRotation(relativeNeckVec);
		
		   	_rotationOff = new Quaternion(_rotationOff.x, _rotationOff.z, _rotationOff.y, _rotationOff.w);
	   		Vector3 euler = _rotationOff.eulerAngles;
		   	_rotationOff = Quaternion.Euler(angleClamp(euler.x,40f), angleClamp(euler.y,30f), angleClamp(euler.z,60f));
	   		// Spine4 keeps 60% of the clamped look, mixed with its base rotation, before the fixed
	   		// correction is applied.
	   		Spine4.localRotation = Quaternion.Slerp(_rotationOff, Spine4.localRotation, 0.4f) * Quaternion.AngleAxis(290f, Vector3.right);
         
		    
		    Spine5.localRotation = Quaternion.AngleAxis(110f, Vector3.right);

		    relativeNeckVec = Spine5.InverseTransformPoint(target);
		
		    _rotationOff = Quaternion.LookRotation(relativeNeckVec);
         		
		    euler = _rotationOff.eulerAngles;
		    _rotationOff = Quaternion.Euler(angleClamp(euler.x,30f), angleClamp(euler.y,5f), angleClamp(euler.z,30f));
				
				
		   	Spine5.localRotation = _rotationOff;
		
		Head.localRotation = Quaternion.AngleAxis(108f,Vector3.right);
		   	relativeNeckVec = Head.InverseTransformPoint(target);
		
		    _rotationOff = Quaternion.LookRotation(relativeNeckVec);
		    _rotationOff = new Quaternion(_rotationOff.x, _rotationOff.z, _rotationOff.y, _rotationOff.w);	
		    
		    euler = _rotationOff.eulerAngles;
		    _rotationOff = Quaternion.Euler(angleClamp(euler.x,40f), angleClamp(euler.y, 30f), angleClamp(euler.z, 40f));
		    
				Head.localRotation = _rotationOff*Quaternion.AngleAxis(40f, Vector3.right);
			// A partial headLook blends each bone from its animated rotation toward the look pose;
			// for example, 0.5 lands halfway.
			if(headLook<1f){
				
				Head.localRotation = Quaternion.Slerp(Headoff,Head.localRotation, headLook);
				Spine4.localRotation = Quaternion.Slerp(Spine4off,Spine4.localRotation, headLook);
				Spine5.localRotation = Quaternion.Slerp(Spine5off,Spine5.localRotation, headLook);
			}
			
	}
	
	
//------------------------	
	
	public Vector3[] splitPath(Vector3[] path)
	{
		// Three subdivision passes turn 3 control points, which become 4 with the closing copy,
		// into 13, then 49, then 193 points.
		for(int pass = 0;pass < sItr; pass++)
			path = subdividePath(path);
		
		System.Collections.Generic.List<Vector3> simp = new System.Collections.Generic.List<Vector3>();
		Vector3 start = path[0];
		Vector3 heading = (path[1]-path[0]).normalized;
	
		int pLength = path.Length;
	
		simp.Add(start);
		
		// Thinning keeps a point when it lies more than distanceLimit from the last kept point, or
		// when the heading to the next point differs from the kept heading by more than
		// angleTolerance degrees.
		for(int i = 1; i < pLength; i++)
		{
			Vector3 testPoint = path[i];
			Vector3 testHeading = (path[(i+1<pLength)?i+1:pLength-1]-testPoint).normalized;
			bool needsSimp = false;
			if(Vector3.Distance(start,testPoint) > distanceLimit)
				needsSimp = true;
			
			if(Vector3.Angle(heading,testHeading)>angleTolerance)
				needsSimp = true;
	
			if(needsSimp)
			{
				heading = testHeading;
				start = testPoint;
				simp.Add(start);
			}
		}
		
	
	
		// The end point is always kept so the thinned loop still closes.
		if (simp[simp.Count-1]!=path[pLength-1])
		    simp.Add(path[pLength-1]);
		
		return simp.ToArray();
	}
	
	
	public Vector3[] subdividePath(Vector3[] path)
	{
		System.Collections.Generic.List<Vector3> subdivpath = new System.Collections.Generic.List<Vector3>();
		int pLength = path.Length;
		
		Vector3 start = path[0]-path[1];
		start+=path[0];
		
		Vector3 end = path[pLength-2]-path[pLength-1];
		end+=path[pLength-1];
		
		// For each segment path[i] to path[i+1], the input point is kept and three Catmull-Rom
		// points are added at u 0.25, 0.5 and 0.75, so n points become 4(n-1)+1.
		for(int i = 0; i < pLength-1; i++)
		{
			subdivpath.Add(path[i]);
			// Neighbour points wrap around the closed loop: before the first point comes
			// path[pLength-2], and after the end come path[0] and path[1].
			Vector3[] pts = new Vector3[]{(i==0)?path[path.Length-2]:path[i-1],path[i],(i+2<pLength)?path[i+1]:path[0],(i+3<pLength)?path[i+2]:(i+2<pLength)?path[0]:path[1]};
			subdivpath.Add(catmull(0.25f,pts[0],pts[1],pts[2],pts[3]));
			subdivpath.Add(catmull(0.5f,pts[0],pts[1],pts[2],pts[3]));
			subdivpath.Add(catmull(0.75f,pts[0],pts[1],pts[2],pts[3]));
		}
		
		subdivpath.Add(path[pLength-1]);
			
		return subdivpath.ToArray();
	}
	
	
	public Vector3 catmull(float u, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		// Uniform Catmull-Rom: u 0 returns p2 and u 1 returns p3, so the curve passes through the
		// two middle points while p1 and p4 only shape it.
		float uu = u*u;
		float uuu = uu*u;
		return (p1*((-0.5f*uuu)+uu-(0.5f*u)))+(p2*((1.5f*uuu)-(2.5f*uu)+1f))+(p3*((-1.5f*uuu)+(2f*uu)+(0.5f*u)))+(p4*((0.5f*uuu)-(0.5f*uu)));	
	}
	
	
        public Vector3 Evaluate(float distance)
        {
        	Debug.Log("Evaluation for "+distance);
        	// Repeat wraps any distance, including negative ones, into the loop: on a loop of
        	// length 10, -0.2 becomes 9.8.
        	float q = Mathf.Repeat(distance, pathLength);
        	int p = System.Array.BinarySearch(lengthHints,q);
        	
        	// An exact hit names its own index; otherwise the complement of the result is the
        	// first larger entry, and the segment starts one before it. With lengthHints {0, 1, 3}
        	// and q 2, the index is 1 and t is 0.5.
        	int index = (p<0)?(~p)-1:p;
        	
	
	        float t = Mathf.InverseLerp(lengthHints[index],lengthHints[index+1],q);
	        return Vector3.Lerp(subPoints[index],subPoints[index+1],t);
        }
        
        public Vector4 dddEval(float distance, float fwidth)
		{
			// Samples the path fwidth behind and fwidth ahead; a distance below zero wraps through
			// Evaluate.
			Vector3 pt0 = Evaluate(distance-fwidth);
			Vector3 pt1 = Evaluate(distance);
			Vector3 pt2 = Evaluate(distance+fwidth);
			
			Vector3 yAxis = Vector3.up;
			
			Debug.DrawRay(pt0,yAxis, Color.yellow);
			Debug.DrawRay(pt2,yAxis, Color.yellow);
			
			Vector3 gLook = (pt0-pt1).normalized;
			Vector3 lLook = (pt1-pt2).normalized;
			
			// Crossing each backward direction with up gives a sideways vector for the incoming
			// and outgoing segments, and their average is returned in xyz.
			Vector3 eval0 = Vector3.Cross(gLook,yAxis);
			Vector3 eval1 = Vector3.Cross(lLook,Vector3.up);
			
			Vector3 dddir = (eval0+eval1)*0.5f;
			
			// w is the outgoing backward direction dotted with that averaged side vector. On a
			// straight stretch both side vectors are perpendicular to it, so w is 0, and the sign
			// changes with the bend's direction.
			float heading = Vector3.Dot(lLook,dddir);
             
             Vector4 dddt = dddir;
             dddt.w = heading;
             
             return dddt;
		}
}
