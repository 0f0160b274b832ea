/*
 * Drives the mini-games with scripted taps, drags and clicks and checks what they show. Each game
 * scene comes from a helper that first builds a canvas holding a PopUpManager whose only content
 * is Win, and keeps it in win and the canvas AudioSource in voice. Game then hands win to the game
 * as popUpWin. Random behaviour is tested by rebuilding a scene many times and collecting what
 * appears.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class GameTests : EngineTest, System.IDisposable
{
	/// <summary>
	/// xUnit calls Dispose after every test, so a logged line starting with Error or Exception
	/// fails even a test whose asserts all passed.
	/// </summary>
	public void Dispose() => Assert.DoesNotContain(EngineHost.Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));

	PopUpManager win;
	AudioSource voice;
	Transform game;

	/// <summary>
	/// Extra component types go on the canvas itself; voice is only usable when AudioSource is
	/// among them, as the counting and sound games pass it.
	/// </summary>
	GameObject Canvas(params System.Type[] more)
	{
		GameObject c = Make("Canvas", null, new[] { typeof(Canvas) }.Concat(more).ToArray());
		win = Make<PopUpManager>("PopUpWin", c);
		// The PopUp child carries a CanvasAnimation and holds a CloseBtn button, the same layout
		// MenuTests builds for PopUpManager.
		Make<Button>("CloseBtn", Make("PopUp", win.gameObject, typeof(CanvasAnimation)));
		Set(win, "content", new[] { Make("Win", win.gameObject) });
		voice = c.GetComponent<AudioSource>();
		return c;
	}

	/// <summary>
	/// An active popup is a win only when its Win content is also shown.
	/// </summary>
	bool Won => win.gameObject.activeSelf && win.transform.Find("Win").gameObject.activeSelf;

	/// <summary>
	/// The game component goes under the canvas, gets popUpWin and any further private fields by
	/// name, and its transform is kept in game for Find calls.
	/// </summary>
	T Game<T>(GameObject canvas, params (string field, object value)[] fields) where T : MonoBehaviour
	{
		var m = Make<T>(typeof(T).Name, canvas);
		Set(m, "popUpWin", win);
		foreach (var f in fields) Set(m, f.field, f.value);
		game = m.transform;
		return m;
	}

	/// <summary>
	/// The code expects the new object to already have a BoxCollider2D; it is sized 100 by 100, and
	/// trigger chooses whether it overlaps as a trigger.
	/// </summary>
	static T Piece<T>(string name, Transform parent, Vector3 at, bool trigger) where T : MonoBehaviour
	{
		var p = Make(name, parent.gameObject, typeof(Image), typeof(T)).GetComponent<T>();
		p.transform.localPosition = at;
		var box = p.GetComponent<BoxCollider2D>();
		box.size = new Vector2(100, 100);
		box.isTrigger = trigger;
		return p;
	}

	/// <summary>
	/// Press and target both get the same (5, 5) offset, so a piece that follows the pointer lands
	/// exactly on to. With release false the pointer stays down, letting a test check the state
	/// before the release.
	/// </summary>
	static void Drag(Component c, Vector3 to, bool release = true)
	{
		Vector2 at = (Vector2)to + new Vector2(5, 5);
		EngineHost.PointerDown(c.gameObject, (Vector2)c.transform.position + new Vector2(5, 5));
		EngineHost.Drag(c.gameObject, at);
		EngineHost.Run(0.1f);
		if (release) { EngineHost.PointerUp(c.gameObject, at); EngineHost.Step(); }
	}

	ObjectBerhitung[][] banks;
	BerhitungManager counting;

	/// <summary>
	/// Two banks of eight ObjectBerhitung, each wired as a TriggererBank, and eight one-second
	/// clips named 1 to 8 as audio.
	/// </summary>
	void Counting() => Load(() =>
	{
		var m = counting = Make<BerhitungManager>("Berhitung", Canvas(typeof(AudioSource)));
		Set(m, "audio", Enumerable.Range(1, 8).Select(i => Clip(i + "", 1)).ToArray());
		banks = Enumerable.Range(0, 2).Select(b => Enumerable.Range(0, 8).Select(i => Make<ObjectBerhitung>("O" + b + i, m.gameObject)).ToArray()).ToArray();
		Set(m, "triggerers", banks.Select(b => new BerhitungManager.TriggererBank { audioTriggerer = b.ToArray() }).ToArray());
	});

	/// <summary>
	/// Mouse down and up arrive in the same frame, with no step between them.
	/// </summary>
	static void Tap(Component c) { EngineHost.MouseDown(Vector2.zero, c.gameObject); EngineHost.MouseUp(Vector2.zero, c.gameObject); }

	[Fact]
	public void CountingShowsFiveToSevenOfOneBankGrowingInEachTapSaysTheNextNumberAndShrinksItThenTheOtherBankBegins()
	{
		var counts = new HashSet<int>();
		bool lastShown = false;
		// Forty fresh builds must show every count from 5 to 7, and the last object of a bank
		// (index 7) must appear at least once, so the shown objects are not always the leading
		// ones.
		for (int i = 0; i < 40; i++)
		{
			Counting();
			var all = banks.SelectMany(o => o).Where(o => o.gameObject.activeSelf).ToList();
			counts.Add(all.Count);
			lastShown |= all.Any(o => o.name.EndsWith("7"));
		}
		Assert.Equal(new[] { 5, 6, 7 }, counts.OrderBy(c => c));
		Assert.True(lastShown);
		// Only one bank is shown at a time; b is whichever that is.
		int b = banks[0].Any(o => o.gameObject.activeSelf) ? 0 : 1;
		var shown = banks[b].Where(o => o.gameObject.activeSelf).ToList();
		Assert.DoesNotContain(banks[1 - b], o => o.gameObject.activeSelf);
		// Just after loading the shown objects are scaled between 0.01 and 0.5, and they must
		// reach full size within 0.2 seconds.
		Assert.All(shown, o => Assert.InRange(o.transform.localScale.x, 0.01f, 0.5f));
		EngineHost.Run(0.2f);
		Assert.All(shown, o => Assert.Equal(Vector3.one, o.transform.localScale));
		for (int i = 0; i < shown.Count; i++)
		{
			Tap(shown[i]);
			Assert.True(voice.isPlaying);
			Assert.Equal(i + 1 + "", voice.clip.name);
			// Each tap must play the next numbered clip, and the tapped object must vanish within
			// a second. The last one is not waited on, because the other bank takes over after it.
			if (i < shown.Count - 1) Until(() => !shown[i].gameObject.activeSelf, 1);
		}
		Assert.DoesNotContain(banks[b], o => o.gameObject.activeSelf);
		var next = banks[1 - b].Where(o => o.gameObject.activeSelf).ToList();
		// The other bank starts with its own count of 5 to 7, and its numbering restarts at 1.
		Assert.InRange(next.Count, 5, 7);
		EngineHost.Run(0.2f);
		Tap(next[0]);
		Assert.Equal("1", voice.clip.name);
	}

	[Fact]
	public void CountingStartsANewRoundEachTimeItIsShownAgain()
	{
		Counting();
		EngineHost.Run(0.2f);
		List<ObjectBerhitung> Shown() => banks.SelectMany(o => o).Where(o => o.gameObject.activeSelf).ToList();
		Tap(Shown()[0]);
		Tap(Shown()[1]);
		// Hiding and showing the manager must start a new round even though two objects were
		// already tapped: the objects shrink again and the count restarts at 1.
		counting.gameObject.SetActive(false);
		counting.gameObject.SetActive(true);
		Assert.InRange(Shown().Count, 5, 7);
		Assert.All(Shown(), o => Assert.True(o.transform.localScale.x < 1));
		Tap(Shown()[0]);
		Assert.Equal("1", voice.clip.name);
	}

	KartuCocokKartu[] cards;
	Sprite back;

	void Memory() => Load(() =>
	{
		back = BlankSprite("back");
		// Two faces from sideA and two from sideB; pairs are the same index across the sides, so
		// A0 matches B0 and A1 matches B1.
		var m = Game<CocokKartuManager>(Canvas(), ("sideA", new[] { BlankSprite("A0"), BlankSprite("A1") }), ("sideB", new[] { BlankSprite("B0"), BlankSprite("B1") }));
		cards = Enumerable.Range(0, 4).Select(i => Make("Kartu" + i, m.gameObject, typeof(Image), typeof(Button), typeof(KartuCocokKartu)).GetComponent<KartuCocokKartu>()).ToArray();
		foreach (var k in cards) Set(k, "defaultSprite", back);
	});

	/// <summary>
	/// Reads the private sprite field, the card's dealt face, rather than what its Image currently
	/// shows.
	/// </summary>
	static string Face(KartuCocokKartu k) => EngineHost.GetField<Sprite>(k, "sprite").name;

	[Fact]
	public void MemoryShufflesTheFacesFlipsOnTapFadesAPairFlipsBackOthersAndShowsTheWinWhenAllAreGone()
	{
		var first = new HashSet<string>();
		// Step lets each new scene run one frame before its faces are read. More than one face on
		// the first card over ten builds shows the faces are shuffled.
		for (int i = 0; i < 10; i++) { Memory(); EngineHost.Step(); first.Add(Face(cards[0])); }
		Assert.True(first.Count > 1);
		Assert.Equal(new[] { "A0", "A1", "B0", "B1" }, cards.Select(Face).OrderBy(s => s));
		Assert.All(cards, k => Assert.Same(back, k.GetComponent<Image>().sprite));
		KartuCocokKartu Card(string face) => cards.First(k => Face(k) == face);
		Sprite Shows(string face) => Card(face).GetComponent<Image>().sprite;
		// The click must be accepted, and half a second is allowed for the flip.
		void Open(string face) { Assert.True(EngineHost.Click(Card(face).GetComponent<Button>())); EngineHost.Run(0.5f); }
		Open("A0");
		Assert.Equal("A0", Shows("A0").name);
		// Tapping the open card again is not a pair: it is still there a second later.
		Open("A0");
		EngineHost.Run(1);
		Assert.True(Card("A0").gameObject.activeSelf);
		// A second card that does not match turns both cards back to the back sprite.
		Open("A1");
		Assert.Same(back, Shows("A0"));
		Assert.Same(back, Shows("A1"));
		Open("A0");
		Open("B0");
		EngineHost.Run(1);
		Assert.False(Card("A0").gameObject.activeSelf || Card("B0").gameObject.activeSelf);
		// One pair gone is not yet a win.
		Assert.False(win.gameObject.activeSelf);
		Open("B1");
		Open("A1");
		EngineHost.Run(1);
		Assert.True(Won);
	}

	GambarSusunGambar[] pieces;

	void Puzzle() => Load(() =>
	{
		// Four slots 200 apart at height 300, each holding a trigger piece offset by (30, 30). id
		// i and pairId i ^ 1 pair piece 0 with 1 and piece 2 with 3.
		var m = Game<SusunGambarManager>(Canvas(), ("marker", Make<Vuforia.DefaultTrackableEventHandler>("Marker")));
		pieces = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject slot = Make("Slot" + i, m.gameObject);
			slot.transform.localPosition = new Vector3(200 * i + 100, 300, 0);
			var p = Piece<GambarSusunGambar>("Piece" + i, slot.transform, new Vector3(30, 30, 0), true);
			Set(p, "id", i);
			Set(p, "pairId", i ^ 1);
			return p;
		}).ToArray();
	});

	/// <summary>
	/// Signed turn in degrees from z to the current z rotation, folded into -180..180 so
	/// wrap-around does not matter; for example a rotation of 350 against z 10 gives ((340 % 360) +
	/// 540) % 360 - 180 = -20.
	/// </summary>
	static float Turned(float z, Transform t) => ((t.localEulerAngles.z - z) % 360 + 540) % 360 - 180;

	[Fact]
	public void PuzzlePiecesAreDraggedTurnOnADoublePressAndTheWinShowsOnReleaseWithEveryPieceOnItsPair()
	{
		Puzzle();
		EngineHost.Step();
		// After the first frame every piece sits exactly on its slot, despite the (30, 30) offset
		// it was given.
		Assert.All(pieces, p => Assert.Equal(p.transform.parent.position, p.transform.position));
		Transform t = pieces[0].transform;
		float z = t.localEulerAngles.z;
		// A press and release without moving keeps the rotation. A second one straight after
		// counts as a double press and turns the piece 90 degrees the negative way. After 0.2
		// seconds a press counts as single again.
		Drag(t, t.position);
		Assert.Equal(z, t.localEulerAngles.z, 2);
		Drag(t, t.position);
		Assert.Equal(0, Turned(z - 90, t), 2);
		EngineHost.Run(0.2f);
		Drag(t, t.position);
		Assert.Equal(0, Turned(z - 90, t), 2);
		// Fixed rotations leave only piece 0 off, by 90 degrees, so the win depends on turning it
		// back.
		foreach (var p in pieces) p.transform.localEulerAngles = new Vector3(0, 0, p == pieces[0] ? 90 : 0);
		Vector3 stack = pieces[2].transform.position, right = new Vector3(60, 0, 0);
		Drag(pieces[1], t.position + right);
		Assert.Equal(t.position + right, pieces[1].transform.position);
		// Piece 3 is held over piece 2 without being released, and no win shows while it is held.
		Drag(pieces[3], stack, false);
		Assert.False(win.gameObject.activeSelf);
		Drag(pieces[1], stack + right);
		EngineHost.PointerUp(pieces[3].gameObject, stack);
		Drag(t, stack - right);
		Assert.False(win.gameObject.activeSelf);
		// Piece 1 lies within 20 of piece 0, but piece 0 is still turned 90 degrees, so there is
		// still no win.
		Drag(pieces[1], t.position + new Vector3(20, 0, 0));
		Assert.False(win.gameObject.activeSelf);
		// The double press turns piece 0 back to 0. On that release every piece lies unturned on
		// its pair, so the win shows.
		Drag(t, t.position);
		Drag(t, t.position);
		Assert.True(Won);
	}

	Image[] jobs;

	void Jobs() => Load(() =>
	{
		// Entry i pairs picture P i with label L i; the pictures are trigger pieces above and the
		// labels are solid pieces below.
		var m = Game<TebakPekerjaanManager>(Canvas(), ("pekerjaanDanLabel", Enumerable.Range(0, 2).Select(i => new TebakPekerjaanManager.PekerjaanDanLabel { spritePekerjaan = BlankSprite("P" + i), spriteLabel = BlankSprite("L" + i) }).ToArray()));
		for (int i = 0; i < 2; i++)
		{
			Piece<GambarTebakPekerjaan>("Gambar" + (i + 1), m.transform, new Vector3(200 * i, 200, 0), true);
			Piece<LabelTebakPekerjaan>("Label" + (i + 1), m.transform, new Vector3(200 * i, -200, 0), false);
		}
		// jobs holds every Image under the manager, the two pictures and the two labels, and is
		// read by sprite name.
		jobs = m.GetComponentsInChildren<Image>();
	});

	[Fact]
	public void JobGuessingShufflesPicturesAndLabelsAndShowsTheWinOnceEveryLabelLiesReleasedOnItsPicture()
	{
		var orders = new HashSet<string>();
		// With two of each, more than two distinct sprite orders is only possible if both the
		// pictures and the labels get reordered.
		for (int i = 0; i < 30; i++) { Jobs(); EngineHost.Step(); orders.Add(string.Concat(jobs.Select(j => j.sprite.name))); }
		Assert.True(orders.Count > 2);
		Image Job(string s) => jobs.First(j => j.sprite.name == s);
		// Labels dropped on the wrong pictures do not win.
		Drag(Job("L0"), Job("P1").transform.position);
		Drag(Job("L1"), Job("P0").transform.position);
		Assert.False(win.gameObject.activeSelf);
		Drag(Job("L1"), Job("P1").transform.position);
		// The last label rests on its picture but is still held: the win waits for the release,
		// wherever the pointer is let go.
		Drag(Job("L0"), Job("P0").transform.position, false);
		Assert.False(win.gameObject.activeSelf);
		EngineHost.PointerUp(Job("L0").gameObject, Vector2.zero);
		EngineHost.Step();
		Assert.True(Won);
	}

	[Fact]
	public void SoundGuessingPlaysTheDrawnClipIgnoresAWrongVehicleAndOnTheRightOneStopsShowsTheWinAndDrawsAgain()
	{
		Load(() =>
		{
			var t = Game<TebakSuara>(Canvas(typeof(AudioSource)), ("audioMobil", Clip("Mobil", 5)), ("audioKapal", Clip("Kapal", 5)), ("audioPesawat", Clip("Pesawat", 5)));
			foreach (string b in new[] { "MobilBtn", "KapalBtn", "PesawatBtn", "SoundBtn" }) Make<Button>(b, t.gameObject);
			// The source stays silent until SoundBtn picks a clip.
			voice.playOnAwake = false;
		});
		EngineHost.Step();
		bool Click(string b) => EngineHost.Click(game.Find(b + "Btn").GetComponent<Button>());
		var drawn = new HashSet<string>();
		for (int i = 0; i < 30; i++)
		{
			Click("Sound");
			AudioClip clip = voice.clip;
			drawn.Add(clip.name);
			EngineHost.Step();
			Assert.True(voice.isPlaying);
			// A wrong vehicle keeps the same clip playing. The i > 0 test is there because the win
			// stays shown from earlier rounds.
			Click(new[] { "Mobil", "Kapal", "Pesawat" }.First(n => n != clip.name));
			Assert.True(voice.isPlaying && voice.clip == clip && (i > 0 || !win.gameObject.activeSelf));
			// The right vehicle stops the audio and shows the win; the next loop then draws again,
			// and over thirty rounds all three clips must come up.
			Click(clip.name);
			Assert.False(voice.isPlaying);
			Assert.True(Won);
		}
		Assert.Equal(3, drawn.Count);
	}
}
