// The scenes of the start, built in code with blank placeholder art, as the engine player would load them from scene files.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static GameObject Make(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Make<T>(string name, GameObject parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

	public static Sprite BlankSprite(string name = "blank")
	{
		var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	public static AnimationClip Anim(string name, float seconds) => new AnimationClip { name = name, length = seconds };

	public static void Set(object target, string field, object value) => EngineHost.SetField(target, field, value);

	public static void RegisterStart()
	{
		EngineHost.RegisterScene("SplashScreen", () =>
		{
			GameObject canvas = Make("Canvas", null, typeof(Canvas));
			var logo = Make<Image>("Logo", canvas);
			var animator = logo.gameObject.AddComponent<SpriteAnimator>();
			animator.delay = 0.1f;
			animator.playMode = PlayMode.ONCE;
			animator.spritesSequences = new[] { BlankSprite("logo0"), BlankSprite("logo1"), BlankSprite("logo2") };
			Set(Make<SplashScreen>("SplashScreen", canvas), "animator", animator);
			var music = Make<AudioSource>("GameSingleton");
			music.clip = Clip("music", 120);
			music.loop = true;
			music.gameObject.AddComponent<GameSingleton>();
		});
		EngineHost.RegisterScene("MainMenu", () =>
		{
			GameObject canvas = Make("Canvas", null, typeof(Canvas));
			GameObject menu = Make("MainMenu", canvas, typeof(RectTransform), typeof(MainMenu));
			foreach (string part in new[] { "Title", "4D", "PlayBtn", "AboutBtn", "TutorialBtn" })
				Make(part, menu, typeof(Image), typeof(CanvasAnimation));
			Make<Animator>("Chara", menu);
			Set(menu.transform.Find("PlayBtn").gameObject.AddComponent<GoToScene>(), "sceneName", "Scan");
		});
		EngineHost.RegisterScene("LoadingScreen", () =>
		{
			GameObject canvas = Make("Canvas", null, typeof(Canvas));
			var fill = Make<Image>("LoadingBar", canvas);
			fill.fillAmount = 0;
			var text = Make<Text>("Progress", canvas);
			var screen = Make<LoadingScreen>("LoadingScreen", canvas);
			Set(screen, "loadingBarSlider", fill);
			Set(screen, "loadingProgressText", text);
		});
		EngineHost.RegisterScene("Scan", () =>
		{
			Make<Camera>("ARCamera").tag = "MainCamera";
			Make("Canvas", null, typeof(Canvas));
		});
	}
}
