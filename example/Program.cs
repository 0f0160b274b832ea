// The start: loads SplashScreen, plays frames, presses Play on the main menu and stops once "Scan" is loaded.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.Reset(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "colouring-example"));
		EngineHost.SceneLoaded += name => Console.WriteLine("== scene loaded: " + name + " at " + Time.time.ToString("F2") + " s");
		Scenes.RegisterStart();
		EngineHost.LoadScene("SplashScreen");
		bool clicked = false, seenHidden = false;
		while (Time.time < 60f && !EngineHost.QuitCalled)
		{
			EngineHost.Step();
			if (Application.loadedLevelName == "Scan") break;
			GameObject play = GameObject.Find("Canvas/MainMenu/PlayBtn"), tutorial = GameObject.Find("Canvas/MainMenu/TutorialBtn");
			if (Application.loadedLevelName == "MainMenu" && play == null) seenHidden = true;
			if (!clicked && seenHidden && tutorial != null && !tutorial.GetComponent<CanvasAnimation>().isPlaying() && !tutorial.GetComponent<CanvasAnimation>().isQueueing())
			{
				clicked = EngineHost.Click(play.GetComponent<Button>());
				if (clicked) Console.WriteLine("== PlayBtn clicked at " + Time.time.ToString("F2") + " s");
			}
		}
		Console.WriteLine(Application.loadedLevelName == "Scan" ? "== reached Scan" : "== did not reach Scan");
		return Application.loadedLevelName == "Scan" ? 0 : 1;
	}
}
