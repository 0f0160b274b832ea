/*
 * Drives the photo features through the engine host and checks the results. The snapshot test
 * feeds a known 32x24 pixel pattern in as the screen. It then follows one click through hiding the
 * HUD, showing the capture in the pop-up, saving it into the album folder and sharing it as a
 * JPEG. The frame test clicks round a ring of three frames both ways. It checks that the applied
 * sprite changes at once and that a click during the slide changes nothing.
 */
using System.IO;
using System.Linq;
using SkiaSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class PhotoTests : EngineTest
{
	[Fact]
	public void SnapShotCapturesTheScreenWithoutTheHudShowsItThenSavesAndSharesIt()
	{
		RegisterStart();
		EngineHost.LoadScene("SplashScreen");
		// The album folder sits under Root/DCIM and is named by the splash screen's private
		// fileName field. Loading the splash scene creates it, so after saving it should hold
		// exactly one file.
		string album = Path.Combine(Root, "DCIM", EngineHost.GetField<string>(Object.FindObjectOfType<SplashScreen>(), "fileName"));
		EngineHost.SetScreenSize(32, 24);
		// Each channel comes from the pixel index, with byte casts wrapping modulo 256. For
		// example, i = 33 gives red 231, green 10 and blue 8, so a shifted or flipped copy cannot
		// match.
		Color32[] screen = Enumerable.Range(0, 32 * 24).Select(i => new Color32((byte)(i * 7), (byte)(i / 32 * 10), (byte)(i % 32 * 8), 255)).ToArray();
		GameObject hud = null, photo = null;
		PopUpManager popUp = null;
		Button shot = null;
		Load(() =>
		{
			GameObject canvas = Make("Canvas", null, typeof(Canvas));
			hud = Make("Hud", canvas, typeof(Image));
			popUp = Make<PopUpManager>("PopUpManager", canvas);
			GameObject box = Make("PopUp", popUp.gameObject, typeof(CanvasAnimation));
			Make("CloseBtn", box, typeof(Image), typeof(Button));
			photo = Make("HasilFoto", box);
			Make<Image>("CapturedImage", photo);
			Make("SaveBtn", photo, typeof(Image), typeof(Button));
			Make("ShareBtn", photo, typeof(Image), typeof(Button));
			Set(popUp, "content", new[] { photo });
			shot = Make("ShotBtn", canvas, typeof(Image), typeof(Button), typeof(SnapShot)).GetComponent<Button>();
			var s = shot.GetComponent<SnapShot>();
			s.hiddenObjects = new[] { hud };
			Set(s, "popUpManager", popUp);
			Set(s, "hasilFoto", photo);
		});
		// The pixels are set after Load, so this pattern is what the capture reads.
		EngineHost.SetScreenPixels(screen);
		EngineHost.Step();
		Button Btn(string name) => photo.transform.Find(name).GetComponent<Button>();
		var group = hud.GetComponent<CanvasGroup>();
		var image = photo.transform.Find("CapturedImage").GetComponent<Image>();
		Assert.True(EngineHost.Click(shot));
		// Straight after the click the HUD's CanvasGroup is hidden and not interactable, and
		// nothing has been captured yet. The grab and the restore only happen on the next Step.
		Assert.True(group.alpha == 0 && !group.interactable && image.sprite == null);
		EngineHost.Step();
		Assert.True(group.alpha == 1 && group.interactable);
		Assert.True(popUp.gameObject.activeSelf && photo.activeInHierarchy);
		Assert.Equal(screen, image.sprite.texture.GetPixels32());
		Assert.True(EngineHost.Click(Btn("SaveBtn")));
		string saved = Directory.GetFiles(album).Single();
		using (SKBitmap bmp = SKBitmap.Decode(saved))
			Assert.Equal(screen, screen.Select((_, i) => { SKColor c = bmp.GetPixel(i % 32, 23 - i / 32); return new Color32(c.Red, c.Green, c.Blue, c.Alpha); }));
		// Saving must also log a media scan call that names the saved file.
		Assert.Contains(EngineHost.Log, l => l.Contains("MediaScannerConnection.scanFile(") && l.Contains(Path.GetFileName(saved)));
		Assert.True(EngineHost.Click(Btn("ShareBtn")));
		string shared = Application.persistentDataPath + "/share.jpg";
		// 0xFF 0xD8 is the JPEG start-of-image marker.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(shared).Take(2));
		// Sharing is delayed. Nothing has been handed over after 0.95 s, but the path arrives
		// within the next 0.1 s.
		EngineHost.Run(0.95f);
		Assert.Null(NativeShare.LastSharedFile);
		Until(() => NativeShare.LastSharedFile == shared, 0.1f);
		Sprite first = image.sprite;
		Texture2D firstTexture = first.texture;
		Assert.True(EngineHost.Click(shot));
		EngineHost.Step();
		// A second shot destroys the previous sprite and texture before making new ones. Unity's
		// == reports destroyed objects as null.
		Assert.True(first == null && firstTexture == null && image.sprite != null);
	}

	[Fact]
	public void PilihFrameSlidesTheFramesRoundBothWaysSettingTheFrameAndIgnoresClicksMidSlide()
	{
		EngineHost.SetScreenSize(200, 100);
		Sprite[] frames = { BlankSprite("f0"), BlankSprite("f1"), BlankSprite("f2") };
		CanvasAnimation[] btn = null;
		Image applied = null;
		Transform chooser = null;
		Load(() =>
		{
			GameObject canvas = Make("Canvas", null, typeof(Canvas));
			applied = Make("Frame", canvas, typeof(Image), typeof(ApplyFrame)).GetComponent<Image>();
			Set(applied.GetComponent<ApplyFrame>(), "frames", frames);
			chooser = Make("PilihFrame", canvas, typeof(RectTransform)).transform;
			Make("NextBtn", chooser.gameObject, typeof(Image), typeof(Button));
			Make("PrevBtn", chooser.gameObject, typeof(Image), typeof(Button));
			btn = frames.Select(f => Make(f.name, chooser.gameObject, typeof(Image), typeof(CanvasAnimation)).GetComponent<CanvasAnimation>()).ToArray();
			Set(chooser.gameObject.AddComponent<PilihFrame>(), "frameBtn", btn);
		});
		EngineHost.Step();
		// Go clicks a button and the frame must change at once. It clicks again one step later,
		// mid-slide, and the frame must stay unchanged. It then waits until no frame button
		// animates, when only the target frame's button may be active.
		void Go(string button, int to)
		{
			Button b = chooser.Find(button).GetComponent<Button>();
			EngineHost.Click(b);
			Assert.Same(frames[to], applied.sprite);
			EngineHost.Step();
			EngineHost.Click(b);
			Assert.Same(frames[to], applied.sprite);
			Until(() => !btn.Any(f => f.isPlaying()), 2);
			Assert.Equal(btn.Select((f, i) => i == to), btn.Select(f => f.gameObject.activeSelf));
		}
		// At the start only the first frame's button is shown.
		Assert.Equal(new[] { true, false, false }, btn.Select(f => f.gameObject.activeSelf));
		Go("NextBtn", 1);
		Go("PrevBtn", 0);
		// Previous from frame 0 wraps to frame 2, and next from frame 2 wraps back to frame 0.
		Go("PrevBtn", 2);
		Go("NextBtn", 0);
	}
}
