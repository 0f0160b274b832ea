/*
 * Plays the real start scenes, which the constructor registers before every test. The tests cover
 * the splash logo and album folder, the menu intro sequence, and the path from Play through the
 * loading screen to Scan. Timings are checked as Time.time windows measured from observed events.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : EngineTest
{
	public StartTests() { Scenes.RegisterStart(); }

	[Fact]
	public void SplashPlaysTheLogoOnceMakesTheAlbumAndOpensTheMenuThreeSecondsLater()
	{
		EngineHost.LoadScene("SplashScreen");
		var logo = Object.FindObjectOfType<SpriteAnimator>();
		// Loading the splash scene creates the album folder at once.
		Assert.True(Directory.Exists(Path.Combine(Root, "DCIM", EngineHost.GetField<string>(Object.FindObjectOfType<SplashScreen>(), "fileName"))));
		// The logo animation plays once and stops on the "logo2" sprite.
		Until(() => logo.isPlaying());
		Until(() => !logo.isPlaying());
		float ended = Time.time;
		Assert.Equal("logo2", logo.GetComponent<Image>().sprite.name);
		Until(() => Application.loadedLevelName == "MainMenu");
		// The menu loads about three seconds after the logo ends.
		Assert.InRange(Time.time - ended, 2.95f, 3.1f);
	}

	[Fact]
	public void MenuShowsTheCharacterAfterTheBadgeThenTheButtonsOneAfterAnother()
	{
		EngineHost.LoadScene("MainMenu");
		EngineHost.Step();
		CanvasAnimation Part(string name) => GameObject.Find("Canvas/MainMenu").transform.Find(name).GetComponent<CanvasAnimation>();
		GameObject chara = GameObject.Find("Canvas/MainMenu").transform.Find("Chara").gameObject;
		// Title plays while 4D waits queued. Chara appears only after 4D has finished.
		Assert.True(Part("Title").isPlaying());
		Assert.True(Part("4D").isQueueing());
		Until(() => Part("4D").isPlaying());
		Assert.False(chara.activeSelf);
		Until(() => chara.activeSelf);
		Assert.False(Part("4D").isPlaying() || Part("4D").isQueueing());
		float shown = Time.time;
		Until(() => Part("PlayBtn").gameObject.activeSelf);
		// PlayBtn appears 2.1 to 2.2 s after Chara and plays while the other buttons wait their
		// turns.
		Assert.InRange(Time.time - shown, 2.1f, 2.2f);
		Assert.True(Part("PlayBtn").isPlaying());
		Assert.True(Part("AboutBtn").isQueueing() && Part("TutorialBtn").isQueueing());
		// The buttons play one at a time, each finishing before the next starts.
		Until(() => Part("AboutBtn").isPlaying());
		Assert.False(Part("PlayBtn").isPlaying());
		Until(() => Part("TutorialBtn").isPlaying());
		Assert.False(Part("AboutBtn").isPlaying());
	}

	[Fact]
	public void PlayGoesThroughTheLoadingScreenToScanKeepingOneSingleton()
	{
		EngineHost.LoadScene("SplashScreen");
		Until(() => Application.loadedLevelName == "MainMenu");
		Assert.Equal(1f, GameSingleton.instance.GetComponent<AudioSource>().volume);
		var play = GameObject.Find("Canvas/MainMenu/PlayBtn").GetComponent<Button>();
		// The play button is disabled during the intro. Waiting for it to turn off and on again
		// means the intro is over.
		Until(() => !play.isActiveAndEnabled);
		Until(() => play.isActiveAndEnabled);
		EngineHost.Step();
		Assert.True(EngineHost.Click(play));
		Until(() => Application.loadedLevelName == "LoadingScreen", 1);
		Assert.Equal("Scan", GameSingleton.instance.getLevelToLoad());
		var fill = GameObject.Find("LoadingBar").GetComponent<Image>();
		var text = GameObject.Find("Progress").GetComponent<Text>();
		var seen = new System.Collections.Generic.List<float>();
		// The fill amount is sampled every step until Scan loads. It must take more than three
		// distinct values and never go down.
		Until(() => { if (fill) seen.Add(fill.fillAmount); return Application.loadedLevelName == "Scan"; }, 2);
		Assert.True(seen.Distinct().Count() > 3 && seen.SequenceEqual(seen.OrderBy(f => f)));
		// The progress text ends at 90%.
		Assert.Equal("90%", text.text);
		// Only one GameSingleton survives the scene loads, and in Scan its music is at zero.
		Assert.Single(Object.FindObjectsOfType<GameSingleton>());
		Assert.Equal(0f, GameSingleton.instance.GetComponent<AudioSource>().volume);
	}
}
