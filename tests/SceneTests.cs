using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the example's scene, started by one frame, through the stand-in's player loop.
public class SceneTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own scene. This initializer
	/// runs before the constructor body.
	/// </summary>
	readonly Demo d = Demo.Build();

	public SceneTests()
	{
		// Unknown is the generation most tests run under; the post-window test changes it to reach
		// another case.
		iPhoneSettings.generation = iPhoneGeneration.Unknown;
		Player.Frame(Demo.FrameTime);
	}

	/// <summary>
	/// The frame count is Math.Round(seconds * 30), so 0.1 gives 3 frames and 2.1 gives 63; it
	/// assumes thirty frames a second.
	/// </summary>
	static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 30); i++)
			Player.Frame(Demo.FrameTime);
	}

	static void Tap(float x, float y)
	{
		Player.Tap(x, y);
		Player.Frame(Demo.FrameTime);
	}

	static void TapWorld(Camera cam, Vector3 p)
	{
		Vector3 s = cam.WorldToScreenPoint(p);
		// WorldToScreenPoint measures y from the bottom of the screen, while Tap takes y from the
		// top, so y is flipped: with a height of 480, a screen y of 100 becomes a tap at 380.
		Tap(s.x, Screen.height - s.y);
	}

	void TapRegion(string name) { TapWorld(d.guiCam, GameObject.Find(name).transform.position); }
	void TapCow() { TapWorld(d.mainCam, d.cows[0].pokeBody.bounds.center); }

	/// <summary>
	/// Matches by label or by control kind, such as "TextArea"; First throws if nothing matches,
	/// which fails the test.
	/// </summary>
	static GUIControl Control(string text) { return GUI.controls.First(c => c.text == text || c.kind == text); }
	static bool Shows(string text) { return GUI.controls.Any(c => c.text == text); }

	static void Press(string text)
	{
		Rect r = Control(text).rect;
		// Taps the centre of the control's rect; a rect at (10, 20) that is 100 by 40 is tapped at
		// (60, 40).
		Tap(r.x + r.width / 2, r.y + r.height / 2);
	}

	void StartStory()
	{
		// Choosing a region before a carton lets the 1.75 L choice go straight to confirmation,
		// and the short wait lets Run appear before it is pressed.
		TapRegion("MI");
		Press("1.75 L");
		Frames(0.1f);
		Press("Run");
	}

	static string Sound()
	{
		GameObject go = GameObject.Find("Temporary Sound");
		// Gives null when no object named "Temporary Sound" exists, which the tests read as no
		// quip playing.
		return go ? go.GetComponent<AudioSource>().clip.name : null;
	}

	[Fact]
	public void TappingARegionChoosesAndLightsIt()
	{
		TapRegion("VE");
		Frames(0.1f);
		Assert.Equal(Region.VE, Tine.region);
		Assert.Same(d.map.MapActive, d.map.renderers.VE.sharedMaterial);
		Assert.Same(d.map.MapInactive, d.map.renderers.NO.sharedMaterial);

		// The map stays framed before the GUI camera when the camera moves.
		Vector3 before = d.map.transform.position - d.guiCam.transform.position;
		// The offset is compared exactly, so the map must follow the camera by the same vector.
		d.guiCam.transform.position += new Vector3(5, 0, 0);
		Frames(0.1f);
		Assert.Equal(before, d.map.transform.position - d.guiCam.transform.position);
	}

	[Fact]
	public void RegionRulesOrderMissAndVesk()
	{
		// A tap in the corner hits no region and leaves None.
		Tap(30, 30);
		Assert.Equal(Region.None, Tine.region);

		// Where colliders overlap, the earlier region of ColliderSet wins.
		GameObject.Find("NO").transform.localPosition = GameObject.Find("MI").transform.localPosition;
		TapRegion("MI");
		Assert.Equal(Region.MI, Tine.region);

		// VESK is set directly to check that it lights the VE map piece.
		Tine.region = Region.VESK;
		Frames(0.1f);
		Assert.Same(d.map.MapActive, d.map.renderers.VE.sharedMaterial);
		Assert.Same(d.map.MapInactive, d.map.renderers.MI.sharedMaterial);
	}

	[Fact]
	public void CartonConfirmsOnlyWithARegionAndRunStartsTheScene()
	{
		// A carton chosen without a region must not offer Run or the skim question.
		Press("1 L");
		Frames(0.1f);
		Assert.True(Tine.isCartonSelected && !Tine.isSevenFourths);
		Assert.False(Shows("Run") || Shows("Skummet?"));

		TapRegion("MI");
		Frames(0.1f);
		Assert.True(d.map.isConfirming && Shows("Run"));
		Assert.False(d.map.renderers.drawing);
		Assert.True(d.map.instruction.enabled);

		// Run is checked before and after a frame: the flags change on the press itself, while the
		// GUI controls disappear only after the next frame.
		Press("Run");
		Assert.True(Tine.regionDirty);
		Assert.False(Tine.isShowingSettings || Tine.isCartonSelected || Tine.isPaused);
		Assert.False(d.map.enabled || d.map.instruction.enabled || d.map.background.enabled);
		Frames(0.1f);
		Assert.False(Shows("Run") || Shows("1 L"));
	}

	[Theory]
	[InlineData("1 L", true)]
	[InlineData("1.75 L", false)]
	public void OnlyVeWithOneLiterAsksSkumma(string carton, bool asks)
	{
		TapRegion("VE");
		Press(carton);
		Frames(0.1f);
		Assert.Equal(asks, Shows("Skummet?"));
		Assert.Equal(!asks, d.map.isConfirming);
		if (asks)
		{
			Press("Yes");
			Assert.True(Tine.isSkumma && d.map.isConfirming);
		}
	}

	[Fact]
	public void SignShowsTheRegionMaterialWithVeForVeskAndNone()
	{
		// VESK and None both expect the VE sign material.
		foreach (var c in new[] { (Region.MI, "Sign MI"), (Region.SO, "Sign SO"), (Region.VESK, "Sign VE"), (Region.None, "Sign VE") })
		{
			Tine.region = c.Item1;
			Frames(0.1f);
			Assert.Equal(c.Item2, d.sign.sharedMaterial.name);
		}
	}

	[Fact]
	public void RunRestartsTheClockAndTheIntroRisesAndGrows()
	{
		Transform barn = d.pushUp.PushupObjects[0], tree = d.scaleIn.scaleObjects[0];
		StartStory();
		Frames(0.5f);
		// After 0.5 s the barn sits at 0.5 - 2 = -1.5, which is its resting y less the solved
		// height of 2, and the tree has not started to grow.
		Assert.Equal(0.5f, Tine.sceneTime, 3);
		Assert.False(Tine.hasEnded);
		Assert.Equal(0.5f - 2f, barn.localPosition.y, 3);
		Assert.Equal(Vector3.zero, tree.localScale);

		Frames(1.5f);
		// The barn rises 1 unit by 2 s into the scene and reaches its rest at 0.5 by 4 s, when the
		// tree's y scale has reached 2.
		Assert.Equal(0.5f - 1f, barn.localPosition.y, 3);
		Frames(2f);
		Assert.Equal(0.5f, barn.localPosition.y, 3);
		Assert.Equal(2f, tree.localScale.y, 3);

		Frames(6.1f);
		Assert.True(Tine.hasEnded);
		Tine.isPaused = true;
		// At 10.1 s the story has ended; pausing for another second must leave the clock at 10.1.
		Frames(1f);
		Assert.Equal(10.1f, Tine.sceneTime, 2);

		// A dirty region restarts the clock at zero and clears both hasEnded and the dirty flag.
		Tine.regionDirty = true;
		Frames(0.1f);
		Assert.Equal(0f, Tine.sceneTime);
		Assert.False(Tine.hasEnded || Tine.regionDirty);
	}

	[Fact]
	public void SolveHeightAndCurveCopyPaste()
	{
		// Solve Height ran in Demo.Build: the silo's top is highest; the flag has no renderer.
		Assert.Equal(2f, d.pushUp.height, 3);
		// The expected offsets are exact values, one for each object in PushupObjects.
		Assert.Equal(new[] { 0.5f, 1f, 0.2f }, d.pushUp.off);

		PushUp other = new GameObject("Other").AddComponent<PushUp>();
		d.pushUp.copyCurve();
		other.pasteCurve();
		// Pasting must share the same curve instance, not a copy.
		Assert.Same(d.pushUp.Curve, other.Curve);
	}

	[Fact]
	public void CowHoldsDuringTheStoryThenWalksTheLoop()
	{
		CowPathWalker cow = d.cows[0];
		StartStory();
		Frames(1f);
		// During the story the cow holds its place and plays its story animation; after 10.1 s in
		// all it is idle at the first path point and turning.
		Assert.Equal(new Vector3(-2, 0, 0), cow.transform.localPosition);
		Assert.True(cow.animation["anim_story_browncow"].enabled);

		Frames(9.1f);
		Assert.False(cow.animation["anim_story_browncow"].enabled);
		Assert.True(cow.animation["anim_cow_idle"].enabled);
		Assert.True(Vector3.Distance(cow.points[0], cow.transform.localPosition) < 0.1f);
		Assert.True(cow.animation["anim_cow_turn_right"].weight + cow.animation["anim_cow_turn_left"].weight > 0);

		Frames(0.5f);
		// Half a second later the idle and walk weights sum to 1, and the cow's position follows
		// Evaluate at the distance it has walked.
		Assert.Equal(1f, cow.animation["anim_cow_idle"].weight + cow.animation["anim_walk"].weight, 3);
		Assert.True(cow.walkedDistance > 0);
		Assert.True(Vector3.Distance(cow.Evaluate(cow.walkedDistance), cow.transform.localPosition) < 0.05f);
	}

	[Fact]
	public void EvaluateWrapsPastTheLoopAndStaysOnIt()
	{
		CowPathWalker cow = d.cows[0];
		float length = 0;
		// Sums the segment lengths of subPoints to get the loop's length, so Evaluate should
		// repeat with that period.
		for (int i = 1; i < cow.subPoints.Length; i++)
			length += Vector3.Distance(cow.subPoints[i], cow.subPoints[i - 1]);
		Assert.True(Vector3.Distance(cow.Evaluate(1.3f), cow.Evaluate(1.3f + length)) < 1e-3f);
		// The last sub-point repeats points[0], which closes the loop.
		Assert.Equal(cow.points[0], cow.subPoints[cow.subPoints.Length - 1]);
		foreach (Vector3 p in cow.points)
			Assert.Contains(p, cow.subPoints);
	}

	[Fact]
	public void WalkingCowTurnsToIdleWhenTheOtherCowIsAhead()
	{
		CowPathWalker cow = d.cows[0];
		// The other cow's walker is disabled so that it stays where the test puts it, and the far
		// nextWalkTime keeps cow 0 walking on its own.
		d.cows[1].enabled = false;
		cow.Idling = false;
		cow.nextWalkTime = 1000f;
		Frames(0.1f);
		Assert.False(cow.Idling);

		// Putting a small body 0.3 ahead of the cow's centre must make it stop and idle.
		d.cows[1].pokeBody.transform.position = cow.pokeBody.bounds.center + cow.transform.forward * 0.3f;
		d.cows[1].pokeBody.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Frames(0.1f);
		Assert.True(cow.Idling);
	}

	[Fact]
	public void PokedCowPlaysQuipsInOrderAfterACooldown()
	{
		CowPathWalker cow = d.cows[0];
		TapCow();
		Assert.Equal("NO quip 1", Sound());
		Assert.True(cow.animation["anim_poke"].enabled && cow.animation["anim_quip1"].enabled);
		// A second tap during the first quip does not count, so timesPoked stays at 1.
		TapCow();
		Assert.Equal(1, cow.timesPoked);

		Frames(2.1f);
		Assert.Null(Sound());
		// The quip's prefix follows the current region, while the quip number carries on from 2.
		Tine.region = Region.OS;
		TapCow();
		Assert.Equal("OS quip 2", Sound());

		Frames(2.1f);
		Quaternion head = cow.Head.localRotation;
		TapCow();
		Assert.Equal("OS quip 3", Sound());
		Frames(0.5f);
		// The third quip turns the head, and both flags are back at rest 2 s later.
		Assert.True(cow.isOnThirdQuip && cow.headLook > 0);
		Assert.NotEqual(head.eulerAngles, cow.Head.localRotation.eulerAngles);
		Frames(2f);
		Assert.False(cow.isOnThirdQuip);
		Assert.Equal(0f, cow.headLook);

		string last = "OS quip 3";
		// Over twelve more pokes, no quip repeats the one just before it.
		for (int i = 0; i < 12; i++)
		{
			Frames(2.1f);
			TapCow();
			Assert.NotEqual(last, Sound());
			last = Sound();
		}
	}

	[Fact]
	public void TapBesideTheCowPlaysNothing()
	{
		// The corner tap misses the cow, so there is no sound and no poke.
		Tap(30, 30);
		Assert.Null(Sound());
		Assert.Equal(0, d.cows[0].timesPoked);
	}

	[Fact]
	public void SphereDefsGivesEachSphereCentreAndSmallestHalfExtent()
	{
		Material m = d.spheres.mats[0];
		Vector4 n = m.GetVector("_Normal"), a = m.GetVector("_SphrA");
		Assert.Equal((0f, 1f, 0f), (n.x, n.y, n.z));
		// The sphere's centre goes in xyz and its smallest half extent, 0.4, goes in w.
		Assert.Equal((0f, 0.5f, 3f), (a.x, a.y, a.z));
		Assert.Equal(0.4f, a.w, 5);
	}

	[Fact]
	public void SpeedGraphShowsFpsAndKeepsTheLastFramesInARing()
	{
		// A 0.05 s frame shows "20" frames a second, and that frame time is the y of vertex 2.
		Player.Frame(0.05f);
		Assert.True(Shows("20"));
		Assert.Equal(0.05f, Graphics.lastMesh.vertices[2].y);
		// After 19 more frames and one of 0.1 s, vertex 2 holds the newest frame and vertex 4 an
		// earlier 1/30 s frame, so the graph moves along a ring of frame times.
		Frames(19 / 30f);
		Player.Frame(0.1f);
		Assert.Equal(0.1f, Graphics.lastMesh.vertices[2].y);
		Assert.Equal(1 / 30f, Graphics.lastMesh.vertices[4].y);
		Vector3 corner = d.mainCam.ViewportToWorldPoint(new Vector3(0, 0, 1));
		// The graph is drawn from the viewport's bottom-left corner at depth 1.
		Assert.Equal((corner.x, corner.y, corner.z), (Graphics.lastMatrix.m.M41, Graphics.lastMatrix.m.M42, Graphics.lastMatrix.m.M43));
	}

	[Fact]
	public void PostWindowCapsTextShowsTheShotAndTurnsTheScreen()
	{
		string png = Path.Combine(Path.GetTempPath(), "shot.png");
		File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 4, 0, 0, 0, 2 });
		// With iPhone4 as the generation, the post window turns the screen to LandscapeLeft.
		iPhoneSettings.generation = iPhoneGeneration.iPhone4;
		d.social.ShowPostWindow(png, "Twitter", "anna");
		Frames(0.1f);
		Assert.True(Shows("shot.png") && Shows("anna"));
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

		Press("TextArea");
		Player.Type(new string('x', 150));
		Player.Frame(Demo.FrameTime);
		// The 150 typed characters are cut to 140, and a counter shows "0".
		Assert.Equal(140, Control("TextArea").text.Length);
		Assert.True(Shows("0"));
		Press("Post");
		Assert.Equal("Twitter status \"" + d.social.postText + "\" image " + png, TwitterBinding.lastCall);

		Press("Cancel");
		Frames(0.1f);
		Assert.False(Shows("Post"));
		// Cancel puts back the default text and the Portrait orientation.
		Assert.Equal("Look at my awesome screenshot!", d.social.postText);
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
	}

	[Fact]
	public void PostGoesByServiceAndAnUnreadableShotShowsNoThumbnail()
	{
		// For a shot that can't be read, only the attachment clip texture is shown; Facebook posts
		// the image, and neither a "Myspace" post nor either service calls Twitter.
		foreach (string service in new[] { "Facebook", "Myspace" })
		{
			FacebookBinding.lastCall = TwitterBinding.lastCall = null;
			d.social.ShowPostWindow("/no/such/shot.png", service, "bob");
			Frames(0.1f);
			Assert.Equal(new[] { "attachmentClip" }, GUI.controls.Where(c => c.kind == "Texture").Select(c => c.text));
			Press("Post");
			Assert.Equal(service == "Facebook", FacebookBinding.lastCall == "Facebook post image /no/such/shot.png caption \"Look at my awesome screenshot!\"");
			Assert.Null(TwitterBinding.lastCall);
		}
	}

	[Fact]
	public void LoginSendsMaskedCappedPasswordToTwitterOnly()
	{
		d.social.ShowLoginWindow("Twitter");
		Frames(0.1f);
		Press("TextField");
		Player.Type("anna");
		Player.Frame(Demo.FrameTime);
		Press("PasswordField");
		Player.Type(new string('s', 30));
		Player.Frame(Demo.FrameTime);
		Assert.Equal(new string('*', 25), Control("PasswordField").text);
		Press("Login");
		Assert.Equal("Twitter login anna password " + new string('*', 25), TwitterBinding.lastCall);

		TwitterBinding.lastCall = null;
		// Login for Facebook sends nothing to Twitter.
		d.social.ShowLoginWindow("Facebook");
		Press("Login");
		Assert.Null(TwitterBinding.lastCall);
		Press("Cancel");
		Frames(0.1f);
		Assert.False(Shows("Login"));
	}

	[Fact]
	public void TrackingMakesRunBlinkAndTheTrackerCallsItsHandler()
	{
		Assert.Contains(d.trackerHandler, d.tracker.handlers);
		TapRegion("MI");
		Press("1.75 L");
		foreach (bool tracking in new[] { false, true })
		{
			// NOT_FOUND clears hasTracking and DETECTED sets it; the Run button's colour changes
			// between two samples 0.2 s apart only while there is tracking.
			d.carton.SetStatus(tracking ? TrackableBehaviour.Status.DETECTED : TrackableBehaviour.Status.NOT_FOUND);
			Assert.Equal(tracking, Tine.hasTracking);
			Frames(0.2f);
			Color first = Control("Run").color;
			Frames(0.2f);
			Assert.Equal(tracking, !first.Equals(Control("Run").color));
		}
		d.carton.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.False(Tine.hasTracking);
		// TRACKED counts as tracking too.
		d.carton.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(Tine.hasTracking);
	}

	[Fact]
	public void CartonRaycastPrefersOneLiterAndDrawingNeedsBoth()
	{
		GameObject one = new GameObject("One"), seven = new GameObject("Seven");
		one.transform.localPosition = new Vector3(0, 0, 5);
		seven.transform.localPosition = new Vector3(0, 0, 5.5f);
		MilkCartons cartons = new MilkCartons { OneLiter = one.AddComponent<MeshCollider>(), SevenFourths = seven.AddComponent<MeshCollider>(), OneRenderer = one.AddComponent<MeshRenderer>(), SevenFourthsRenderer = seven.AddComponent<MeshRenderer>() };
		// Both colliders lie on the ray, the 1 L carton being nearer at z 5; once it is moved
		// aside, the 1.75 L carton is hit, and an upward ray hits neither.
		Assert.Equal(activeCarton.OneLiter, cartons.Raycast(new Ray(Vector3.zero, Vector3.forward)));
		one.transform.localPosition = new Vector3(3, 0, 5);
		Assert.Equal(activeCarton.SevenFourths, cartons.Raycast(new Ray(Vector3.zero, Vector3.forward)));
		Assert.Equal(activeCarton.None, cartons.Raycast(new Ray(Vector3.zero, Vector3.up)));

		cartons.drawing = false;
		Assert.False(cartons.OneRenderer.enabled || cartons.SevenFourthsRenderer.enabled);
		cartons.OneRenderer.enabled = true;
		// drawing reads true only when both renderers are enabled.
		Assert.False(cartons.drawing);
		cartons.drawing = true;
		Assert.True(cartons.drawing);
	}

	[Fact]
	public void DeviceFontFollowsTheGeneration()
	{
		platformFonts fonts = new platformFonts { iPhone3GS = new Font(), iPhone4 = new Font(), iPhone4S = new Font(), Other = new Font(), iPad = new Font() };
		// Unknown falls to the iPhone4S font, both iPad generations to the iPad font, and
		// iPodTouch4Gen to Other.
		foreach (var c in new[] { (iPhoneGeneration.Unknown, fonts.iPhone4S), (iPhoneGeneration.iPhone3GS, fonts.iPhone3GS), (iPhoneGeneration.iPad1Gen, fonts.iPad), (iPhoneGeneration.iPad2Gen, fonts.iPad), (iPhoneGeneration.iPhone4, fonts.iPhone4), (iPhoneGeneration.iPodTouch4Gen, fonts.Other) })
		{
			iPhoneSettings.generation = c.Item1;
			Assert.Same(c.Item2, fonts.active);
		}
	}
}
