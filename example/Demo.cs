// The host's part: builds the scene in code, each component wired as a scene would, then plays it
// with commands from standard input, a line at a time, at 30 frames a second.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the components Build wires up so that Run and Print can reach them later; no behaviour's
/// Start runs until the first Player.Frame.
/// </summary>
public class Demo
{
	/// <summary>
	/// Run's wait command converts seconds to frames with a factor of 30, which matches this step,
	/// so changing one means changing the other.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	public Camera guiCam, mainCam;
	public RegionMap map;
	public TrackableBehaviour carton;
	public TrackerBehaviour tracker;
	public TrackerEventHandler trackerHandler;
	public MeshRenderer sign;
	public PushUp pushUp;
	public ScaleIn scaleIn;
	public CowPathWalker[] cows;
	public SphereDefs spheres;
	public SpeedGraph graph;
	public UISocialPost social;

	static Material Mat(string name) { return new Material("") { name = name }; }
	static AnimationCurve Curve(params float[] tv)
	{
		// Reads the arguments as time, value pairs: Curve(0, 0, 1, 1) gives keys (0, 0) and (1,
		// 1). An odd count drops the last number, since the pair count is the length halved and
		// rounded down.
		return new AnimationCurve(Enumerable.Range(0, tv.Length / 2).Select(i => new Keyframe(tv[2 * i], tv[2 * i + 1])).ToArray());
	}

