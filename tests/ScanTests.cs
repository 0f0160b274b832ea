/*
 * Exercises the AR scan screen without a camera. Image targets are driven by pushing tracker
 * statuses straight into them. The tests cover content shown or hidden on found and lost, the scan
 * toggle limited by the UnlockedHalaman preference, the sliding page list, music lowered while
 * anything is tracked, camera focus and torch, zoom buttons, pinch scaling, drag rotation and a
 * label facing the camera. ScanBar fills the shared fields inside Load so several tests can build
 * the same bar, and On reads them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class ScanTests : EngineTest
{
	DefaultTrackableEventHandler[] targets;
	ToggleScan scan;
	GameObject canvas, hidden;

	/// <summary>
	/// The image target's trackable name is set to the object's name, so tests can check the name
	/// the handler reports.
	/// </summary>
	static DefaultTrackableEventHandler Target(string name, GameObject parent = null)
	{
		GameObject t = Scenes.Make(name, parent, typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandler));
		t.GetComponent<ImageTargetBehaviour>().TrackableName = name;
		return t.GetComponent<DefaultTrackableEventHandler>();
	}

	/// <summary>
	/// Track simulates a target being found or lost by feeding TRACKED or NOT_FOUND to its
	/// TrackableBehaviour.
	/// </summary>
	static void Track(Component t, bool found) => t.GetComponent<TrackableBehaviour>().OnTrackerUpdate(found ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);

	static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 0.01f, "got " + got);

	/// <summary>
	/// Btn always adds an Image and a Button before any extra component types.
	/// </summary>
	static Button Btn(string name, GameObject parent, params System.Type[] more) => Scenes.Make(name, parent, new[] { typeof(Image), typeof(Button) }.Concat(more).ToArray()).GetComponent<Button>();

	static string Sprite(Component c) => c.GetComponent<Image>().sprite.name;

	/// <summary>
	/// ScanBar builds three targets p1 to p3 and a scan button that starts with the "start" sprite
	/// and switches to "stop". It also adds a reset button whose HideOnReset hides the Popup
	/// object.
	/// </summary>
	void ScanBar()
	{
		targets = new[] { Target("p1"), Target("p2"), Target("p3") };
		canvas = Scenes.Make("Canvas", null, typeof(Canvas));
		GameObject bar = Scenes.Make("Bar", canvas);
		scan = Btn("ScanBtn", bar, typeof(ToggleScan)).GetComponent<ToggleScan>();
		scan.GetComponent<Image>().sprite = Scenes.BlankSprite("start");
		scan.imageTargets = targets;
		scan.stopScanSprite = Scenes.BlankSprite("stop");
		hidden = Scenes.Make("Popup", bar);
		Btn("ResetBtn", bar, typeof(HideOnReset)).GetComponent<HideOnReset>().hideOnResetObject = new[] { hidden };
	}

	bool[] On() => targets.Select(t => t.gameObject.activeSelf).ToArray();

	[Fact]
	public void FoundShowsTheTargetsContentAndLostHidesIt()
	{
		DefaultTrackableEventHandler t = null;
		GameObject model = null, label = null;
		Load(() =>
		{
			t = Target("page1");
			model = Scenes.Make("Model", t.gameObject, typeof(Renderer), typeof(BoxCollider));
			label = Scenes.Make("Label", t.gameObject);
			Scenes.Set(t.gameObject.AddComponent<HideObjectWhenNotFound>(), "objectToHide", new[] { label });
		});
		// Shown and Hidden check the renderer, the collider and isFound together.
		bool Shown() => model.GetComponent<Renderer>().enabled && model.GetComponent<BoxCollider>().enabled && t.isFound;
		bool Hidden() => !model.GetComponent<Renderer>().enabled && !model.GetComponent<BoxCollider>().enabled && !t.isFound;
		EngineHost.Step();
		Assert.True(Hidden() && !label.activeSelf);
		Assert.Equal("page1", t.trackableName);
		Track(t, true);
		// The renderer and collider switch on the same call, but the label only appears on the
		// next Step.
		Assert.True(Shown());
		EngineHost.Step();
		Assert.True(label.activeSelf);
		Track(t, false);
		Assert.True(Hidden());
		EngineHost.Step();
		Assert.False(label.activeSelf);
	}

	[Fact]
	public void ScanResetsAndStopsShortlyAfterStartThenClicksTurnOnTheUnlockedTargets()
	{
		Load(ScanBar);
		EngineHost.Step();
		// At start all targets are on and the popup is visible. About 0.1 s later the scan resets
		// itself, turning the targets off, hiding the popup and leaving one page unlocked.
		Assert.True(On().All(a => a) && hidden.activeSelf);
		Until(() => !hidden.activeSelf, 0.3f);
		Assert.InRange(Time.time, 0.1f, 0.13f);
		Assert.Equal(new[] { false, false, false }, On());
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedHalaman"));
		Assert.True(EngineHost.Click(scan.GetComponent<Button>()));
		// With one page unlocked, a click turns on only the first target and swaps the button to
		// the stop sprite.
		Assert.Equal(new[] { true, false, false }, On());
		Assert.Equal("stop", Sprite(scan));
		hidden.SetActive(true);
		// forceDisable turns the targets off, restores the start sprite and hides the popup that
		// was just reactivated.
		scan.forceDisable();
		Assert.Equal(new[] { false, false, false }, On());
		Assert.Equal("start", Sprite(scan));
		Assert.False(hidden.activeSelf);
		// Unlocking more pages than there are targets simply lights all three.
		PlayerPrefs.SetInt("UnlockedHalaman", 5);
		EngineHost.Click(scan.GetComponent<Button>());
		Assert.Equal(new[] { true, true, true }, On());
	}

	[Fact]
	public void PageListSlidesInWithScanningOffLightsTheUnlockedPagesAndClosesOnTheNextClick()
	{
		CanvasAnimation page = null;
		Button toggle = null;
		Image[] pages = null;
		RectTransform content = null;
		Load(() =>
		{
			ScanBar();
			page = Scenes.Make("SelectPage", canvas, typeof(CanvasAnimation), typeof(SelectPage)).GetComponent<CanvasAnimation>();
			page.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 600);
			content = Scenes.Make("Content", page.gameObject, typeof(RectTransform), typeof(DynamicScrollRect)).GetComponent<RectTransform>();
			pages = Enumerable.Range(1, 3).Select(i => Btn("Halaman" + i, content.gameObject).GetComponent<Image>()).ToArray();
			foreach (Image p in pages) { p.color = Color.gray; p.GetComponent<Button>().interactable = false; p.rectTransform.sizeDelta = new Vector2(300, 400); }
			content.GetComponent<DynamicScrollRect>().scrollableContents = pages.Select(p => p.rectTransform).ToArray();
			page.gameObject.SetActive(false);
			toggle = Btn("PagesBtn", canvas, typeof(CanvasAnimation), typeof(ToggleSelectPage)).GetComponent<Button>();
			toggle.GetComponent<ToggleSelectPage>().selectPage = page;
		});
		// Two pages are unlocked. Running 0.2 s passes the automatic stop, so the click then turns
		// scanning on.
		PlayerPrefs.SetInt("UnlockedHalaman", 2);
		EngineHost.Run(0.2f);
		EngineHost.Click(scan.GetComponent<Button>());
		// Opening the list must switch scanning off again. The list starts far to the left, near x
		// = -2275, and slides in.
		Assert.True(EngineHost.Click(toggle));
		Assert.True(page.gameObject.activeSelf);
		Assert.Equal(new[] { false, false, false }, On());
		Assert.InRange(page.GetComponent<RectTransform>().anchoredPosition.x, -2280f, -2270f);
		// The toggle is not interactable while the list slides.
		Until(() => toggle.interactable);
		Assert.Equal(Vector2.zero, page.GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(new[] { true, true, false }, pages.Select(p => p.color == Color.white && p.GetComponent<Button>().interactable));
		// Pages 300 wide are placed 350 apart, starting at 0, and the content width is checked as
		// 1250.
		Assert.Equal(new[] { 0f, 350f, 700f }, pages.Select(p => p.rectTransform.anchoredPosition.x));
		Assert.Equal(1250f, content.sizeDelta.x);
		// Closing disables the toggle until the list has slid out and gone inactive, and for one
		// step after that.
		Assert.True(EngineHost.Click(toggle));
		Assert.False(toggle.interactable);
		Until(() => !page.gameObject.activeSelf);
		EngineHost.Step();
		Assert.True(toggle.interactable);
	}

	[Fact]
	public void MusicGoesDownWhileAnyTargetIsFoundAndBackUpWhenNoneIs()
	{
		DefaultTrackableEventHandler a = null, b = null;
		AudioSource music = null;
		Load(() =>
		{
			music = Scenes.Make<AudioSource>("GameSingleton");
			music.gameObject.AddComponent<GameSingleton>();
			a = Target("a");
			b = Target("b");
			Scenes.Make<JingleManager>("Jingle");
		});
		EngineHost.Step();
		Track(a, true);
		// Finding any target brings the music down to 0.3 within a second.
		Until(() => music.volume <= 0.3f, 1);
		// While b is still found after a is lost, the volume stays low for a whole second.
		Track(b, true);
		Track(a, false);
		EngineHost.Run(1);
		Assert.InRange(music.volume, 0.28f, 0.3f);
		Track(b, false);
		// Only when no target is found does the volume climb back, and it then stays at exactly 1.
		Until(() => music.volume >= 1f, 1);
		EngineHost.Run(0.5f);
		Assert.Equal(1f, music.volume);
	}

	[Fact]
	public void CameraFocusesContinuouslyOrByTriggerAndTheFlashTogglesWhereThereIsATorch()
	{
		// CameraDevice.Instance is shared, so changes to its focus modes and torch carry over to
		// the second Build.
		CameraDevice dev = CameraDevice.Instance;
		Button flash = null;
		GameObject focus = null;
		void Build() => Load(() =>
		{
			focus = Scenes.Make("Focus", null, typeof(AutoFocus));
			Scenes.Make<VuforiaBehaviour>("ARCamera");
			flash = Btn("Flash", null, typeof(SwitchFlash));
		});
		Build();
		EngineHost.Step();
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, dev.CurrentFocusMode);
		dev.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
		// Pausing leaves the focus mode alone, but resuming applies continuous auto-focus again.
		EngineHost.Pause(true);
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, dev.CurrentFocusMode);
		EngineHost.Pause(false);
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, dev.CurrentFocusMode);
		Assert.False(dev.TorchOn);
		// Each click flips the torch.
		Assert.True(EngineHost.Click(flash) && dev.TorchOn);
		Assert.True(EngineHost.Click(flash) && !dev.TorchOn);
		Assert.True(EngineHost.Click(flash) && dev.TorchOn);
		dev.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
		// Re-enabling the focus object also applies continuous auto-focus again.
		focus.SetActive(false);
		focus.SetActive(true);
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, dev.CurrentFocusMode);

		// Without continuous support the focus falls back to trigger auto. Without a torch the
		// flash button is not interactable.
		dev.SupportedFocusModes.Remove(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
		dev.HasTorch = false;
		Build();
		EngineHost.Step();
		Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, dev.CurrentFocusMode);
		Assert.False(flash.interactable);
	}

	[Fact]
	public void ZoomButtonsSlideInWhenFoundAndStepTheScaleBetweenHalfAndTwiceTheStart()
	{
		DefaultTrackableEventHandler t = null;
		Transform model = null;
		Button zin = null, zout = null;
		Load(() =>
		{
			t = Target("page");
			canvas = Scenes.Make("Canvas", null, typeof(Canvas));
			zin = Btn("ZoomIn", canvas, typeof(CanvasAnimation));
			zout = Btn("ZoomOut", canvas, typeof(CanvasAnimation));
			zin.gameObject.SetActive(false);
			zout.gameObject.SetActive(false);
			Zoom z = Scenes.Make<Zoom>("Model", t.gameObject);
			z.zoomInBtn = zin;
			z.zoomOutBtn = zout;
			model = z.transform;
		});
		EngineHost.Step();
		Track(t, true);
		EngineHost.Step();
		Assert.True(zin.gameObject.activeSelf && zout.gameObject.activeSelf);
		// When the target is found the zoom buttons appear and slide in from left of x = -1280.
		Assert.True(zin.GetComponent<RectTransform>().anchoredPosition.x < -1280f);
		// Six zoom-in clicks end at twice the start scale. The ten zoom-out clicks that follow end
		// at 0.4.
		for (int i = 0; i < 6; i++) EngineHost.Click(zin);
		Near(Vector3.one * 2f, model.localScale);
		for (int i = 0; i < 10; i++) EngineHost.Click(zout);
		Near(Vector3.one * 0.4f, model.localScale);
		Track(t, false);
		EngineHost.Step();
		// Losing the target disables both buttons at once. They hide only after sliding out.
		Assert.False(zin.interactable || zout.interactable);
		Until(() => !zin.gameObject.activeSelf && !zout.gameObject.activeSelf);
	}

	[Fact]
	public void PinchScalesTheFoundObjectWithTheSpreadOfTwoTouchesWithinOneAndThreeTimes()
	{
		DefaultTrackableEventHandler t = null;
		Transform model = null;
		Load(() =>
		{
			t = Target("page");
			model = Scenes.Make<PinchToZoom>("Model", t.gameObject).transform;
		});
		// Pinch places two touches spread apart along x and runs 0.05 s.
		void Pinch(float spread) { EngineHost.SetTouches(Vector2.zero, new Vector2(spread, 0)); EngineHost.Run(0.05f); }
		EngineHost.Step();
		// While the target is not found, pinching leaves the scale at 1.
		Pinch(100);
		Pinch(150);
		Near(Vector3.one, model.localScale);
		Track(t, true);
		// Widening from 100 to 150 scales by the ratio, 1.5.
		Pinch(100);
		Pinch(150);
		Near(Vector3.one * 1.5f, model.localScale);
		// Widening to 400 would exceed three times, so the scale stops at 3. Narrowing to 100
		// would go below 1, so it stops at 1.
		Pinch(400);
		Near(Vector3.one * 3f, model.localScale);
		Pinch(100);
		Near(Vector3.one, model.localScale);
	}

	[Fact]
	public void DragTurnsTheObjectAboutTheAxisTheSwitchSelects()
	{
		Rotate r = null;
		Button sw = null;
		Load(() =>
		{
			r = Scenes.Make<Rotate>("Model");
			sw = Btn("Switch", Scenes.Make("Canvas", null, typeof(Canvas)), typeof(SwitchRotate));
			sw.GetComponent<SwitchRotate>().xSprite = Scenes.BlankSprite("x");
			sw.GetComponent<SwitchRotate>().ySprite = Scenes.BlankSprite("y");
		});
		void Drag(Vector2 by)
		{
			var from = new Vector2(100, 100);
			EngineHost.MouseDown(from, r.gameObject);
			EngineHost.MouseDrag(from + by, r.gameObject);
			EngineHost.MouseUp(from + by, r.gameObject);
		}
		EngineHost.Step();
		// One click switches to the y sprite.
		EngineHost.Click(sw);
		Assert.Equal("y", Sprite(sw));
		// In this mode an upward drag of 30 turns about x by -30, read back as 330.
		Drag(new Vector2(0, 30));
		Near(new Vector3(330, 0, 0), r.transform.localEulerAngles);
		EngineHost.Click(sw);
		Assert.Equal("x", Sprite(sw));
		// After switching back, a sideways drag of 20 turns about y by -20 (340) and keeps the x
		// angle.
		Drag(new Vector2(20, 0));
		Near(new Vector3(330, 340, 0), r.transform.localEulerAngles);
		// With two touches down, a drag does not rotate.
		EngineHost.SetTouches(Vector2.zero, Vector2.one);
		Drag(new Vector2(20, 0));
		Near(new Vector3(330, 340, 0), r.transform.localEulerAngles);
	}

	[Fact]
	public void LabelKeepsFacingTheMainCamera()
	{
		Transform cam = null, label = null;
		Load(() =>
		{
			cam = Scenes.Make<Camera>("ARCamera").transform;
			cam.position = new Vector3(0, 0, -10);
			label = Scenes.Make<LookAtCamera>("Label").transform;
		});
		EngineHost.Step();
		// The label's forward points toward the camera: back when the camera is at -z, and right
		// when it moves to +x.
		Near(Vector3.back, label.forward);
		cam.position = new Vector3(10, 0, 0);
		EngineHost.Step();
		Near(Vector3.right, label.forward);
	}
}
