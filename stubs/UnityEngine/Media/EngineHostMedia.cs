// Host side of the media stand-ins: the screen's pixels (what ReadPixels reads), what GUI.Box drew this frame, and the hooks that run audio, animation and physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		static readonly bool mediaHooked = hookMedia();
		internal static readonly List<(Rect position, Texture image, string text)> guiBoxes = new List<(Rect, Texture, string)>();
		internal static Color32[] screenPixels;
		internal static int screenPixelsWidth;

		public static IReadOnlyList<(Rect position, Texture image, string text)> GuiBoxes => guiBoxes;

		// Row 0 is the bottom row; the length must be Screen.width * Screen.height.
		public static void SetScreenPixels(Color32[] pixels)
		{
			if (pixels.Length != Screen.width * Screen.height) throw new ArgumentException("expected Screen.width * Screen.height pixels");
			screenPixels = (Color32[])pixels.Clone();
			screenPixelsWidth = Screen.width;
		}

		static bool hookMedia()
		{
			FrameStart += () => guiBoxes.Clear();
			FixedStep += Physics.step;
			FrameAdvance += dt => { AudioSource.advance(dt); Animation.advance(dt); };
			Resetting += () =>
			{
				AudioListener.pause = false;
				screenPixels = null;
				guiBoxes.Clear();
				Physics.reset();
			};
			return true;
		}
	}
}
