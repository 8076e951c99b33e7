using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace PelviNor
{
	/// <summary>
	/// A colour as red, green, blue and alpha parts from 0 to 1, and the drawing colour table.
	/// </summary>
	[Serializable()]
	public class Colour
	{
		public static readonly Colour Red = new Colour(255, 0, 0, -1);
		public static readonly Colour Green = new Colour(0, 255, 0, -1);
		public static readonly Colour Blue = new Colour(0, 0, 255, -1);

		public float R;
		public float G;
		public float B;
		public float A = 1.0f;

		/// <summary>
		/// The default colour: light grey, seen on both a black and a white background.
		/// </summary>
		public Colour()
		{
			R = G = B = 0.75f;
		}

		/// <summary>
		/// Colour from parts 0 to 255; a negative alpha is opaque.
		/// </summary>
		public Colour(int r, int g, int b, int alpha)
		{
			R = r / 255.0f;
			G = g / 255.0f;
			B = b / 255.0f;
			if (alpha >= 0) A = alpha / 255.0f;
		}

		public float[] RGBa
		{
			get { return new float[] { R, G, B, A }; }
		}

		public static bool IsBlackOrWhite(int[] rgb)
		{
			return (rgb[0] == rgb[1] && rgb[1] == rgb[2] && (rgb[0] == 0 || rgb[0] == 255));
		}

		/// <summary>
		/// An element without a colour of its own (null) counts as one, so its caller gives it red.
		/// </summary>
		public static bool IsBlackOrWhite(float[] rgb)
		{
			return rgb == null || (rgb[0] == rgb[1] && rgb[1] == rgb[2] && (rgb[0] == 0 || rgb[0] == 1));
		}

		/// <summary>
		/// The colour at index of a colour table, or the default colour when the index is outside it.
		/// </summary>
		public static Colour FromColourTable(int index, List<int[]> table)
		{
			if (table == null || index < 0 || index >= table.Count)
				return new Colour();
			return new Colour(table[index][0], table[index][1], table[index][2], -1);
		}

		public static float[] ToRGBA(Color colour)
		{
			return new float[] { colour.R / 255.0f, colour.G / 255.0f, colour.B / 255.0f, colour.A / 255.0f };
		}

		public static Color FromRGBA(float[] rgba)
		{
			int a = rgba.Length > 3 ? (int)(rgba[3] * 255) : 255;
			return Color.FromArgb(a, (int)(rgba[0] * 255), (int)(rgba[1] * 255), (int)(rgba[2] * 255));
		}

		/// <summary>
		/// Reads ColourCodes.txt beside the program: rows of three tab-separated integers, red,
		/// green and blue, one row per colour code. A missing file gives an empty table.
		/// </summary>
		public static List<int[]> ReadColourTable()
		{
			List<int[]> table = new List<int[]>();
			string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ColourCodes.txt");
			if (!File.Exists(path))
				return table;
			foreach (string row in File.ReadAllLines(path))
			{
				string[] tokens = row.Split('\t');
				if (tokens.Length == 3)
					table.Add(new int[] { Convert.ToInt32(tokens[0]), Convert.ToInt32(tokens[1]), Convert.ToInt32(tokens[2]) });
			}
			return table;
		}
	}
}