	static GameObject Obj(string name, Transform parent, Vector3 pos, Vector3 scale)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		return go;
	}

	static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 scale)
	{
		GameObject go = Obj(name, parent, pos, scale);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<MeshCollider>();
		return go;
	}

	/// <summary>
	/// Every button is 220 by 80 pixels, placed at the anchor fraction of the screen plus the
	/// offset. The Run button, anchored at (0.5, 1) with offset (-110, -100), lands at (370, 540)
	/// on the 960 by 640 screen, centred at the bottom.
	/// </summary>
	static AnchoredButton Button(float ax, float ay, float x, float y, string text)
	{
		return new AnchoredButton { anchorX = ax, anchorY = ay, rect = new Rect(x, y, 220, 80), text = text };
	}

	public static Demo Build()
	{
		// Empties the player's scene list, pending destroys, recorded GUI and clock first, so a
		// second Build starts from nothing.
		Player.NewScene();
		Screen.width = 960;
		Screen.height = 640;
		Demo d = new Demo();
		Vector3 one = new Vector3(1, 1, 1);

		d.guiCam = Obj("GUICamera", null, new Vector3(0, 100, 0), one).AddComponent<Camera>();
		GameObject ar = Obj("ARCamera", null, new Vector3(0, 4, -7), one);
		ar.tag = "MainCamera";
		// Looks from (0, 4, -7) along (0, -4, 7), which points straight at the world origin where
		// the map is built.
		ar.transform.rotation = Quaternion.LookRotation(new Vector3(0, -4, 7));
		d.mainCam = ar.AddComponent<Camera>();
		d.tracker = ar.AddComponent<TrackerBehaviour>();
		d.trackerHandler = ar.AddComponent<TrackerEventHandler>();

		GameObject tine = new GameObject("Tine");
		// Tine sets hasEnded once unpaused scene time passes 10 seconds, about 300 frames at
		// FrameTime.
		tine.AddComponent<Tine>().storyLength = 10f;
		// Sits on the same object as Tine so that Tine.Start finds it and registers as its
		// handler; the track command sets this component's status.
		d.carton = tine.AddComponent<TrackableBehaviour>();

		// The map: five regions on a plane, which RegionMap turns to face the GUI camera.
		GameObject mapObj = new GameObject("Map");
		Vector3 tile = new Vector3(0.9f, 0.1f, 0.9f);
		RegionMap map = d.map = mapObj.AddComponent<RegionMap>();
		map.colliders = new ColliderSet();
		map.renderers = new RendererSet();
		foreach (var r in new[] { ("NO", 0f, -1.5f), ("MI", 0f, -0.5f), ("VE", 1f, 0.5f), ("OS", -1f, 0.5f), ("SO", 0f, 1.5f) })
		{
			GameObject go = Box(r.Item1, mapObj.transform, new Vector3(r.Item2, 0, r.Item3), tile);
			// The region name must match a field of ColliderSet and of RendererSet exactly;
			// GetField returns null for any other name, and SetValue then throws.
			typeof(ColliderSet).GetField(r.Item1).SetValue(map.colliders, go.GetComponent<MeshCollider>());
			typeof(RendererSet).GetField(r.Item1).SetValue(map.renderers, go.GetComponent<MeshRenderer>());
		}
		map.instruction = Obj("InstructionPlane", mapObj.transform, Vector3.zero, one).AddComponent<MeshRenderer>();
		map.background = Obj("BackgroundPlane", mapObj.transform, Vector3.zero, one).AddComponent<MeshRenderer>();
		map.GUICam = d.guiCam;
		map.MapActive = Mat("MapActive");
		map.MapInactive = Mat("MapInactive");
		map.BackdropPlane = Mat("Backdrop");
		map.instructionBackdropOpacity = 0.5f;
		map.inactiveColor = Color.grey;
		map.activeColor = Color.white;
		map.OneLiterButton = Button(1, 0.5f, -240, -90, "1 L");
		map.SevenFourthsButton = Button(1, 0.5f, -240, 10, "1.75 L");
		map.RunButton = Button(0.5f, 1, -110, -100, "Run");
		map.isSkummaText = Button(0, 0.5f, 20, -140, "Skummet?");
		map.isSkumma = Button(0, 0.5f, 20, -40, "Yes");
		map.isntSkumma = Button(0, 0.5f, 20, 60, "No");

		GameObject sign = Box("Sign", null, new Vector3(0, 2, 4), one);
		d.sign = sign.GetComponent<MeshRenderer>();
		sign.AddComponent<SignAlternate>().mats = new regionMats { MI = Mat("Sign MI"), NO = Mat("Sign NO"), OS = Mat("Sign OS"), SO = Mat("Sign SO"), VE = Mat("Sign VE") };

		// The intro: the barn and silo rise (the flag has no renderer), then the tree grows in.
		GameObject intro = Obj("Intro", null, new Vector3(0, 0, 4), one);
		intro.AddComponent<SceneAnimator>();
		d.pushUp = intro.AddComponent<PushUp>();
		d.pushUp.Curve = Curve(0, 0, 1, 1);
		d.pushUp.startDelay = 1f;
		d.pushUp.pushUpTime = 2f;
		d.pushUp.PushupObjects = new[] { Box("Barn", intro.transform, new Vector3(0, 0.5f, 0), one), Box("Silo", intro.transform, new Vector3(1.5f, 1, 0), new Vector3(0.5f, 2, 0.5f)), Obj("Flag", intro.transform, new Vector3(-1, 0.2f, 0), one) }.Select(g => g.transform).ToArray();
		d.pushUp.setHeight();
		d.scaleIn = intro.AddComponent<ScaleIn>();
		d.scaleIn.Curve = Curve(0, 0, 1, 1);
		d.scaleIn.startDelay = 2f;
		d.scaleIn.scaleObjects = new[] { Box("Tree", intro.transform, new Vector3(-2, 1, 0), new Vector3(0.5f, 2, 0.5f)).transform };

		// Two cows under one parent, each walking its own loop once the story is over.
		GameObject pasture = new GameObject("Pasture");
		d.cows = new CowPathWalker[2];
		string[] names = { "BrownCow", "WhiteCow" };
		for (int i = 0; i < 2; i++)
		{
			float x = i == 0 ? -2 : 2;
			GameObject cow = Obj(names[i], pasture.transform, new Vector3(x, 0, 0), one);
			cow.AddComponent<Animation>();
			CowPathWalker w = d.cows[i] = cow.AddComponent<CowPathWalker>();
			// The four points form a diamond around the cow's start: one unit to each side on x,
			// and 1.5 units ahead and behind on z.
			w.points = new[] { new Vector3(x - 1, 0, 0), new Vector3(x, 0, 1.5f), new Vector3(x + 1, 0, 0), new Vector3(x, 0, -1.5f) };
			w.StoryAnim = i == 0 ? "anim_story_browncow" : "anim_story_whitecow";
			w.pokeBody = Box("Body", cow.transform, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 1.6f)).GetComponent<MeshCollider>();
			w.Spine4 = w.QuipMixJoint = Obj("Spine4", cow.transform, new Vector3(0, 1, 0.6f), one).transform;
			w.Spine5 = Obj("Spine5", w.Spine4, new Vector3(0, 0, 0.2f), one).transform;
			w.Head = Obj("Head", w.Spine5, new Vector3(0, 0, 0.3f), one).transform;
			w.TailRoot = Obj("Tail", cow.transform, new Vector3(0, 1, -0.8f), one).transform;
			w.lookTarget = ar.transform;
			w.turnWeight = Curve(0, 0, 1, 1);
			// Rises from 0 to 1 over the first fifth, holds at 1 until 0.8, then falls back to 0
			// at 1; at 0.1 it gives 0.5.
			w.QuipHeadlook = Curve(0, 0, 0.2f, 1, 0.8f, 1, 1, 0);
			w.quips = new regionedQuips();
			foreach (string region in new[] { "MI", "VE", "NO", "OS", "SO" })
			{
				// Makes three two-second clips per region, named "MI quip 1" to "MI quip 3" and so
				// on; each region name must be a field of regionedQuips.
				AudioClip[] clips = Enumerable.Range(1, 3).Select(n => new AudioClip { name = region + " quip " + n, length = 2f }).ToArray();
				typeof(regionedQuips).GetField(region).SetValue(w.quips, new regionQuip { quipA = clips[0], quipB = clips[1], quipC = clips[2] });
			}
		}
		// These are wired after the loop because the second cow's body does not exist while the
		// first cow is being built.
		d.cows[0].OtherCowBody = d.cows[1].pokeBody;
		d.cows[1].OtherCowBody = d.cows[0].pokeBody;

		GameObject spheres = new GameObject("Spheres");
		d.spheres = spheres.AddComponent<SphereDefs>();
		d.spheres.mats = new[] { Mat("Ground") };
		d.spheres.spheres = new Renderer[] { Box("Ball", null, new Vector3(0, 0.5f, 3), new Vector3(1, 0.8f, 1)).GetComponent<MeshRenderer>() };

		d.graph = new GameObject("Graph").AddComponent<SpeedGraph>();

		GUIStyle clip = new GUIStyle { name = "attachmentClip" };
		clip.normal.background = new Texture2D(1, 1) { name = "attachmentClip" };
		d.social = new GameObject("Social").AddComponent<UISocialPost>();
		d.social.skin = new GUISkin { customStyles = new[] { new GUIStyle { name = "socialpost" }, new GUIStyle { name = "socialLogin" }, clip } };
		return d;
	}

	// Runs one command; returns false for one it doesn't know.
	public bool Run(string line)
	{
		// Dropping empty entries lets repeated spaces pass. An empty or all-space line gives no
		// words, so it falls to the default case and returns false.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A tap or typed text takes one frame, and the next frame shows what it did.
		int frames = 2;
		switch (w.Length > 0 ? w[0] : "")
		{
		// Coordinates are pixels from the top left. A missing argument throws
		// IndexOutOfRangeException and a non-number throws FormatException; Main catches neither.
		case "tap": Player.Tap(float.Parse(w[1]), float.Parse(w[2])); break;
		// Takes the raw line after the first "type" and one space, so inner spaces are kept: "type
		// hi there" types "hi there". A bare "type" throws, because index 5 is past its end.
		case "type": Player.Type(line.Substring(line.IndexOf("type") + 5)); break;
		// Rounds to whole frames: wait 1.5 runs 45 frames, while wait 0.01 rounds to 0 and runs no
		// frame.
		case "wait": frames = (int)Math.Round(float.Parse(w[1]) * 30); break;
		case "track": carton.SetStatus(w[1] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND); break;
		case "post": social.ShowPostWindow(w[1], w[2], w[3]); break;
		case "login": social.ShowLoginWindow(w[1]); break;
		default: return false;
		}
		// Player.Frame clears the tap and the typed text at the end of each frame, so only the
		// first of these frames sees them.
		for (int i = 0; i < frames; i++)
			Player.Frame(FrameTime);
		return true;
	}

	public void Print()
	{
		foreach (GUIControl c in GUI.controls)
			Console.WriteLine("  " + c);
		Console.WriteLine("  Tine: region " + Tine.region + ", carton " + (Tine.isCartonSelected ? Tine.isSevenFourths ? "1.75 L" : "1 L" : "none")
			+ ", skumma " + Tine.isSkumma + ", tracking " + Tine.hasTracking + ", paused " + Tine.isPaused
			+ ", scene time " + Tine.sceneTime.ToString("0.00") + ", story ended " + Tine.hasEnded);
		foreach (CowPathWalker cow in cows)
		{
			Vector3 s = mainCam.WorldToScreenPoint(cow.pokeBody.bounds.center);
			// WorldToScreenPoint measures y from the bottom, so subtracting it from Screen.height
			// gives the top-left pixel that a tap command can use to hit this cow's body.
			Console.WriteLine("  " + cow.gameObject.name + " at " + cow.transform.position + ", tap " + (int)s.x + " " + (int)(Screen.height - s.y) + ", plays "
				+ string.Join(", ", cow.animation.states.Values.Where(a => a.enabled && a.weight > 0).Select(a => a.name + " " + a.weight.ToString("0.00"))));
		}
		GameObject sound = GameObject.Find("Temporary Sound");
		if (sound)
			Console.WriteLine("  sound: " + sound.GetComponent<AudioSource>().clip.name);
	}

	public static void Main()
	{
		Demo demo = Build();
		// Running one frame before the first print runs the Start methods and records the first
		// GUI, so the opening listing is not empty.
		Player.Frame(FrameTime);
		demo.Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!demo.Run(line))
				Console.WriteLine("  commands: tap X Y, type TEXT, wait SECONDS, track found|lost, post IMAGE SERVICE USER, login SERVICE");
			else
				demo.Print();
		}
	}
}
