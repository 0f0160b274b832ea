// Stand-in for the community TextureScale script: rescales a Texture2D in place.
using UnityEngine;

public static class TextureScale
{
	// Each new pixel takes the nearest old one.
	public static void Point(Texture2D tex, int newWidth, int newHeight)
	{
		int w = tex.width, h = tex.height;
		Color32[] src = tex.GetPixels32();
		Color32[] dst = new Color32[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
			for (int x = 0; x < newWidth; x++)
				dst[y * newWidth + x] = src[(int)((long)y * h / newHeight) * w + (int)((long)x * w / newWidth)];
		tex.Resize(newWidth, newHeight);
		tex.SetPixels32(dst);
		tex.Apply();
	}
}
