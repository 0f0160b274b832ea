/*
 * Plays the band scene through taps on a camera looking straight down. Tapping a figure and then
 * an instrument spot makes the figure walk to the seat, show the real instrument, play its
 * Preparing clip and then the looping instrument audio, kept in step with any already playing. The
 * second test covers the demo manager, whose one AudioSource plays the clip of whichever player
 * was tapped last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BandTests : EngineTest
{
	/// <summary>
	/// Projects a world point through the main camera, presses and releases the mouse there, then
	/// steps a frame so the tap is handled.
	/// </summary>
	static void Tap(Vector3 at) { Vector3 p = Camera.main.WorldToScreenPoint(at); EngineHost.MouseDown(p); EngineHost.MouseUp(p); EngineHost.Step(); }

	[Fact]
	public void FiguresSentToInstrumentsSitPrepareAndPlayInTimeIgnoreOthersAndStopWhenDisabled()
	{
		string[] names = { "Drum", "Guitar" };
		var ins = new InstrumentManager.Instrument[2];
		var figs = new GameObject[2];
		Load(() =>
		{
			var cam = Scenes.Make<Camera>("Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 10, 0);
			cam.transform.rotation = Quaternion.Euler(90, 0, 0);
			Scenes.Make<ClickToMoveManager>("ClickToMove");
			for (int i = 0; i < 2; i++)
			{
				float z = 2 - 4 * i;
				var spot = Scenes.Make<PlayInstrument>(names[i]);
				spot.transform.position = new Vector3(3, 0, z);
				spot.GetComponent<BoxCollider>().isTrigger = true;
				Transform seat = Scenes.Make("Seat", spot.gameObject).transform;
				// The seat is one unit along the spot's x and turned to 270, so the Drum figure at
				// (3, 0, 2) ends at (4, 0, 2) facing 270.
				seat.localPosition = new Vector3(1, 0, 0);
				seat.localEulerAngles = new Vector3(0, 270, 0);
				Scenes.Set(spot, "instrumentName", names[i]);
				Scenes.Set(spot, "playerPosition", seat);
				var audio = Scenes.Make<AudioSource>(names[i] + "Audio");
				audio.playOnAwake = false;
				audio.loop = true;
				audio.clip = Scenes.Clip(names[i], 30);
				ins[i] = new InstrumentManager.Instrument { instrumentName = names[i], instrumentObject = Scenes.Make("Real", spot.gameObject), instrumentDummy = Scenes.Make("Dummy", spot.gameObject), instrumentAudio = audio };
				figs[i] = Scenes.Make("Figure" + i, null, typeof(InstrumentPlayer));
				figs[i].transform.position = new Vector3(-3, 0, z);
				var anim = Scenes.Make<Animation>("Body", figs[i]);
				foreach (string n in names) { anim.AddClip(Scenes.Anim(n + "Preparing", 1), n + "Preparing"); anim.AddClip(Scenes.Anim(n, 2), n); }
			}
			Scenes.Set(Scenes.Make<InstrumentManager>("Band"), "instruments", ins);
		});
		string Playing(int f) => figs[f].GetComponent<InstrumentPlayer>().getInstrumentName();
		Animation a = figs[0].GetComponentInChildren<Animation>();
		Tap(figs[0].transform.position);
		Tap(new Vector3(3, 0, 2));
		Until(() => Playing(0) == "Drum");
		float sat = Time.time;
		Assert.True(figs[0].transform.position == new Vector3(4, 0, 2));
		Assert.InRange(figs[0].transform.eulerAngles.y, 269.9f, 270.1f);
		Assert.True(a.IsPlaying("DrumPreparing") && ins[0].instrumentObject.activeSelf && !ins[0].instrumentDummy.activeSelf);
		Assert.True(ins[1].instrumentDummy.activeSelf && !ins[1].instrumentObject.activeSelf);
		// Audio starts about 1 s after sitting, the length of the Preparing clip, and the figure
		// stays on its seat.
		Until(() => ins[0].instrumentAudio.isPlaying);
		Assert.InRange(Time.time - sat, 0.98f, 1.03f);
		Assert.True(a.IsPlaying("Drum") && figs[0].transform.position == new Vector3(4, 0, 2));

		Tap(figs[1].transform.position);
		Tap(new Vector3(3, 0, -2));
		Until(() => Playing(1) == "Guitar");
		Until(() => ins[1].instrumentAudio.isPlaying);
		// The Guitar audio joins at the Drum's current time, already past 3 s after the walk and
		// preparation.
		Assert.InRange(ins[0].instrumentAudio.time, 3f, 30f);
		Assert.Equal(ins[0].instrumentAudio.time, ins[1].instrumentAudio.time);

		// Sending the Drum player to the taken Guitar spot moves it near z -2 but leaves it
		// playing Drum without preparing Guitar.
		Tap(figs[0].transform.position);
		Tap(new Vector3(3, 0, -2));
		EngineHost.Run(6);
		Assert.InRange(figs[0].transform.position.z, -2.5f, -1.5f);
		Assert.True(Playing(0) == "Drum" && !a.IsPlaying("GuitarPreparing") && ins[0].instrumentAudio.isPlaying);

		// Disabling a player empties its instrument name, brings the dummy back and stops only
		// that instrument's audio.
		figs[0].SetActive(false);
		Assert.Equal("", Playing(0));
		Assert.True(!ins[0].instrumentObject.activeSelf && ins[0].instrumentDummy.activeSelf && !ins[0].instrumentAudio.isPlaying);
		Assert.True(ins[1].instrumentAudio.isPlaying);

		// After a new Drum seating, disabling the Guitar player stops the Guitar audio while Drum
		// starts after its preparation.
		figs[0].transform.position = new Vector3(-3, 0, 2);
		figs[0].SetActive(true);
		Tap(figs[0].transform.position);
		Tap(new Vector3(3, 0, 2));
		Until(() => Playing(0) == "Drum");
		figs[1].SetActive(false);
		Assert.False(ins[1].instrumentAudio.isPlaying);
		Until(() => ins[0].instrumentAudio.isPlaying);
	}

	/// <summary>
	/// Each tap puts that player's clip on the manager's one AudioSource; hiding the Piano player
	/// leaves Flute playing, and only hiding the Flute player stops it.
	/// </summary>
	[Fact]
	public void TappingADemoInstrumentPlaysItsClipOnTheOneSourceAndHidingItStopsOnlyItsOwn()
	{
		var players = new InstrumentDemoPlayer[2];
		AudioSource source = null;
		Load(() =>
		{
			var manager = Scenes.Make<InstrumentDemoManager>("Demo");
			source = manager.GetComponent<AudioSource>();
			Scenes.Set(manager, "instrumentClip", new[] { "Piano", "Flute" }.Select(n => new InstrumentDemoManager.InstrumentClip { name = n, clip = Scenes.Clip(n, 30) }).ToArray());
			for (int i = 0; i < 2; i++) Scenes.Set(players[i] = Scenes.Make<InstrumentDemoPlayer>("Player" + i), "instrumentName", i == 0 ? "Piano" : "Flute");
		});
		EngineHost.Step();
		foreach (var p in players)
		{
			EngineHost.MouseDown(Vector2.zero, p.gameObject);
			EngineHost.MouseUp(Vector2.zero, p.gameObject);
			EngineHost.Step();
			Assert.True(source.isPlaying);
		}
		Assert.Equal("Flute", source.clip.name);
		players[0].gameObject.SetActive(false);
		Assert.True(source.isPlaying);
		players[1].gameObject.SetActive(false);
		Assert.False(source.isPlaying);
	}
}
