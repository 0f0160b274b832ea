// Stand-in for OpenCVForUnity.Utils: copies between a Texture2D (rows from the bottom) and a Mat (rows from the top).
using UnityEngine;

namespace OpenCVForUnity
{
	public static class Utils
	{
		public static void texture2DToMat(Texture2D texture2D, Mat mat)
		{
			int w = texture2D.width, h = texture2D.height;
			Color32[] pixels = texture2D.GetPixels32();
			mat.create(h, w, mat.matType);
			int ch = mat.channels;
			for (int r = 0; r < h; r++)
			{
				for (int x = 0; x < w; x++)
				{
					Color32 p = pixels[(h - 1 - r) * w + x];
					byte[] rgba = { p.r, p.g, p.b, p.a };
					for (int c = 0; c < ch; c++)
						mat.set((r * w + x) * ch + c, rgba[c]);
				}
			}
		}

		public static void matToTexture2D(Mat mat, Texture2D texture2D)
		{
			int w = mat.nCols, h = mat.nRows, ch = mat.channels;
			Color32[] pixels = new Color32[w * h];
			for (int r = 0; r < h; r++)
			{
				for (int x = 0; x < w; x++)
				{
					int i = (r * w + x) * ch;
					byte red = (byte)mat.at(i);
					pixels[(h - 1 - r) * w + x] = ch < 3 ? new Color32(red, red, red, 255)
						: new Color32(red, (byte)mat.at(i + 1), (byte)mat.at(i + 2), ch == 4 ? (byte)mat.at(i + 3) : (byte)255);
				}
			}
			texture2D.SetPixels32(pixels);
			texture2D.Apply();
		}
	}
}
