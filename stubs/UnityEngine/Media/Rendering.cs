// Stand-in for UnityEngine's rendering types: Renderer, Material, Camera (pinhole projection), Texture, Texture2D (real pixels, PNG/JPG through SkiaSharp), Sprite and GUI.Box.
using System;
using SkiaSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		Material shown;
		public bool enabled { get; set; } = true;
		public Material material { get => shown ?? (shown = new Material()); set => shown = value; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first active camera tagged MainCamera, else the first active camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in EngineHost.All<Camera>())
				{
					if (!c.isActiveAndEnabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

		// Pixels from the bottom left; z is the depth along the camera's forward axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = focal;
			return new Vector3(Screen.width / 2f + p.x * f / p.z, Screen.height / 2f + p.y * f / p.z, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, focal);
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public abstract class Texture : Object
	{
		public abstract int width { get; }
		public abstract int height { get; }
	}

	// Pixels are kept row by row from the bottom row up, as the engine hands them out.
	public class Texture2D : Texture
	{
		int w, h;
		Color32[] pixels;
		readonly TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format = textureFormat;
			Resize(width, height);
		}

		public override int width => w;
		public override int height => h;

		public Color32[] GetPixels32() => (Color32[])pixels.Clone();

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != pixels.Length) { Debug.LogError("SetPixels32 called with invalid number of pixels in the array"); return; }
			for (int i = 0; i < colors.Length; i++) pixels[i] = fit(colors[i]);
		}

		// The contents after a resize are blank.
		public bool Resize(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color32[w * h];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = fit(pixels[i]);
			return true;
		}

		// Copies from the screen pixels the host set (black when none were set); parts outside the screen or the texture are skipped.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			Color32[] screen = EngineHost.screenPixels;
			int sw = screen != null ? EngineHost.screenPixelsWidth : Screen.width;
			int sh = screen != null ? screen.Length / Math.Max(sw, 1) : Screen.height;
			int x0 = (int)source.x, y0 = (int)source.y;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = x0 + x, sy = y0 + y, dx = destX + x, dy = destY + y;
					if (sx < 0 || sy < 0 || sx >= sw || sy >= sh || dx < 0 || dy < 0 || dx >= w || dy >= h) continue;
					pixels[dy * w + dx] = fit(screen != null ? screen[sy * sw + sx] : new Color32(0, 0, 0, 255));
				}
		}

		public void Apply() { }

		public byte[] EncodeToPNG() => encode(SKEncodedImageFormat.Png, 100);
		public byte[] EncodeToJPG(int quality = 75) => encode(SKEncodedImageFormat.Jpeg, quality);

		byte[] encode(SKEncodedImageFormat kind, int quality)
		{
			var rgba = new byte[w * h * 4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[(h - 1 - y) * w + x];
					int i = (y * w + x) * 4;
					rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
				}
			using (SKImage image = SKImage.FromPixelCopy(new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Unpremul), rgba))
			using (SKData data = image.Encode(kind, quality))
				return data.ToArray();
		}

		Color32 fit(Color32 c) => format == TextureFormat.RGB24 ? new Color32(c.r, c.g, c.b, 255) : c;

		internal override Object CloneAsset()
		{
			var copy = (Texture2D)base.CloneAsset();
			copy.pixels = (Color32[])pixels.Clone();
			return copy;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	// What was drawn is kept for the rest of the frame in EngineHost.GuiBoxes.
	public static class GUI
	{
		public static void Box(Rect position, Texture image) => EngineHost.guiBoxes.Add((position, image, null));
		public static void Box(Rect position, string text) => EngineHost.guiBoxes.Add((position, null, text));
	}
}
