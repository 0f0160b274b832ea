/*
 * Drives the animal-page behaviours inside the engine host and checks their timing, motion and
 * clips with xUnit. Each test builds its scene in Load, lets frames pass with Step, Run and Until,
 * then asserts on Time.time, local positions and which Animation clips play. Track reports the one
 * page as found or lost.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using static Scenes;
using static UnityEngine.EngineHost;
using Part = TriggerAnimationAndSound.AnimationAndSound;

public class AnimalTests : EngineTest
{
	static GameObject Page() => Make("Page", null, typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandler));
	static void Track(bool found) => Object.FindObjectOfType<ImageTargetBehaviour>().OnTrackerUpdate(found ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
	// Clips named in shortOnes last 0.5 s, those in longOnes 100 s (the stand-in's clips do not loop).
	static Animation Clips(GameObject go, string shortOnes, string longOnes)
	{
		var a = go.AddComponent<Animation>();
		// RemoveEmptyEntries lets shortOnes be empty, as most callers pass it; longOnes is split
		// without it, so every caller names at least one long clip.
		foreach (string n in shortOnes.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) a.AddClip(Anim(n, 0.5f), n);
		foreach (string n in longOnes.Split(' ')) a.AddClip(Anim(n, 100), n);
		return a;
	}
	static Transform Spot(string name, GameObject parent, float x, float y = 0, float z = 0)
	{
		var t = Make(name, parent).transform;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}
	static bool At(Transform t, Vector3 p) => Vector3.Distance(t.localPosition, p) < 1e-3f;
	/// <summary>
	/// The difference is folded into -180..180 before the 0.1 degree check, so 359.95 against 0
	/// passes: (359.95 % 360 + 540) % 360 - 180 = -0.05. The +540 keeps the result positive, since
	/// C# % takes the sign of its left side.
	/// </summary>
	static void Heading(float y, Transform t) => Assert.True(Mathf.Abs(((t.localEulerAngles.y - y) % 360 + 540) % 360 - 180) < 0.1f);
	static float Since(float t) => Time.time - t;

	/// <summary>
	/// Transitions last 0.5 s and duduk, jalan and senang 100 s, so those three change only when
	/// the code starts another clip.
	/// </summary>
	[Fact]
	public void MovingAnimalSitsWhenShownWalksNearHomeWhenSadStandsHappyAndGoesHomeWhenHidden()
	{
		MovingAnimal m = null;
		Load(() =>
		{
			m = Make<MovingAnimal>("Kucing", Page());
			m.gameObject.AddComponent<BoxCollider>();
			m.transform.localPosition = new Vector3(1, 0, 0);
			m.animatedObject = Clips(m.gameObject, "berdiri-duduk duduk-berdiri", "duduk jalan senang");
			m.lamaJalan = 2;
			m.speed = 3;
		});
		Animation a = m.animatedObject;
		Vector3 home = m.transform.localPosition;
		Assert.True(a.IsPlaying("berdiri-duduk"));
		Until(() => a.IsPlaying("duduk"));
		// Seeding with 3, drawing one Range(0, 360) and reseeding with 3 records the heading the
		// test expects sedih to draw first from the same generator state.
		Random.InitState(3);
		float heading = Random.Range(0, 360);
		Random.InitState(3);
		m.sedih();
		Assert.True(a.IsPlaying("duduk-berdiri"));
		Until(() => a.IsPlaying("jalan"));
		Assert.True(At(m.transform, home));
		Until(() => m.transform.localPosition != home);
		float walk = Time.time, far = 0;
		Heading(heading, m.transform);
		Vector3 way = (m.transform.localPosition - home).normalized;
		Until(() => { far = Mathf.Max(far, Vector3.Distance(m.transform.localPosition, home)); return a.IsPlaying("berdiri-duduk"); });
		// The walk lasts lamaJalan, 2 s within 0.05, and its farthest point from home lies between
		// 0.5 and 0.56.
		Assert.InRange(Since(walk), 1.95f, 2.05f);
		Assert.InRange(far, 0.5f, 0.56f);
		Assert.True(Vector3.Distance(way, m.transform.forward) < 1e-3f);
		Until(() => a.IsPlaying("duduk"));
		m.senang();
		Assert.True(a.IsPlaying("duduk-berdiri"));
		Until(() => a.IsPlaying("senang"));
		// Deactivating puts the cat straight back home; reactivating replays berdiri-duduk like a
		// fresh show, and senang still works after it.
		m.gameObject.SetActive(false);
		Assert.True(At(m.transform, home));
		m.gameObject.SetActive(true);
		Assert.True(a.IsPlaying("berdiri-duduk"));
		m.senang();
		Until(() => a.IsPlaying("senang"));
	}

	/// <summary>
	/// Target lies 0.1 along x from Asal at the page origin, so the outward hop faces 90 and the
	/// way back 270; the first hop comes about 3 s after finding.
	/// </summary>
	[Fact]
	public void FrogHopsToItsTargetAndBackWhileFoundStopsWhenLostAndRestartsFromHome()
	{
		KodokLoncat k = null;
		Animation a = null;
		Transform target = null;
		Load(() =>
		{
			GameObject page = Page();
			target = Spot("Target", page, 0.1f);
			k = Make<KodokLoncat>("Kodok", page);
			a = Clips(k.gameObject, "", "idle loncat");
			Set(k, "targetLoncat", target);
			Set(k, "tempatAsal", Spot("Asal", page, 0));
			Set(k, "anim", a);
		});
		Transform t = k.transform;
		Run(1);
		Assert.False(a.IsPlaying("idle"));
		Track(true);
		Step();
		Assert.True(a.IsPlaying("idle"));
		float found = Time.time;
		Until(() => a.IsPlaying("loncat"));
		Assert.InRange(Since(found), 2.98f, 3.05f);
		Until(() => At(t, target.localPosition));
		Heading(90, t);
		Until(() => a.IsPlaying("loncat"));
		Until(() => At(t, Vector3.zero));
		Heading(270, t);
		// Losing the page mid-hop, past x 0.05, freezes the frog for the next 5 s; finding it
		// again puts it back on Asal playing idle.
		Until(() => t.localPosition.x > 0.05f);
		Track(false);
		Step();
		Vector3 stopped = t.localPosition;
		Run(5);
		Assert.Equal(stopped, t.localPosition);
		Track(true);
		Step();
		Assert.True(At(t, Vector3.zero) && a.IsPlaying("idle"));
	}

	/// <summary>
	/// D1 is 1 straight up and D2 0.5 across at the same height, so with speeds 1 and 0.5 each leg
	/// takes about 1 s; lookAt on the last one leaves the monkey facing 90. The second pass checks
	/// that a disable and enable resets it for a new tap.
	/// </summary>
	[Fact]
	public void MonkeyClimbsItsWaypointsInOrderAtEachOnesSpeedOnATapAgainAfterReEnable()
	{
		ManjatPohon m = null;
		Transform d1 = null, d2 = null;
		Load(() =>
		{
			GameObject tree = Make("Pohon");
			m = Make<ManjatPohon>("Monyet", tree);
			Clips(m.gameObject, "", "manjat");
			d1 = Spot("D1", tree, 0, 1);
			d2 = Spot("D2", tree, 0.5f, 1);
			Set(d1.gameObject.AddComponent<ManjatDestination>(), "speed", 1f);
			var last = d2.gameObject.AddComponent<ManjatDestination>();
			Set(last, "speed", 0.5f);
			Set(last, "lookAt", true);
			Set(m, "destination", new[] { d1.GetComponent<ManjatDestination>(), last });
		});
		Transform t = m.transform;
		for (int i = 0; i < 2; i++)
		{
			Run(0.5f);
			Assert.True(At(t, Vector3.zero));
			MouseUp(Vector2.zero, m.gameObject);
			float start = Time.time;
			// The first leg is straight up: x stays exactly 0 on every frame until D1.
			Until(() => { Assert.Equal(0, t.localPosition.x); return At(t, d1.localPosition); });
			Assert.InRange(Since(start), 0.95f, 1.05f);
			start = Time.time;
			Until(() => At(t, d2.localPosition));
			Assert.InRange(Since(start), 0.95f, 1.05f);
			Heading(90, t);
			m.gameObject.SetActive(false);
			m.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The chicken paces between x 0.1 and -0.1; on first show it stays at the origin a full second
	/// and starts only after a disable and enable, reaching 0.1 in about 1 s.
	/// </summary>
	[Fact]
	public void PacerWaitsOnFirstShowThenPacesBetweenItsTwoDestinationsOnceReEnabled()
	{
		MondarMandir m = null;
		Load(() =>
		{
			GameObject pen = Make("Kandang");
			m = Make<MondarMandir>("Ayam", pen);
			Set(m, "destination1", Spot("D1", pen, 0.1f));
			Set(m, "destination2", Spot("D2", pen, -0.1f));
		});
		Transform t = m.transform;
		Run(1);
		Assert.True(At(t, Vector3.zero));
		m.gameObject.SetActive(false);
		m.gameObject.SetActive(true);
		float start = Time.time;
		Until(() => At(t, new Vector3(0.1f, 0, 0)));
		Assert.InRange(Since(start), 0.95f, 1.05f);
		Heading(90, t);
		Until(() => At(t, new Vector3(-0.1f, 0, 0)));
		Heading(270, t);
		Until(() => At(t, new Vector3(0.1f, 0, 0)));
	}

	/// <summary>
	/// The pad is 200 by 200 centred at (100, 100), so each pointer position below is that centre
	/// plus an offset; the knob is its first child.
	/// </summary>
	[Fact]
	public void JoystickWalksTheFoundObjectTheWayTheKnobIsHeldAndIdlesOnRelease()
	{
		GameObject stick = null;
		MovingObject dog = null;
		Animation a = null;
		Load(() =>
		{
			GameObject canvas = Make("Canvas", null, typeof(Canvas));
			var bg = Make<Image>("Joystick", canvas);
			bg.rectTransform.localPosition = new Vector3(100, 100, 0);
			bg.rectTransform.sizeDelta = new Vector2(200, 200);
			stick = bg.gameObject;
			stick.AddComponent<Controller>();
			Make<Image>("Knob", stick);
			dog = Make<MovingObject>("Anjing", Page());
			dog.speed = 1;
			dog.animasiJalan = "jalan";
			dog.animasiIdle = "idle";
			a = Clips(Make("Model", dog.gameObject), "", "jalan idle");
		});
		Transform t = dog.transform, knob = stick.transform.GetChild(0);
		Step();
		Track(true);
		Step();
		void Hold(float x, float y, float heading, float dx, float dz)
		{
			Vector3 from = t.localPosition;
			Drag(stick, new Vector2(100 + x, 100 + y));
			Run(1);
			Heading(heading, t);
			Assert.True(Vector3.Distance(t.localPosition - from, new Vector3(dx, 0, dz)) < 0.01f);
		}
		PointerDown(stick, new Vector2(190, 100));
		Assert.True(a.IsPlaying("jalan"));
		Assert.True(new Vector2(40, 0) == ((RectTransform)knob).anchoredPosition);
		// Right gives heading 90 and one unit along +x at speed 1, up gives 0 and +z, and up-left
		// gives 315 with one unit on each of -x and +z.
		Hold(90, 0, 90, 1, 0);
		Hold(0, 90, 0, 0, 1);
		Hold(-70, 70, 315, -1, 1);
		// Release from any point plays idle, recentres the knob and stops the dog; losing the page
		// then returns it to the origin facing 0.
		PointerUp(stick, new Vector2(30, 170));
		Assert.True(a.IsPlaying("idle"));
		Assert.True(Vector2.zero == ((RectTransform)knob).anchoredPosition);
		Vector3 left = t.localPosition;
		Run(0.5f);
		Assert.Equal(left, t.localPosition);
		Track(false);
		Step();
		Assert.True(At(t, Vector3.zero));
		Heading(0, t);
	}

	/// <summary>
	/// The foot is a trigger with a 0.5 s tendang clip; the ball starts 3 along z and is moved to
	/// 0.8 so the two meet.
	/// </summary>
	[Fact]
	public void KickSendsTheBallFlyingPlaysTendangThenTheWalkAgainAndTheBallGoesHomeWhenHidden()
	{
		Animation a = null;
		Rigidbody ball = null;
		Load(() =>
		{
			var kaki = Make<TendangBola>("Kaki");
			kaki.GetComponent<BoxCollider>().isTrigger = true;
			a = Clips(kaki.gameObject, "tendang", "jalan idle");
			Set(kaki, "animation", a);
			ball = Make("Bola", null, typeof(BoxCollider), typeof(Rigidbody), typeof(Bola)).GetComponent<Rigidbody>();
			ball.transform.localPosition = new Vector3(0, 0, 3);
		});
		a.Play("jalan");
		Run(0.5f);
		ball.transform.localPosition = new Vector3(0, 0, 0.8f);
		// The kick comes within 0.1 s of the move and sets velocity (0, 75, 100) and angular
		// velocity (1, 0, 0); jalan returns when tendang ends, and deactivating the ball puts it
		// back at (0, 0, 3).
		Until(() => a.IsPlaying("tendang"), 0.1f);
		float kick = Time.time;
		Assert.Equal(new Vector3(0, 75, 100), ball.velocity);
		Assert.Equal(new Vector3(1, 0, 0), ball.angularVelocity);
		Until(() => a.IsPlaying("jalan"));
		Assert.InRange(Since(kick), 0.48f, 0.52f);
		Assert.True(ball.transform.localPosition.z > 40 && ball.transform.localPosition.y > 30);
		ball.gameObject.SetActive(false);
		Assert.Equal(new Vector3(0, 0, 3), ball.transform.localPosition);
	}

	/// <summary>
	/// Both bodies are kinematic, so only BubbleMover lifts the bubble, at speed 2, reaching y 1
	/// after half a second; the rock sits at the trigger's height too.
	/// </summary>
	[Fact]
	public void BubbleRisesAtItsSpeedAndIsDestroyedAtTheTopWhileOtherCollidersPass()
	{
		GameObject bubble = null, rock = null;
		Load(() =>
		{
			var top = Make("Atas", null, typeof(BoxCollider), typeof(BubbleDestroyer));
			top.GetComponent<BoxCollider>().isTrigger = true;
			top.transform.position = new Vector3(0, 3, 0);
			bubble = Make("Gelembung", null, typeof(BoxCollider), typeof(Rigidbody), typeof(BubbleMover));
			Set(bubble.GetComponent<BubbleMover>(), "speed", 2f);
			rock = Make("Batu", null, typeof(BoxCollider), typeof(Rigidbody));
			rock.transform.position = new Vector3(0, 3, 0);
			bubble.GetComponent<Rigidbody>().isKinematic = rock.GetComponent<Rigidbody>().isKinematic = true;
		});
		Run(0.5f);
		Assert.InRange(bubble.transform.position.y, 0.98f, 1.02f);
		// bubble == null relies on UnityEngine.Object equality treating a destroyed object as
		// null; Time.time is read directly, so the test counts from a clock near zero after Load.
		Until(() => bubble == null);
		Assert.InRange(Time.time, 0.98f, 1.05f);
		Run(1);
		Assert.True(rock);
	}

	/// <summary>
	/// Step a1 ends with its 1 s audio and step a2 with its 0.5 s animation though v2 lasts 2 s, so
	/// the star should show about 1.5 s after the tap.
	/// </summary>
	[Fact]
	public void TapPlaysEachStepUntilItsAudioOrAnimationEndsThenShowsTheRestAndLosingResets()
	{
		TriggerAnimationAndSound t = null;
		AudioSource audio = null;
		GameObject star = null;
		AudioClip v1 = Clip("v1", 1), v2 = Clip("v2", 2), end = Clip("end", 100);
		Load(() =>
		{
			// The AudioSource is on the Canvas object, where the test expects every step's clip to
			// play.
			audio = Make<AudioSource>("Canvas");
			audio.gameObject.AddComponent<Canvas>();
			GameObject page = Page();
			t = Make<TriggerAnimationAndSound>("Kucing", page);
			Clips(t.gameObject, "a2", "Idle a1 akhir");
			star = Make("Bintang", page);
			Part P(string n, AudioClip c, EndAfter e) => new Part { animationName = n, audio = c, endAfter = e };
			Set(t, "clickToTrigger", true);
			Set(t, "animationAndSound", new[] { P("a1", v1, EndAfter.AUDIO_FINISH), P("a2", v2, EndAfter.ANIMATION_FINISH) });
			Set(t, "endAnimation", "akhir");
			Set(t, "endAudio", end);
			Set(t, "showGameObjectAfterAnimation", new[] { star });
		});
		Animation a = t.GetComponent<Animation>();
		Track(true);
		Step();
		Assert.False(star.activeSelf);
		MouseUp(Vector2.zero, t.gameObject);
		Assert.True(a.IsPlaying("a1") && audio.clip == v1 && audio.isPlaying);
		float start = Time.time;
		Until(() => a.IsPlaying("a2"));
		Assert.InRange(Since(start), 0.98f, 1.05f);
		Assert.True(audio.clip == v2 && audio.isPlaying);
		Until(() => star.activeSelf);
		Assert.InRange(Since(start), 1.48f, 1.55f);
		Assert.True(a.IsPlaying("akhir") && audio.clip == end && audio.isPlaying);
		// Losing the page hides the star, stops audio and returns to Idle; once found again a tap
		// restarts from a1.
		Track(false);
		Step();
		Assert.False(star.activeSelf || audio.isPlaying);
		Assert.True(a.IsPlaying("Idle"));
		Track(true);
		Step();
		MouseUp(Vector2.zero, t.gameObject);
		Assert.True(a.IsPlaying("a1") && audio.clip == v1);
	}

	/// <summary>
	/// AutoPlayAudio plays its 30 s clip on load, stops when disabled and resumes when enabled; a
	/// tap on ClickToPlayAudio stops it and plays c1 then c2.
	/// </summary>
	[Fact]
	public void TapStopsTheNarrationBesideItAndPlaysItsClipsBackToBack()
	{
		AudioSource narration = null, tap = null;
		AudioClip c1 = Clip("c1", 1), c2 = Clip("c2", 1);
		Load(() =>
		{
			GameObject page = Make("Halaman");
			narration = Make<AutoPlayAudio>("Narasi", page).GetComponent<AudioSource>();
			narration.clip = Clip("narasi", 30);
			var c = Make<ClickToPlayAudio>("Tombol", page);
			Set(c, "clips", new[] { c1, c2 });
			tap = c.GetComponent<AudioSource>();
		});
		Assert.True(narration.isPlaying);
		Run(1);
		narration.gameObject.SetActive(false);
		Assert.False(narration.isPlaying);
		narration.gameObject.SetActive(true);
		Assert.True(narration.isPlaying);
		MouseUp(Vector2.zero, tap.gameObject);
		Assert.False(narration.isPlaying);
		Assert.True(tap.clip == c1 && tap.isPlaying);
		float start = Time.time;
		Until(() => tap.clip == c2);
		Assert.InRange(Since(start), 0.98f, 1.05f);
		Assert.True(tap.isPlaying);
	}

	/// <summary>
	/// Each animal field of PilihBinatang holds an inactive child; clicking KudaBtn shows kuda,
	/// plays vo2 and the button group then hides itself.
	/// </summary>
	[Fact]
	public void AnimalButtonShowsItsAnimalAndBouncesOutAndShownAgainTheButtonsBounceBackWithVo1()
	{
		PilihBinatang p = null;
		GameObject group = null, kuda = null;
		AudioClip vo1 = Clip("vo1", 3), vo2 = Clip("vo2", 3);
		Load(() =>
		{
			group = Make("Pilihan", Make("Canvas", null, typeof(Canvas)), typeof(CanvasAnimation));
			foreach (string b in new[] { "UlarBtn", "KudaBtn", "BurungBtn", "IkanBtn" }) Make(b, group, typeof(Image), typeof(Button));
			p = Make<PilihBinatang>("PilihBinatang", Page());
			foreach (string n in new[] { "ular", "kuda", "burung", "ikan" })
			{
				GameObject animal = Make(n, p.gameObject);
				animal.SetActive(false);
				Set(p, n, animal);
			}
			kuda = p.transform.Find("kuda").gameObject;
			Set(p, "pilihBinatangButtonGroup", group);
			Set(p, "vo1", vo1);
			Set(p, "vo2", vo2);
		});
		AudioSource vo = p.GetComponent<AudioSource>();
		Button Btn(string n) => group.transform.Find(n).GetComponent<Button>();
		Step();
		Assert.True(Click(Btn("KudaBtn")));
		Assert.True(kuda.activeSelf && vo.clip == vo2 && vo.isPlaying);
		Until(() => !group.activeSelf);
		// Disabling the page object hides the animal; enabling shows the group again with vo1, and
		// once CanvasAnimation stops the group's scale is one and the buttons answer clicks.
		p.gameObject.SetActive(false);
		Assert.False(kuda.activeSelf);
		p.gameObject.SetActive(true);
		Assert.True(group.activeSelf && vo.clip == vo1 && vo.isPlaying);
		Until(() => !group.GetComponent<CanvasAnimation>().isPlaying());
		Assert.True((Vector2)group.transform.localScale == Vector2.one);
		Assert.True(Click(Btn("UlarBtn")));
	}
}
