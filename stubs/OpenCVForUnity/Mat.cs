// Stand-in for OpenCVForUnity's Mat, CvType, Rect and Size: a plain C# matrix of rows x cols elements with 1 to 4 channels.
using System;

namespace OpenCVForUnity
{
	public static class CvType
	{
		public const int CV_8U = 0;
		public const int CV_8UC3 = 16, CV_32FC1 = 5, CV_64FC1 = 6;
	}

	public class Rect
	{
		public int x, y, width, height;

		public Rect(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Size
	{
		public double width, height;

		public Size(double width, double height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Mat
	{
		internal int nRows, nCols, matType;
		// 8-bit mats keep bytes, the others doubles.
		byte[] bytes = new byte[0];
		double[] values;

		public Mat()
		{
		}

		public Mat(int rows, int cols, int type)
		{
			create(rows, cols, type);
		}

		// A copy of the region.
		public Mat(Mat m, Rect roi)
		{
			create(roi.height, roi.width, m.matType);
			int ch = channels;
			for (int r = 0; r < roi.height; r++)
				for (int i = 0; i < roi.width * ch; i++)
					set(r * roi.width * ch + i, m.at(((r + roi.y) * m.nCols + roi.x) * ch + i));
		}

		internal int channels { get { return (matType >> 3) + 1; } }
		internal int length { get { return nRows * nCols * channels; } }

		internal void create(int rows, int cols, int type)
		{
			nRows = rows;
			nCols = cols;
			matType = type;
			if ((type & 7) == CvType.CV_8U)
			{
				bytes = new byte[length];
				values = null;
			}
			else
			{
				values = new double[length];
				bytes = null;
			}
		}

		internal void take(Mat m)
		{
			nRows = m.nRows;
			nCols = m.nCols;
			matType = m.matType;
			bytes = m.bytes;
			values = m.values;
		}

		internal double at(int i)
		{
			return bytes != null ? bytes[i] : values[i];
		}

		internal void set(int i, double v)
		{
			if (bytes != null)
				bytes[i] = (byte)Math.Clamp(Math.Round(v), 0, 255);
			else
				values[i] = v;
		}

		// Frees the data; the mat is empty afterwards.
		public void release()
		{
			create(0, 0, matType);
		}

		public int rows()
		{
			return nRows;
		}

		public int cols()
		{
			return nCols;
		}

		public Size size()
		{
			return new Size(nCols, nRows);
		}

		// Writes the values one after another from element (row, col) on.
		public int put(int row, int col, params double[] data)
		{
			int start = (row * nCols + col) * channels;
			for (int i = 0; i < data.Length; i++)
				set(start + i, data[i]);
			return data.Length;
		}

		// Appends the rows of m below this mat's rows.
		public void push_back(Mat m)
		{
			Mat old = new Mat();
			old.take(this);
			if (nRows == 0)
				create(m.nRows, m.nCols, m.matType);
			else
				create(nRows + m.nRows, nCols, matType);
			int n = old.nRows == 0 ? 0 : old.length;
			for (int i = 0; i < n; i++)
				set(i, old.at(i));
			for (int i = 0; i < m.length; i++)
				set(n + i, m.at(i));
		}
	}
}
