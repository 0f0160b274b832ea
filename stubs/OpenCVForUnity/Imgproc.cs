// Stand-in for OpenCVForUnity.Imgproc: perspective transform, perspective warp and resize, in plain C# with bilinear sampling.
using System;

namespace OpenCVForUnity
{
	public static class Imgproc
	{
		// The 3x3 homography taking the four src points to the four dst points (each mat holds x, y pairs in order).
		public static Mat getPerspectiveTransform(Mat src, Mat dst)
		{
			double[,] a = new double[8, 9];
			for (int i = 0; i < 4; i++)
			{
				double x = src.at(i * 2), y = src.at(i * 2 + 1);
				double u = dst.at(i * 2), v = dst.at(i * 2 + 1);
				double[] r1 = { x, y, 1, 0, 0, 0, -x * u, -y * u, u };
				double[] r2 = { 0, 0, 0, x, y, 1, -x * v, -y * v, v };
				for (int j = 0; j < 9; j++)
				{
					a[i * 2, j] = r1[j];
					a[i * 2 + 1, j] = r2[j];
				}
			}
			for (int c = 0; c < 8; c++)
			{
				int pivot = c;
				for (int r = c + 1; r < 8; r++)
					if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
						pivot = r;
				for (int j = 0; j < 9; j++)
				{
					double t = a[c, j];
					a[c, j] = a[pivot, j];
					a[pivot, j] = t;
				}
				for (int r = 0; r < 8; r++)
				{
					if (r == c || a[c, c] == 0)
						continue;
					double f = a[r, c] / a[c, c];
					for (int j = c; j < 9; j++)
						a[r, j] -= f * a[c, j];
				}
			}
			Mat m = new Mat(3, 3, CvType.CV_64FC1);
			for (int i = 0; i < 8; i++)
				m.set(i, a[i, 8] / a[i, i]);
			m.set(8, 1);
			return m;
		}

		// Each dst pixel reads the src point that M maps onto it; points outside src are black.
		public static void warpPerspective(Mat src, Mat dst, Mat M, Size dsize)
		{
			double[] h = new double[9];
			for (int i = 0; i < 9; i++)
				h[i] = M.at(i);
			double[] inv = {
				h[4] * h[8] - h[5] * h[7], h[2] * h[7] - h[1] * h[8], h[1] * h[5] - h[2] * h[4],
				h[5] * h[6] - h[3] * h[8], h[0] * h[8] - h[2] * h[6], h[2] * h[3] - h[0] * h[5],
				h[3] * h[7] - h[4] * h[6], h[1] * h[6] - h[0] * h[7], h[0] * h[4] - h[1] * h[3] };
			Mat result = new Mat((int)dsize.height, (int)dsize.width, src.matType);
			int ch = src.channels;
			for (int y = 0; y < result.nRows; y++)
			{
				for (int x = 0; x < result.nCols; x++)
				{
					double w = inv[6] * x + inv[7] * y + inv[8];
					double sx = (inv[0] * x + inv[1] * y + inv[2]) / w;
					double sy = (inv[3] * x + inv[4] * y + inv[5]) / w;
					for (int c = 0; c < ch; c++)
						result.set((y * result.nCols + x) * ch + c, sample(src, sx, sy, c, false));
				}
			}
			dst.take(result);
		}

		public static void resize(Mat src, Mat dst, Size dsize)
		{
			Mat result = new Mat((int)dsize.height, (int)dsize.width, src.matType);
			double fx = (double)src.nCols / result.nCols, fy = (double)src.nRows / result.nRows;
			int ch = src.channels;
			for (int y = 0; y < result.nRows; y++)
				for (int x = 0; x < result.nCols; x++)
					for (int c = 0; c < ch; c++)
						result.set((y * result.nCols + x) * ch + c, sample(src, (x + 0.5) * fx - 0.5, (y + 0.5) * fy - 0.5, c, true));
			dst.take(result);
		}

		// Bilinear sample of channel c at (x, y); outside pixels repeat the edge or count as 0.
		static double sample(Mat m, double x, double y, int c, bool clampEdge)
		{
			if (!(Math.Abs(x) < 1e9 && Math.Abs(y) < 1e9))
				return 0;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			double fx = x - x0, fy = y - y0;
			double sum = 0;
			for (int j = 0; j < 2; j++)
			{
				for (int i = 0; i < 2; i++)
				{
					double weight = (i == 0 ? 1 - fx : fx) * (j == 0 ? 1 - fy : fy);
					if (weight == 0)
						continue;
					int px = x0 + i, py = y0 + j;
					if (clampEdge)
					{
						px = Math.Clamp(px, 0, m.nCols - 1);
						py = Math.Clamp(py, 0, m.nRows - 1);
					}
					else if (px < 0 || py < 0 || px >= m.nCols || py >= m.nRows)
						continue;
					sum += weight * m.at((py * m.nCols + px) * m.channels + c);
				}
			}
			return sum;
		}
	}
}
