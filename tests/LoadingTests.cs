/*
 * Checks how LoadLevel reaches the Coloring1 and MainMenu scenes, and how DeleteAssetBundle clears
 * the cache. Scene registers both targets as empty scenes, clears AssetBundleManager.downloader,
 * and builds the loading UI with the Coloring1 URL pointing at the given local port. Serve answers
 * that URL from a loopback TCP socket, one chunk per gate release, so the test paces the download
 * frame by frame. The download runs in real time while frames are stepped, so every check samples
 * the UI once per frame.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : EngineTest
{
	LoadLevel level;
	/// <summary>
	/// Each test builds this folder under persistentDataPath and checks afterwards whether it
	/// survived.
	/// </summary>
	static string cache => Path.Combine(Application.persistentDataPath, "UnityCache");

	void Scene(LevelToLoad to, int port)
	{
		EngineHost.RegisterScene("Coloring1", () => { });
		EngineHost.RegisterScene("MainMenu", () => { });
		AssetBundleManager.downloader = null;
		Load(() =>
		{
			GameObject canvas = Scenes.Make("Canvas", null, typeof(Canvas));
			level = Scenes.Make<LoadLevel>("LoadLevel", canvas);
			level.loadingBackground = Scenes.Make<CanvasAnimation>("Background", canvas);
			level.loadingSlider = Scenes.Make("Slider", canvas, typeof(Slider), typeof(CanvasAnimation)).GetComponent<Slider>();
			level.loadingText = Scenes.Make<Text>("Percent", canvas);
			level.titleText = Scenes.Make<Text>("Title", canvas);
			Scenes.Set(level, "levelToLoad", to);
			Scenes.Set(level, "urlColoring1", "http://127.0.0.1:" + port + "/Coloring1.unity3d");
		});
	}

	// Serves one GET of 20 chunks with a Content-Length, a chunk each time the gate opens, then closes.
	static int Serve(SemaphoreSlim gate)
	{
		// Port 0 lets the system choose a free port, which is returned for the URL.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Task.Run(() =>
		{
			using (TcpClient client = server.AcceptTcpClient())
			{
				NetworkStream s = client.GetStream();
				var request = new StreamReader(s);
				// Reads and drops the request lines up to the blank line that ends the headers.
				while (!string.IsNullOrEmpty(request.ReadLine())) { }
				s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 20000\r\nConnection: close\r\n\r\n"));
				// Each 1000-byte chunk waits up to ten seconds for a release, so the twenty chunks
				// add up to the 20000 bytes announced.
				for (int i = 0; i < 20; i++) { gate.Wait(10000); s.Write(new byte[1000]); }
			}
			server.Stop();
		});
		return ((IPEndPoint)server.LocalEndpoint).Port;
	}

	// The frames wait a little for the download, which runs in real time.
	static bool Loaded(string scene) { Thread.Sleep(2); return Application.loadedLevelName == scene; }

	[Fact]
	public void Coloring1WipesAnOldCacheDownloadsWithDotsAndPercentThenLoadsWithTheSliderClimbing()
	{
		// The old folder must be gone once the bundle is fetched and BundleVersion becomes 1.
		Directory.CreateDirectory(Path.Combine(cache, "old"));
		var gate = new SemaphoreSlim(0);
		int port = Serve(gate);
		Scene(LevelToLoad.COLORING_1, port);
		Text title = level.titleText, percent = level.loadingText;
		Slider slider = level.loadingSlider;
		var seen = new List<(string title, float value, string percent)>();
		int sent = 0;
		Until(() =>
		{
			// A chunk is released at most every eighth frame, and only once the slider has reached
			// the share already sent. For example, the fifth release waits for a value of at least
			// 4 / 20 = 0.2, so every chunk shows up as its own slider step.
			if (sent < 20 && Time.frameCount % 8 == 0 && slider.value >= sent / 20f - 1e-4f) { gate.Release(); sent++; }
			seen.Add((title.text, slider.value, percent.text));
			return Loaded("Coloring1");
		}, 60);
		Assert.False(Directory.Exists(Path.Combine(cache, "old")));
		Assert.Equal(1, PlayerPrefs.GetInt("BundleVersion"));
		// The title cycles its dots while downloading, then reads Loading...; empty titles are
		// ignored.
		Assert.Equal(new[] { "Downloading...", "Downloading", "Downloading.", "Downloading..", "Loading..." }, seen.Select(s => s.title).Where(t => t != "").Distinct());
		var down = seen.Where(s => s.title.StartsWith("Downloading") && s.percent != "").Select(s => s.value).ToList();
		// Progress during the download takes at least 20 distinct values and never falls.
		Assert.True(down.Distinct().Count() >= 20 && down.SequenceEqual(down.OrderBy(v => v)));
		// The percent text must match the slider value times 100 within 0.6; for example, 0.35
		// shows as about 35%.
		Assert.All(seen.Where(s => s.percent != ""), s => Assert.Equal(s.value * 100, double.Parse(s.percent.TrimEnd('%'), CultureInfo.InvariantCulture), 0.6));
		// Loading values are counted from the first frame the slider drops to 0. They must rise
		// through more than five values and end at 0.9.
		var climb = seen.Where(s => s.title.StartsWith("Loading")).Select(s => s.value).SkipWhile(v => v > 0).ToList();
		Assert.True(climb.Distinct().Count() > 5 && climb.SequenceEqual(climb.OrderBy(v => v)));
		Assert.Equal(0.9f, climb.Last(), 3);

		// Same version: the cache is kept, so with the server gone the bundle comes from it.
		Scene(LevelToLoad.COLORING_1, port);
		Until(() => Application.loadedLevelName == "Coloring1");
		Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void MainMenuLoadsAtOnceWithoutDownloading()
	{
		Directory.CreateDirectory(Path.Combine(cache, "old"));
		// MainMenu needs no download, so the port is never contacted, and BundleVersion and the
		// old cache folder stay as they were.
		Scene(LevelToLoad.MAIN_MENU, 9);
		EngineHost.Step();
		Assert.Equal("Loading...", level.titleText.text);
		Until(() => Application.loadedLevelName == "MainMenu", 5);
		Assert.Equal(0, PlayerPrefs.GetInt("BundleVersion"));
		Assert.True(Directory.Exists(Path.Combine(cache, "old")));
	}

	[Fact]
	public void ADownloadWithTheServerDownLogsTheError()
	{
		// Starting and stopping a listener yields a port with nothing behind it, so the download
		// fails. Coloring1 must still load, with an Error line logged.
		var closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Scene(LevelToLoad.COLORING_1, port);
		Until(() => Loaded("Coloring1"), 30);
		Assert.Contains(EngineHost.Log, l => l.StartsWith("Error: "));
	}

	[Fact]
	public void DeleteAssetBundleDeletesOnlyTheFolderHoldingTheScenesSharedAssets()
	{
		// An empty cache gives false.
		Assert.False(DeleteAssetBundle.delete("Coloring1"));
		foreach (string scene in new[] { "Story", "Coloring1" })
		{
			Directory.CreateDirectory(Path.Combine(cache, "Shared", scene + "Hash"));
			// Each scene gets a folder named after it holding a BuildPlayer-<scene>.sharedAssets
			// file. Only the folder holding Coloring1's file is deleted, and a repeat call finds
			// nothing.
			File.WriteAllText(Path.Combine(cache, "Shared", scene + "Hash", "BuildPlayer-" + scene + ".sharedAssets"), "");
		}
		Assert.True(DeleteAssetBundle.delete("Coloring1"));
		Assert.False(Directory.Exists(Path.Combine(cache, "Shared", "Coloring1Hash")));
		Assert.True(Directory.Exists(Path.Combine(cache, "Shared", "StoryHash")));
		Assert.False(DeleteAssetBundle.delete("Coloring1"));
	}
}
