/*
 * Checks the page-colouring scripts against a computed camera picture. Page<T> loads a 160 by 120
 * screen, a tilted image target with four corner markers, a plane, a hidden animal and a model of
 * two renderers, and wires them into script T by field name; Place then paints every screen pixel
 * with the colour of the page quarter its camera ray hits. The tests read back the texture put on
 * the model, its quarters, timings and buttons; the colour-judging tests use plain 20 by 20
 * textures instead.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using static Scenes;

public class ColoringTests : EngineTest
{
	static readonly Color32 Red = new Color32(255, 0, 0, 255), Green = new Color32(0, 255, 0, 255), Blue = new Color32(0, 0, 255, 255),
		Yellow = new Color32(255, 255, 0, 255), Grey = new Color32(128, 128, 128, 255);
	/// <summary>
	/// merah and hijau show on the plane: merah while guiding and after a reset, hijau right after
	/// a capture.
	/// </summary>
	readonly Texture merah = new Texture2D(1, 1), hijau = new Texture2D(1, 1), eyeArt = new Texture2D(2, 2);
	ImageTargetBehaviour target;
	Canvas canvas;
	Renderer body, eyes, plane;
	GameObject shown;

	// A page 6x4 at a slant, its top quarters red and green, its bottom ones blue and yellow, on grey; corners are its markers.
	void Page<T>(params string[] buttons) where T : MonoBehaviour
	{
		Load(() =>
		{
			EngineHost.SetScreenSize(160, 120);
			Make<Camera>("ARCamera").tag = "MainCamera";
			canvas = Make<Canvas>("Canvas");
			foreach (string path in buttons)
			{
				GameObject go = canvas.gameObject;
				// Each path segment is found or made, so GUI/HudAtas/ResetBtn builds its parents
				// once and Find later reaches the leaf.
				foreach (string n in path.Split('/')) go = go.transform.Find(n)?.gameObject ?? Make(n, go);
				go.AddComponent<Button>();
			}
			Make<Text>("Text", canvas.gameObject);
			target = Make<ImageTargetBehaviour>("Page");
			target.gameObject.AddComponent<DefaultTrackableEventHandler>();
			target.transform.rotation = Quaternion.Euler(-35, 10, 0);
			string[] corners = { "TopLeft", "TopRight", "DownLeft", "DownRight" };
			// Even i gives x -3 and i below 2 gives y 2, so the corners go (-3, 2), (3, 2), (-3,
			// -2), (3, -2), the page's edges.
			for (int i = 0; i < 4; i++) Make(corners[i], target.gameObject).transform.localPosition = new Vector3(i % 2 == 0 ? -3 : 3, i < 2 ? 2 : -2, 0);
			plane = Make<Renderer>("Plane", target.gameObject);
			shown = Make("Animal", target.gameObject);
			GameObject model = Make("Model", target.gameObject);
			body = Make<Renderer>("Body", model);
			eyes = Make<Renderer>("Eyes", model);
			eyes.gameObject.AddComponent<DontColorThis>();
			eyes.material.mainTexture = eyeArt;
			var c = Make<T>("Coloring");
			foreach (var (f, v) in new (string, object)[] { ("canvas", canvas), ("imageTarget", target.gameObject), ("hiddenObject", new[] { shown }),
				("coloredObject", model), ("merah", merah), ("hijau", hijau) }) Set(c, f, v);
		});
		EngineHost.Step();
	}

	// Puts the page x across in front of the camera and makes the camera picture of it.
	void Place(float x)
	{
		Transform t = target.transform;
		t.position = new Vector3(x, 0, 10);
		var px = new Color32[160 * 120];
		for (int i = 0; i < px.Length; i++)
		{
			Ray r = Camera.main.ScreenPointToRay(new Vector3(i % 160 + .5f, i / 160 + .5f, 0));
			// Ray-plane hit: the distance along the ray is ((page position - origin) · normal) /
			// (direction · normal), and the hit point is then taken into page space, where the
			// page spans ±3 by ±2.
			Vector3 p = t.InverseTransformPoint(r.origin + r.direction * (Vector3.Dot(t.position - r.origin, t.forward) / Vector3.Dot(r.direction, t.forward)));
			// Outside that rectangle is grey; inside, local (-1, 1) is red and (2, -1) yellow.
			px[i] = Mathf.Abs(p.x) > 3 || Mathf.Abs(p.y) > 2 ? Grey : p.y > 0 ? (p.x < 0 ? Red : Green) : (p.x < 0 ? Blue : Yellow);
		}
		EngineHost.SetScreenPixels(px);
	}

	static void Quarters(Texture texture)
	{
		var tex = (Texture2D)texture;
		Color32[] p = tex.GetPixels32();
		// Samples each quarter's centre: rows 3h/4 and h/4, columns w/4 and 3w/4, row 0 at the
		// bottom. For 8 by 8, top is 48 and low 16, giving indices 50, 54, 18 and 22.
		int w = tex.width, top = 3 * tex.height / 4 * w, low = tex.height / 4 * w;
		Assert.Equal(new[] { Red, Green, Blue, Yellow }, new[] { p[top + w / 4], p[top + 3 * w / 4], p[low + w / 4], p[low + 3 * w / 4] });
	}

	/// <summary>
	/// Place(-8) leaves the corners off screen, so only merah guides; Place(0) brings them on and
	/// the next Step paints the body, leaving the DontColorThis eyes alone. hijau then shows about
	/// 1 s before the animal appears.
	/// </summary>
	[Fact]
	public void SwitchTextureGuidesUntilTheCornersAreOnScreenThenPaintsThePageOnceUntilReset()
	{
		Page<SwitchTexture>("GUI/HudAtas/ResetBtn");
		Place(-8);
		target.OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);
		EngineHost.Step();
		Assert.True(plane.gameObject.activeSelf && plane.enabled);
		Assert.Same(merah, plane.material.mainTexture);
		Assert.Null(body.material.mainTexture);
		Place(0);
		EngineHost.Step();
		Texture first = body.material.mainTexture;
		Quarters(first);
		Assert.Same(eyeArt, eyes.material.mainTexture);
		Assert.Equal(1f, canvas.GetComponent<CanvasGroup>().alpha);
		EngineHost.Step();
		Assert.True(plane.gameObject.activeSelf && !shown.activeSelf);
		Assert.Same(hijau, plane.material.mainTexture);
		float green = Time.time;
		Until(() => shown.activeSelf, 2);
		Assert.InRange(Time.time - green, 0.95f, 1.05f);
		Assert.False(plane.gameObject.activeSelf);
		Assert.Same(first, body.material.mainTexture);
		Assert.True(EngineHost.Click(canvas.transform.Find("GUI/HudAtas/ResetBtn").GetComponent<Button>()));
		Assert.Null(body.material.mainTexture);
		Assert.Same(eyeArt, eyes.material.mainTexture);
		Assert.False(shown.activeSelf);
		Assert.Same(merah, plane.material.mainTexture);
		EngineHost.Step();
		// The next capture after a reset destroys the old texture, which first == null sees
		// through Unity's null equality.
		Assert.True(first == null && body.material.mainTexture != null);
		Quarters(body.material.mainTexture);
	}

	/// <summary>
	/// Nothing changes in the first 0.05 s; by 0.1 s the plain group and sprite are on, and each
	/// click swaps both.
	/// </summary>
	[Fact]
	public void SwitchColoringSwapsTheGroupsAndSpriteShortlyAfterStartAndOnEachClick()
	{
		GameObject on = null, off = null;
		Sprite colouring = BlankSprite("coloring"), plain = BlankSprite("plain");
		Load(() =>
		{
			on = Make("Coloring");
			off = Make("Plain");
			off.SetActive(false);
			var s = Make("Switch", Make("Canvas", null, typeof(Canvas)), typeof(Image), typeof(SwitchColoring)).GetComponent<SwitchColoring>();
			foreach (var (f, v) in new (string, object)[] { ("coloring", new[] { on }), ("nonColoring", new[] { off }),
				("coloringSprite", colouring), ("nonColoringSprite", plain) }) Set(s, f, v);
		});
		var button = Object.FindObjectOfType<Button>();
		EngineHost.Run(0.05f);
		Assert.True(on.activeSelf && !off.activeSelf);
		Until(() => !on.activeSelf, 0.1f);
		Assert.True(off.activeSelf);
		Assert.Same(plain, button.GetComponent<Image>().sprite);
		EngineHost.Click(button);
		Assert.True(on.activeSelf && !off.activeSelf);
		Assert.Same(colouring, button.GetComponent<Image>().sprite);
		EngineHost.Click(button);
		Assert.True(!on.activeSelf && off.activeSelf);
	}

	/// <summary>
	/// Here every renderer gets the capture, eyes included; the square texture is saved to
	/// dataPath/ass.png, its height goes to the Text, and the first click shows it as a GUI box
	/// that the second removes.
	/// </summary>
	[Fact]
	public void SwitchTexture4PaintsEveryRendererSavesTheSquareTogglesThePreviewAndQuitsOnEscape()
	{
		Page<SwitchTexture4>("ShowCaptureBtn", "ResetBtn");
		Place(0);
		target.OnTrackerUpdate(TrackableBehaviour.Status.TRACKED);
		EngineHost.Step();
		var tex = (Texture2D)body.material.mainTexture;
		Quarters(tex);
		Assert.Same(tex, eyes.material.mainTexture);
		Assert.Equal(tex.width, tex.height);
		Assert.Equal(tex.height.ToString(), canvas.GetComponentInChildren<Text>().text);
		Assert.Equal(tex.EncodeToPNG(), File.ReadAllBytes(Path.Combine(Application.dataPath, "ass.png")));
		Until(() => shown.activeSelf, 1.1f);
		var show = canvas.transform.Find("ShowCaptureBtn").GetComponent<Button>();
		EngineHost.Click(show);
		EngineHost.Step();
		Assert.Same(tex, EngineHost.GuiBoxes.Single().image);
		EngineHost.Click(show);
		EngineHost.Step();
		Assert.Empty(EngineHost.GuiBoxes);
		EngineHost.Click(canvas.transform.Find("ResetBtn").GetComponent<Button>());
		Place(3.5f);
		EngineHost.Step();
		Quarters(body.material.mainTexture);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.True(EngineHost.QuitCalled);
	}

	// A 20x20 texture whose bottom rows are red, the rest grey.
	static Texture2D Tex(int redRows)
	{
		var t = new Texture2D(20, 20);
		t.SetPixels32(Enumerable.Range(0, 400).Select(i => i < redRows * 20 ? Red : Grey).ToArray());
		return t;
	}

	static AudioSource Source(string name)
	{
		var s = Make<AudioSource>(name);
		s.playOnAwake = false;
		s.clip = Clip(name, 2);
		return s;
	}

	[Fact]
	public void DetermineColorPlaysColouredOrNotOnAClickByTheAverageColourAndShowsIt()
	{
		DetermineColor d = null;
		Renderer model = null;
		Load(() =>
		{
			model = Make<Renderer>("Model");
			model.material.mainTexture = Tex(10);
			d = Make<DetermineColor>("Check");
			d.objek = model.gameObject;
			d.text = Make<Text>("Text");
			d.belumDiwarnai = Source("plain");
			d.sudahDiwarnai = Source("coloured");
		});
		EngineHost.Step();
		EngineHost.MouseDown(Vector2.zero, d.gameObject);
		Assert.True(d.sudahDiwarnai.isPlaying && !d.belumDiwarnai.isPlaying);
		// Tex(10) is half red and half grey, so the average is ((255+128)/2, 128/2, 128/2) =
		// (191.5, 64, 64), shown as 191, 64, 64 and judged coloured; the all-grey Tex(0) is not.
		Assert.Equal("191, 64, 64", d.text.text);
		d.sudahDiwarnai.Stop();
		model.material.mainTexture = Tex(0);
		EngineHost.MouseDown(Vector2.zero, d.gameObject);
		Assert.True(d.belumDiwarnai.isPlaying && !d.sudahDiwarnai.isPlaying);
		Assert.Equal("128, 128, 128", d.text.text);
	}

	/// <summary>
	/// The click plays yes and makes the MovingAnimal happy; Tex(1) has one red row in 20, and
	/// re-enabling then plays no and starts the walk.
	/// </summary>
	[Fact]
	public void DetermineColor1MakesTheAnimalHappyOnAClickAndSadWhenReEnabledOnGrey()
	{
		Renderer model = null;
		AudioSource voice = null;
		GameObject animal = null;
		AudioClip yes = Clip("yes", 1), no = Clip("no", 1);
		Load(() =>
		{
			voice = Source("SuaraBinatang");
			voice.clip = null;
			model = Make<Renderer>("Model");
			model.material.mainTexture = Tex(10);
			animal = Make("Animal", null, typeof(Animation), typeof(BoxCollider), typeof(MovingAnimal), typeof(DetermineColor1));
			var anim = animal.GetComponent<Animation>();
			foreach (string n in new[] { "berdiri-duduk", "duduk", "duduk-berdiri", "senang", "jalan" }) anim.AddClip(Anim(n, 0.5f), n);
			var m = animal.GetComponent<MovingAnimal>();
			m.animatedObject = anim;
			m.lamaJalan = 1;
			m.speed = 3;
			var d = animal.GetComponent<DetermineColor1>();
			d.objek = model.gameObject;
			d.belumDiwarnai = no;
			d.sudahDiwarnai = yes;
		});
		var animation = animal.GetComponent<Animation>();
		EngineHost.Step();
		Assert.False(voice.isPlaying);
		EngineHost.MouseUp(Vector2.zero, animal);
		Assert.True(voice.clip == yes && voice.isPlaying);
		Assert.True(animation.IsPlaying("duduk-berdiri"));
		Until(() => animation.IsPlaying("senang"), 0.6f);
		Assert.Equal(20, model.material.mainTexture.width);
		model.material.mainTexture = Tex(1);
		animal.SetActive(false);
		animal.SetActive(true);
		Assert.True(voice.clip == no && voice.isPlaying);
		Until(() => animation.IsPlaying("jalan"), 0.6f);
	}

	/// <summary>
	/// Tex(12) makes 240 of 400 pixels red, a share of 0.6 above treshHold 0.5, so re-enabling
	/// picks yes and wave then dance; Tex(8) gives 0.4 and picks no and sad. Neither plays on the
	/// first Step.
	/// </summary>
	[Fact]
	public void PlayAudioAndAnimationBasedOnColorPickByTheColouredShareAgainstTheThresholdOnReEnable()
	{
		Renderer model = null;
		GameObject host = null;
		Load(() =>
		{
			model = Make<Renderer>("Model");
			model.material.mainTexture = Tex(12);
			host = Make("Animal", null, typeof(Animation), typeof(PlayAudioBasedOnColor), typeof(PlayAnimationBasedOnColor));
			var anim = host.GetComponent<Animation>();
			foreach (string n in new[] { "sad", "wave", "dance" }) anim.AddClip(Anim(n, 0.5f), n);
			var a = host.GetComponent<PlayAudioBasedOnColor>();
			a.objek = model.gameObject;
			a.treshHold = 0.5f;
			a.belumDiwarnai = Clip("no", 1);
			a.sudahDiwarnai = Clip("yes", 1);
			var p = host.GetComponent<PlayAnimationBasedOnColor>();
			p.objek = model;
			p.animatedObjek = anim;
			p.treshHold = 0.5f;
			p.belumDiwarnai = new[] { "sad" };
			p.sudahDiwarnai = new[] { "wave", "dance" };
		});
		EngineHost.Step();
		var source = host.GetComponent<AudioSource>();
		var audio = host.GetComponent<PlayAudioBasedOnColor>();
		var animation = host.GetComponent<Animation>();
		Assert.False(source.isPlaying || animation.IsPlaying("wave"));
		host.SetActive(false);
		host.SetActive(true);
		Assert.True(source.clip == audio.sudahDiwarnai && source.isPlaying);
		Assert.True(animation.IsPlaying("wave"));
		Until(() => animation.IsPlaying("dance"), 0.6f);
		model.material.mainTexture = Tex(8);
		host.SetActive(false);
		host.SetActive(true);
		Assert.True(source.clip == audio.belumDiwarnai && source.isPlaying);
		Assert.True(animation.IsPlaying("sad"));
	}
}
