/*
 * Exercises the menu scripts and the CanvasAnimation effects by building small canvases and
 * sampling positions, scales and alphas every frame. Scene wraps Load: it makes a fresh Canvas in
 * the static canvas field, then runs the builder and returns its result. Panel and Btn default to
 * that canvas as parent. Panels are expected to carry SlideAnimation, MoveAnimation, FadeAnimation
 * and a CanvasGroup beside CanvasAnimation. The asserts pin the exact values the animations reach,
 * such as 820 past a top or bottom edge and 1480 past a side edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class MenuTests : EngineTest
{
	static GameObject canvas;
	/// <summary>
	/// r is set inside the builder, which the tests rely on Load to run before it returns.
	/// </summary>
	static T Scene<T>(Func<T> build) { T r = default; Load(() => { canvas = Make("Canvas", null, typeof(Canvas)); r = build(); }); return r; }
	static CanvasAnimation Panel(string name, GameObject parent = null) => Make(name, parent ?? canvas, typeof(Image), typeof(CanvasAnimation)).GetComponent<CanvasAnimation>();
	static Button Btn(string name, Component parent = null) => Make(name, parent?.gameObject ?? canvas, typeof(Image), typeof(Button)).GetComponent<Button>();
	static Vector2 Pos(Component c) => c.GetComponent<RectTransform>().anchoredPosition;
	static float Scale(Component c) => c.transform.localScale.x;
	/// <summary>
	/// With a child name, the Button is taken from that child; the host must accept the click.
	/// </summary>
	static void Click(Component c, string child = null) => Assert.True(EngineHost.Click((child == null ? c.transform : c.transform.Find(child)).GetComponent<Button>()));
	/// <summary>
	/// The value is recorded before until is checked, so the list ends with the frame in which the
	/// condition came true.
	/// </summary>
	static List<float> Track(Func<float> f, Func<bool> until) { var l = new List<float>(); Until(() => { l.Add(f()); return until(); }); return l; }

	/// <summary>
	/// The PopUp panel under BackToScenePopUp holds YesBtn and NoBtn; GameSingleton is made too,
	/// for getLevelToLoad.
	/// </summary>
	static Transform BackPopUp(string scene) => Scene(() =>
	{
		Make<GameSingleton>("GameSingleton");
		var back = Make<BackToScenePopUp>("BackPopUp", canvas);
		Set(back, "sceneName", scene);
		var pop = Panel("PopUp", back.gameObject);
		Btn("YesBtn", pop); Btn("NoBtn", pop);
		return pop.transform;
	});

	[Fact]
	public void BackPopUpBouncesInNoBouncesItOutAndYesGoesThroughLoadingScreenOrQuits()
	{
		EngineHost.RegisterScene("LoadingScreen", () => { });
		Transform pop = BackPopUp("MainMenu");
		GameObject back = pop.parent.gameObject;
		EngineHost.Step();
		// The popup hides itself on the first frame.
		Assert.False(back.activeSelf);
		back.SetActive(true);
		var s = Track(() => Scale(pop), () => !pop.GetComponent<CanvasAnimation>().isPlaying());
		// Bouncing in starts near scale 2, dips to 0.5 and settles at 1.
		Assert.True(s[0] > 1.9f && s.Last() == 1f);
		Assert.Equal(0.5f, s.Min(), 3);
		Click(pop, "NoBtn");
		// No dips to 0.5, grows to 2 and then hides the whole popup.
		s = Track(() => Scale(pop), () => !back.activeSelf);
		Assert.Equal(0.5f, s.Min(), 3);
		Assert.Equal(2f, s.Max(), 3);
		Assert.False(pop.gameObject.activeSelf);
		back.SetActive(true);
		// Yes with a scene name opens LoadingScreen, passes MainMenu on through GameSingleton, and
		// does not quit.
		Click(pop, "YesBtn");
		EngineHost.Step();
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.Equal("MainMenu", GameSingleton.instance.getLevelToLoad());
		Assert.False(EngineHost.QuitCalled);
		// The scene name Exit makes Yes quit instead.
		pop = BackPopUp("Exit");
		EngineHost.Step();
		pop.parent.gameObject.SetActive(true);
		Click(pop, "YesBtn");
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void ExitAppQuitsOnItsButtonOrTheBackKey()
	{
		Button exit = Scene(() => { var b = Btn("ExitBtn"); b.gameObject.AddComponent<ExitApp>(); return b; });
		EngineHost.Step();
		Assert.False(EngineHost.QuitCalled);
		Click(exit);
		Assert.True(EngineHost.QuitCalled);
		// Cleared so that the Escape key is checked on its own.
		EngineHost.QuitCalled = false;
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void SettingsSlidesItsSliderInFromTheBottomAndOutIgnoringClicksWhileItMoves()
	{
		var (panel, slider, btn) = Scene(() =>
		{
			var s = Make<Settings>("Settings", canvas);
			var c = Panel("Slider", s.gameObject);
			Set(s, "slider", c); Set(s, "settingsBtn", Btn("SettingsBtn"));
			return (s.gameObject, c, canvas.transform.Find("SettingsBtn"));
		});
		EngineHost.Step();
		// Settings hides its panel on the first frame.
		Assert.False(panel.activeSelf);
		for (int i = 0; i < 2; i++)
		{
			Click(btn);
			// A click shows the slider below -800 and slides it in. In the second round a click
			// half a second in is ignored, so the slider still settles at 0.
			Assert.True(slider.gameObject.activeSelf && Pos(slider).y < -800);
			EngineHost.Run(0.5f);
			if (i > 0) Click(btn);
			Until(() => !slider.isPlaying() && Pos(slider) == Vector2.zero);
			Assert.True(panel.activeSelf && Pos(slider) == Vector2.zero);
			Click(btn);
			// Closing dips to -820, then hides both the panel and the slider.
			Assert.Equal(-820f, Track(() => Pos(slider).y, () => !panel.activeSelf).Min());
			Assert.False(slider.gameObject.activeSelf);
		}
	}

	[Fact]
	public void SoundButtonTogglesPausedAudioAndItsSpriteAndTheChoiceLastsToTheNextStart()
	{
		Sprite on = BlankSprite("turnOn"), off = BlankSprite("turnOff");
		Image Open() => Scene(() =>
		{
			var s = Make<SoundSettigs>("SoundSettings", canvas);
			var b = Btn("SoundBtn");
			Set(s, "soundSettingBtn", b); Set(s, "turnOnSoundSprite", on); Set(s, "turnOffSoundSprite", off);
			return b.GetComponent<Image>();
		});
		Image img = Open();
		Assert.False(AudioListener.pause);
		// When sound is not paused the button shows the turnOff sprite; when paused it shows
		// turnOn.
		Assert.Same(off, img.sprite);
		Click(img);
		Assert.True(AudioListener.pause);
		Assert.Same(on, img.sprite);
		// Resetting without deleting Root keeps the saved choice, so the next start is already
		// paused.
		EngineHost.Reset(Root);
		img = Open();
		Assert.True(AudioListener.pause);
		Assert.Same(on, img.sprite);
		Click(img);
		Assert.False(AudioListener.pause);
		Assert.Same(off, img.sprite);
	}

	[Fact]
	public void LoadingOverlayUncoversANewSceneAndCoversItAgainBeforeTheLoadingScreen()
	{
		EngineHost.RegisterScene("LoadingScreen", () => { });
		var (overlay, logo, bg) = Scene(() =>
		{
			var o = Make<LoadingAnimation>("LoadingAnimation", canvas).gameObject;
			return (o, Panel("LogoRalleria", o), Make<CanvasGroup>("Background", o));
		});
		EngineHost.Step();
		// The logo slides up off the screen to 820 while the background stays opaque, then the
		// overlay hides within 0.55 seconds at alpha 0.
		var ys = Track(() => Pos(logo).y, () => !logo.gameObject.activeSelf);
		Assert.True(ys.Max() == 820f && bg.alpha == 1f);
		Until(() => !overlay.activeSelf, 0.55f);
		Assert.Equal(0f, bg.alpha);
		// The overlay comes back at once. Its alpha rises in more than 25 never-falling steps to
		// 1, and the logo returns above 800.
		LoadingAnimation.instace.goToLoadingScreen();
		Assert.True(overlay.activeSelf);
		var alphas = Track(() => bg.alpha, () => logo.gameObject.activeSelf);
		Assert.True(alphas.Count > 25 && alphas.SequenceEqual(alphas.OrderBy(a => a)) && bg.alpha == 1f);
		Assert.True(Pos(logo).y > 800);
		float y = 1;
		// The logo can be destroyed once the scene changes, so its position is kept only while it
		// exists; it must have reached y 0 by then.
		Until(() => { if (logo) y = Pos(logo).y; return Application.loadedLevelName == "LoadingScreen"; });
		Assert.Equal(0f, y);
	}

	[Fact]
	public void PopUpManagerBouncesInWithTheChosenContentAndCloseBouncesItOutAndHidesAll()
	{
		var (manager, pop) = Scene(() =>
		{
			var m = Make<PopUpManager>("PopUpManager", canvas);
			var p = Panel("PopUp", m.gameObject);
			Btn("CloseBtn", p);
			Set(m, "content", new[] { Make("Win", p.gameObject), Make("Photo", p.gameObject) });
			return (m.gameObject, p);
		});
		GameObject win = pop.transform.Find("Win").gameObject, photo = pop.transform.Find("Photo").gameObject;
		EngineHost.Step();
		// The manager hides itself and all content on the first frame.
		Assert.False(manager.activeSelf || win.activeSelf || photo.activeSelf);
		manager.SetActive(true);
		manager.GetComponent<PopUpManager>().setContentToShow(1);
		var s = Track(() => Scale(pop), () => !pop.isPlaying());
		// setContentToShow(1) shows only Photo. The popup grows from under 0.1 past 2 back to 1;
		// closing also passes 2, then ends at 0 with everything hidden.
		Assert.True(s[0] < 0.1f && s.Last() == 1f && photo.activeSelf && !win.activeSelf);
		Assert.Equal(2f, s.Max(), 3);
		Click(pop, "CloseBtn");
		s = Track(() => Scale(pop), () => !manager.activeSelf);
		Assert.Equal(2f, s.Max(), 3);
		Assert.True(s.Min() == 0f && !pop.gameObject.activeSelf && !photo.activeSelf);
	}

	[Fact]
	public void SlidesComeInFromEachEdgePastTheirPlaceAndLeaveThroughItEndingHidden()
	{
		var home = new Vector2(10, 20);
		CanvasAnimation p = Scene(() =>
		{
			var c = Panel("Panel");
			var rt = c.GetComponent<RectTransform>();
			rt.anchoredPosition = home; rt.sizeDelta = new Vector2(100, 50); rt.localScale = new Vector3(2, 2, 1);
			c.GetComponent<SlideAnimation>().bounciness = 30;
			return c;
		});
		// Each edge comes with its direction and the distance the panel starts at. d is the offset
		// from home along that direction: it starts within 9 of far, overshoots home by the
		// bounciness of 30, and settles exactly at home. Sliding out dips the same 30 before
		// reaching far and hiding.
		foreach (var (edge, dir, far) in new[] { (Posisi.ATAS, Vector2.up, 820f), (Posisi.BAWAH, Vector2.down, 820f), (Posisi.KIRI, Vector2.left, 1480f), (Posisi.KANAN, Vector2.right, 1480f) })
		{
			p.gameObject.SetActive(true);
			p.slideIn(edge);
			var d = Track(() => Vector2.Dot(Pos(p) - home, dir), () => !p.isPlaying());
			Assert.InRange(d[0], far - 9, far);
			Assert.Equal(-30f, d.Min(), 2);
			Assert.Equal(home, Pos(p));
			p.slideOut(edge);
			d = Track(() => Vector2.Dot(Pos(p) - home, dir), () => !p.gameObject.activeSelf);
			Assert.Equal(-30f, d.Min(), 2);
			Assert.Equal(far, d.Max(), 2);
		}
	}

	[Fact]
	public void BouncesGoPastTheirSizeOnlyWhenBouncingAndBounceOutEndsHidden()
	{
		CanvasAnimation p = Scene(() => Panel("Panel"));
		p.bounceIn(false, false);
		var s = Track(() => Scale(p), () => !p.isPlaying());
		// bounceIn(false, false) starts above 1.8 and never dips below 1. bounceOut(true, true)
		// dips to 0.5 and reaches 2 before hiding.
		Assert.True(s[0] > 1.8f && s.Min() == 1f);
		p.bounceOut(true, true);
		s = Track(() => Scale(p), () => !p.gameObject.activeSelf);
		Assert.Equal(0.5f, s.Min(), 3);
		Assert.Equal(2f, s.Max(), 3);
	}

	[Fact]
	public void SwingsGoEachWayAroundTheirRestUntilStopped()
	{
		CanvasAnimation p = Scene(() => Panel("Panel"));
		RectTransform rt = p.GetComponent<RectTransform>();
		// Each swing is sampled for 120 frames and must reach exactly plus and minus reach: 10
		// units, 0.1 of scale or 10 degrees. Rotation is folded to -180..180 because eulerAngles
		// run 0..360. Stopping returns to rest within 0.2 seconds.
		foreach (var (way, f, reach) in new (SwingDirection, Func<float>, float)[] {
			(SwingDirection.HORIZONTAL, () => rt.anchoredPosition.x, 10), (SwingDirection.VERTICAL, () => rt.anchoredPosition.y, 10),
			(SwingDirection.TO_SCREEN, () => rt.localScale.x - 1, 0.1f), (SwingDirection.ROTATION, () => rt.eulerAngles.z > 180 ? rt.eulerAngles.z - 360 : rt.eulerAngles.z, 10) })
		{
			p.swing(way);
			var v = new List<float>();
			for (int i = 0; i < 120; i++) { EngineHost.Step(); v.Add(f()); }
			Assert.Equal(-reach, v.Min(), 2);
			Assert.Equal(reach, v.Max(), 2);
			p.stopAnimation();
			EngineHost.Run(0.2f);
			Assert.Equal(0f, f(), 3);
		}
	}

	[Fact]
	public void MovesGoToTheSetDistanceOrAGivenOneAndBackToTheirPlace()
	{
		CanvasAnimation p = Scene(() => { var c = Panel("Panel"); c.GetComponent<MoveAnimation>().distance = new Vector2(100, 0); return c; });
		// Each move must be playing right after it starts and end exactly at at: the set distance,
		// back to zero, or the given offset.
		void Go(Action move, Vector2 at) { move(); Assert.True(p.isPlaying()); Until(() => !p.isPlaying()); Assert.Equal(at, Pos(p)); }
		Go(p.moveToSet, new Vector2(100, 0));
		Go(p.moveToDefault, Vector2.zero);
		Go(() => p.moveToSet(new Vector2(0, -50)), new Vector2(0, -50));
	}

	[Fact]
	public void AutoFadeFadesInHoldsFadesOutAndEndsVisibleWhenStopped()
	{
		// With speed 2 and delay 0.5 the panel fades in within 0.55 seconds, holds for 0.5 to 0.55
		// seconds, fades out and starts again. Stopping it leaves alpha 1.
		CanvasAnimation p = Scene(() => { var c = Panel("Panel"); c.keepTransparent = true; var f = c.GetComponent<FadeAnimation>(); f.speed = 2; f.delay = 0.5f; return c; });
		CanvasGroup g = p.GetComponent<CanvasGroup>();
		p.autoFade();
		Until(() => g.alpha == 1f, 0.55f);
		float full = Time.time;
		Until(() => g.alpha < 1f, 1);
		Assert.InRange(Time.time - full, 0.5f, 0.55f);
		Until(() => g.alpha == 0f, 0.55f);
		Until(() => g.alpha > 0f, 1);
		p.stopAnimation();
		EngineHost.Step();
		Assert.Equal(1f, g.alpha);
	}

	[Fact]
	public void AQueuedSlideWaitsHiddenForTheOtherPanelToStartAndFinish()
	{
		var (a, b) = Scene(() => (Panel("A"), Panel("B")));
		b.slideIn(Posisi.KIRI, a);
		EngineHost.Run(1.5f);
		// b stays queued and hidden at alpha 0 for as long as a has not played, even after 1.5
		// seconds.
		Assert.True(b.isQueueing() && !b.isPlaying() && b.GetComponent<CanvasGroup>().alpha == 0f);
		a.moveToSet(new Vector2(50, 0));
		EngineHost.Step();
		// Once a starts, b still waits; it begins only after a finishes, at alpha 1.
		Assert.True(a.isPlaying() && !b.isPlaying());
		Until(() => b.isPlaying(), 1);
		Assert.False(a.isPlaying() || b.isQueueing());
		Assert.Equal(1f, b.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void ForcedStopEndsSlidesAndBouncesEarlyAtTheirRest()
	{
		// With a forced stop at 0.5 seconds, both animations still play at 0.45 and have stopped
		// by 0.55, at position zero and scale 1.
		CanvasAnimation p = Scene(() => { var c = Panel("Panel"); c.forceStopAnimationAfterSecond = 0.5f; return c; });
		foreach (Action start in new Action[] { () => p.slideIn(Posisi.ATAS), () => p.bounceIn(true, true) })
		{
			start();
			EngineHost.Run(0.45f);
			Assert.True(p.isPlaying());
			EngineHost.Run(0.1f);
			Assert.False(p.isPlaying());
			Assert.True(Pos(p) == Vector2.zero && Scale(p) == 1f);
		}
	}

	[Fact]
	public void PanelsTurnOpaqueASecondAfterEnablingUnlessKeptTransparent()
	{
		var (shown, kept) = Scene(() => { var k = Panel("Kept"); k.keepTransparent = true; return (Panel("Shown"), k); });
		// An ordinary panel turns opaque between 0.95 and 1.05 seconds after enabling; a
		// kept-transparent one stays at 0.
		EngineHost.Run(0.95f);
		Assert.Equal(0f, shown.GetComponent<CanvasGroup>().alpha);
		EngineHost.Run(0.1f);
		Assert.Equal(1f, shown.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0f, kept.GetComponent<CanvasGroup>().alpha);
	}

	[Fact]
	public void SpriteAnimatorsLoopPingPongOrPlayOnceAndKedipBlinksWithItsTwoDelays()
	{
		Sprite[] frames = { BlankSprite("0"), BlankSprite("1"), BlankSprite("2") };
		var anims = Scene(() =>
		{
			var k = Make<Image>("Eye", canvas).gameObject.AddComponent<Kedip>();
			k.buka = BlankSprite("o"); k.tutup = BlankSprite("c"); k.delaySebelumTutup = 0.3f; k.delaySebelumBuka = 0.1f;
			return new[] { PlayMode.LOOP, PlayMode.PING_PONG, PlayMode.ONCE }.Select(m =>
			{
				var a = Make<Image>(m.ToString(), canvas).gameObject.AddComponent<SpriteAnimator>();
				a.delay = 0.1f; a.playMode = m; a.spritesSequences = frames;
				return a.GetComponent<Image>();
			}).Prepend(k.GetComponent<Image>()).ToArray();
		});
		var seen = new string[4];
		// Each string gains the sprite shown after every 0.1-second step, with - when none is set
		// yet. Kedip shows o for 0.3 seconds and c for 0.1, giving ooocoooc. LOOP repeats 012,
		// PING_PONG goes back through 1, and ONCE holds its last frame and stops playing.
		for (int i = 0; i < 8; i++) { EngineHost.Run(0.1f); for (int k = 0; k < 4; k++) seen[k] += anims[k].sprite?.name ?? "-"; }
		Assert.Equal(new[] { "ooocoooc", "-0120120", "-0121012", "-0122222" }, seen);
		Assert.True(anims[1].GetComponent<SpriteAnimator>().isPlaying() && !anims[3].GetComponent<SpriteAnimator>().isPlaying());
	}

	[Fact]
	public void SubMenuButtonSlidesTheMenuFromTheTopWhileSwingingAndIgnoresClicksMeanwhile()
	{
		var (btn, sub) = Scene(() => { var s = Panel("SubMenu"); var b = Btn("MenuBtn"); b.gameObject.AddComponent<ToggleSubMenu>().subMenu = s; return (b, s); });
		EngineHost.Step();
		// ToggleSubMenu hides the submenu at start by sliding it up to 820.
		Assert.Equal(820f, Track(() => Pos(sub).y, () => !sub.gameObject.activeSelf).Max());
		EngineHost.Step();
		Assert.Equal(1f, Scale(btn));
		Click(btn);
		// A click brings the submenu from above 800 while the button swings past 0.95 and 1.05 in
		// scale. A click during the slide is ignored, the button rests at 1 afterwards, and a
		// further click hides the submenu.
		Assert.True(sub.gameObject.activeSelf && Pos(sub).y > 800);
		var s = new List<float>();
		for (int i = 0; i < 30; i++) { EngineHost.Step(); s.Add(Scale(btn)); }
		Click(btn);
		Until(() => !sub.isPlaying());
		Assert.True(sub.gameObject.activeSelf && Pos(sub) == Vector2.zero);
		Assert.True(s.Min() < 0.95f && s.Max() > 1.05f);
		EngineHost.Step();
		Assert.Equal(1f, Scale(btn));
		Click(btn);
		Until(() => !sub.gameObject.activeSelf);
	}
}
