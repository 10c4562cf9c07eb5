using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System;

namespace MelnoNo.Shared
{
	/// <summary>
	/// Conversion helpers between strings, vectors, colors and enums.
	/// </summary>
	public class Converter
	{
		// regular expression for matching floating-point values
		private const string FloatPattern = @"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?";

		/// <summary>
		/// Shared by all parsers below; every use except StringToFloat takes a lock on this
		/// instance before calling Matches.
		/// </summary>
		protected static Regex FloatRegex;

		static Converter()
		{
			// initialize the regular expressions as global so
			// they only need to be compiled once
			FloatRegex = new Regex(FloatPattern, RegexOptions.Singleline);
		}

		/// <summary>
		/// do a fast and recklessly stupid conversion between a string and a float
		/// </summary>
		/// <param name="str">string to convert to float</param>
		/// <returns>converted value</returns>
		public static float StringToFloat(string str)
		{
			// Takes only the first numeric token, so "abc 1.5 2" gives 1.5; a string with no
			// number throws ArgumentOutOfRangeException from the empty match collection.
			return float.Parse(FloatRegex.Matches(str)[0].ToString(), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// converts string "Link1<Link1>Link2<Link2>..." into list<string, string>
		/// </summary>
		/// <param name="strNamedLinks">to convert links</param>
		/// <returns>list containing matchins links ([Link1, Link1]; [Link2, Link2])</returns>
		public static IList<Common_Classes.Pair<string> > NamedLinksToList(string strNamedLinks)
			{
			IList<Common_Classes.Pair<string> > aList = new List<Common_Classes.Pair<string> >();
			// Null or empty input gives an empty list rather than an exception.
			if (string.IsNullOrEmpty(strNamedLinks))
				{
				return aList;
				}

			// check for links <...><...>
			Regex r = new Regex("(<.*?><.*?>)?");
			MatchCollection mc = r.Matches(strNamedLinks);
			foreach (Match m in mc)
				{
				if (!string.IsNullOrEmpty(m.Value))
					{
					// Splitting "<a><b>" on both brackets gives ["", "a", "", "b", ""], so indexes
					// 1 and 3 hold the two names of the pair.
					string [] pair = m.Value.Split(new char []{'<', '>'});
					aList.Add(new Common_Classes.Pair<string>(pair[1], pair[3]));
					}
				}

			return aList;
		}


		/// <summary>
		/// parses an array of floats from a string
		/// </summary>
		/// <param name="str">string to parse</param>
		/// <returns>array of floats</returns>
		public static float[] ParseFloats(string str)
		{
			MatchCollection mc;
			// Only the Matches call is locked; the returned collection is evaluated lazily when
			// Count or an index is read, which happens outside the lock.
			lock (FloatRegex)
        {
				mc = FloatRegex.Matches(str);
        }

			// Text with no numeric tokens yields an empty array, not an error.
			float[] parse = new float[mc.Count];

			for (int i = 0; i < mc.Count; ++i)
			{
				parse[i] = Convert.ToSingle(mc[i].ToString(), CultureInfo.InvariantCulture);
			}

			return parse;
		}

		/// <summary>
		/// parses an array of decimals from a string
		/// </summary>
		/// <param name="str">string to parse</param>
		/// <returns>array of decimals</returns>
		public static decimal[] ParseDecimals(string str)
		{
			MatchCollection mc;

			lock (FloatRegex)
			{
				mc = FloatRegex.Matches(str);
			}

			decimal[] parse = new decimal[mc.Count];

			for (int i = 0; i < mc.Count; ++i)
			{
				// Parsing to decimal avoids float rounding, so "1234567.89" keeps every digit.
				parse[i] = Convert.ToDecimal(mc[i].ToString(), CultureInfo.InvariantCulture);
			}

			return parse;
		}

		/// <summary>
		/// converts shared.GeoVectors from a string
		/// </summary>
		/// <param name="str">string containing the geovector</param>
		/// <returns>vector</returns>
		public static GeoVector3 StringToGeoVector(string str)
		{
			GeoVector3 vec = new GeoVector3();

			MatchCollection mc;
			lock (FloatRegex)
      {
				mc = FloatRegex.Matches(str);
      }
          

			// Needs at least three numeric tokens; fewer throw, and extra tokens are ignored.
			// Order is kept as X, Y, Z.
			vec.X = Convert.ToDecimal(mc[0].ToString(), CultureInfo.InvariantCulture);
			vec.Y = Convert.ToDecimal(mc[1].ToString(), CultureInfo.InvariantCulture);
			vec.Z = Convert.ToDecimal(mc[2].ToString(), CultureInfo.InvariantCulture);

			return vec;
		}


        /// <summary>
        /// converts a Vector3 from a string
        /// </summary>
        /// <param name="str">string containing the vector</param>
        /// <returns>vector</returns>
        public static Microsoft.Xna.Framework.Vector3 StringToVector(string str)
        {
			      Microsoft.Xna.Framework.Vector3 vec = new Microsoft.Xna.Framework.Vector3();

			      MatchCollection mc;
			      lock (FloatRegex)
            {
				        mc = FloatRegex.Matches(str);
            }
          
			      // The stored second value goes to Z and the third to Y, so "1 2 3" gives X=1,
			      // Y=3, Z=2; VectorToString swaps them back on output.
			      vec.X = Convert.ToSingle(mc[0].ToString(), CultureInfo.InvariantCulture);
			      vec.Z = Convert.ToSingle(mc[1].ToString(), CultureInfo.InvariantCulture);
			      vec.Y = Convert.ToSingle(mc[2].ToString(), CultureInfo.InvariantCulture);

			      return vec;
        }

        /// <summary>
        /// converts a Vector3 from a string without the y-z switch, only for temporary use.
        /// </summary>
        /// <param name="str">string containing the vector</param>
        /// <returns>vector</returns>
        public static Microsoft.Xna.Framework.Vector3 StringToVectorEx(string str)
        {
          Microsoft.Xna.Framework.Vector3 vec = new Microsoft.Xna.Framework.Vector3();

          MatchCollection mc;
          lock (FloatRegex)
          {
            mc = FloatRegex.Matches(str);
          }
		      // Same parsing as StringToVector but keeps the stored order, so "1 2 3" gives X=1,
		      // Y=2, Z=3.
		      vec.X = Convert.ToSingle(mc[0].ToString(), CultureInfo.InvariantCulture);
		      vec.Y = Convert.ToSingle(mc[1].ToString(), CultureInfo.InvariantCulture);
		      vec.Z = Convert.ToSingle(mc[2].ToString(), CultureInfo.InvariantCulture);

          return vec;
        }

        /// <summary>
        /// converts a vector3 to string, requires switch of Y and Z
        /// </summary>
        /// <param name="vec">vector to convert to string</param>
        /// <returns>converted string</returns>
        public static string VectorToString(Microsoft.Xna.Framework.Vector3 vec)
        {
            // Writes Z before Y, undoing the swap in StringToVector. Numbers use the current
            // culture, and the replace turns a comma decimal separator into a dot; group
            // separators are not produced by this default float formatting.
            string strVector = vec.X + " " + vec.Z + " " + vec.Y;
            return strVector.Replace(',', '.');
        }

        /// <summary>
        /// converts a vector3 to string, does not require switch of Y and Z. 
        /// Only for temp. UV-Map related mapping.
        /// </summary>
        /// <param name="vec">vector to convert to string</param>
        /// <returns>converted string</returns>
        public static string VectorToStringEx(Microsoft.Xna.Framework.Vector3 vec)
        {
          string strVector = vec.X + " " + vec.Y + " " + vec.Z;
          return strVector.Replace(',', '.');
        }

		/// <summary>
		/// converts a color to string
		/// </summary>
		/// <param name="color">color to convert to string</param>
		/// <returns>converted string</returns>
		public static string ColorToString(Color color)
		{
			// Channels are written as 0..1 fractions in A R G B order, e.g. A=255, R=128 gives "1
			// 0.5019608 ...".
			string strColor = (color.A / 255.0f) + " " + (color.R / 255.0f) + " " + (color.G / 255.0f) + " " + (color.B/ 255.0f);
			strColor = strColor.Replace(",", ".");

			return strColor;
		}

        public static string ColorToStringUnscaled(Color color)
        {
          // Writes the raw 0..255 byte values in A R G B order without scaling, the counterpart of
          // StringToColorUnscaled.
          string strColor = (color.A) + " " + (color.R) + " " + (color.G) + " " + (color.B);
          return strColor;
        }


		/// <summary>
		/// converts string to color
		/// </summary>
		/// <param name="str">string to convert to color</param>
		/// <returns>color (black in case of error)</returns>
		public static Color StringToColor(string str)
		{
			try
			{
				// Commas are turned into dots first so values written under a comma-decimal
				// culture still match the float pattern.
				str = str.Replace(",", ".");

				MatchCollection mc;
				lock (FloatRegex)
        {
					mc = FloatRegex.Matches(str);
        }

				float valL = Convert.ToSingle(mc[0].ToString(), CultureInfo.InvariantCulture);
				float valR = Convert.ToSingle(mc[1].ToString(), CultureInfo.InvariantCulture);
				float valG = Convert.ToSingle(mc[2].ToString(), CultureInfo.InvariantCulture);
				float valB = Convert.ToSingle(mc[3].ToString(), CultureInfo.InvariantCulture);

				// Scales the 0..1 fractions back to 0..255; Convert.ToInt32 rounds half to even,
				// and a value outside 0..1 makes FromArgb throw, which the catch turns into black.
				Color color = Color.FromArgb(Convert.ToInt32(valL * 255.0f), Convert.ToInt32(valR * 255.0f), Convert.ToInt32(valG * 255.0f), Convert.ToInt32(valB * 255.0f));
				return color;
			}
			catch(Exception)
			{
			}

			return Color.Black;
		}


    /// <summary>
    /// converts string to color unscaled
    /// </summary>
    /// <param name="str">string to convert to color unscaled</param>
    /// <returns>converted color</returns>
    public static Color StringToColorUnscaled(string str)
    {
      str = str.Replace(",", ".");

      MatchCollection mc;
      lock (FloatRegex)
      {
        mc = FloatRegex.Matches(str);
      }

      float valL = Convert.ToSingle(mc[0].ToString(), CultureInfo.InvariantCulture);
      float valR = Convert.ToSingle(mc[1].ToString(), CultureInfo.InvariantCulture);
      float valG = Convert.ToSingle(mc[2].ToString(), CultureInfo.InvariantCulture);
      float valB = Convert.ToSingle(mc[3].ToString(), CultureInfo.InvariantCulture);

      // Values are taken as raw 0..255 channels; unlike StringToColor, parse or range errors are
      // not caught here and reach the caller.
      Color color = Color.FromArgb(Convert.ToInt32(valL), Convert.ToInt32(valR), Convert.ToInt32(valG), Convert.ToInt32(valB));
      return color;
    }

		/// <summary>
		/// gets index of string value in enum type
		/// </summary>
		/// <param name="type">enum type</param>
		/// <param name="strValue">string value to convert to enum value</param>
		/// <returns>enum</returns>
		public static T StringToEnum<T>(Type type, string strValue)
		{
			string[] names = Enum.GetNames(type);
			Array values = Enum.GetValues(type);

			int iIndex = 0;

			foreach (string item in names)
			{
				// Comparison is exact and case-sensitive; a name not found falls through to the
				// exception below.
				if (item == strValue)
				{
					// return value
					return (T)values.GetValue(iIndex);
				}

				iIndex++;
			}

			// crash
			throw new Exception("Invalid value");
		}

		/// <summary>
		/// conv int to enum value
		/// </summary>
		/// <param name="type">type of enum</param>
		/// <param name="iIndex">index of enum element</param>
		/// <returns>converted value</returns>
		public static T IntToEnum<T>(Type type, int iIndex)
		{
			Array values = Enum.GetValues(type);

			// An index outside the range falls back silently to the first declared value instead
			// of throwing.
			if (iIndex >= 0 && iIndex < values.GetLength(0))
			{
				return (T)values.GetValue(iIndex);
			}

			return (T)values.GetValue(0);
		}

		/// <summary>
		/// conv enum value to int
		/// </summary>
		/// <param name="type">type of enum</param>
		/// <param name="value">enum value</param>
		/// <returns>index of enum element</returns>
		public static int EnumToInt(Type type, object value)
		{
			try
			{
				Array values = Enum.GetValues(type);

				for (int i = 0; i < values.GetLength(0); ++i)
					{
					// Returns the position in GetValues order, which is sorted by underlying
					// value, not by declaration order, so this is the inverse of IntToEnum.
					if (values.GetValue(i).Equals(value))
						{
						return i;
						}
					}
			}
			catch(Exception)
			{
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}

			// no value found
			return -1;
		}

		/// <summary>
		/// converts an Xna-color to a string
		/// </summary>
		/// <param name="color">color to convert to string</param>
		/// <returns>converted string</returns>
		public static string XnaColorToString(Microsoft.Xna.Framework.Graphics.Color color)
		{
			string strColor = (color.A) + " " + (color.R) + " " + (color.G) + " " + (color.B);
			strColor = strColor.Replace(",", ".");

			return strColor;
		}


		/// <summary>
		/// converts string to Xna-color
		/// </summary>
		/// <param name="strColor">string to convert to Xna-color</param>
		/// <returns>converted color</returns>
		public static Microsoft.Xna.Framework.Graphics.Color StringToXnaColor(string strColor)
		{
			strColor = strColor.Replace(",", ".");

			MatchCollection mc;
			lock (FloatRegex)
			{
				mc = FloatRegex.Matches(strColor);
			}

			// Each token must be a whole number 0..255; a decimal like "0.5" or a value over 255
			// throws, so this reads only the unscaled A R G B form written by XnaColorToString.
			byte valL = Convert.ToByte(mc[0].ToString(), CultureInfo.InvariantCulture);
			byte valR = Convert.ToByte(mc[1].ToString(), CultureInfo.InvariantCulture);
			byte valG = Convert.ToByte(mc[2].ToString(), CultureInfo.InvariantCulture);
			byte valB = Convert.ToByte(mc[3].ToString(), CultureInfo.InvariantCulture);

			// The XNA constructor takes R, G, B, A, so the alpha read first is passed last.
			Microsoft.Xna.Framework.Graphics.Color color = new Microsoft.Xna.Framework.Graphics.Color(valR, valG, valB, valL);
			return color;
		}


		/// <summary>
		/// creates a four character code (FourCC) using characters as value
		/// </summary>
		/// <param name="ch0">first character</param>
		/// <param name="ch1">second character</param>
		/// <param name="ch2">third character</param>
		/// <param name="ch3">fourth character</param>
		/// <returns>FourCC value</returns>
		public static int MakeFourCC(int ch0, int ch1, int ch2, int ch3)
		{
			// Only the low byte of each argument is kept; ch0 lands in the lowest byte, e.g.
			// 'D','X','T','1' gives 0x31545844.
			return ((byte)ch0) | ((byte)ch1<<8) | ((byte)ch2<<16) | ((byte)ch3<<24);
		}

		/// <summary>
		/// converts a drawing color to a Xna Color
		/// </summary>
		/// <param name="color">color to convert</param>
		/// <returns>converted color</returns>
		public static Microsoft.Xna.Framework.Graphics.Color DrawingColorToXnaColor(Color color)
		{
			// XNA takes channels as R, G, B, A while the drawing color stores A first.
			return new Microsoft.Xna.Framework.Graphics.Color(color.R, color.G, color.B, color.A);
		}


		/// <summary>
		/// converts a xna color to a drawing color
		/// </summary>
		/// <param name="color">color to convert</param>
		/// <returns>converted color</returns>
		public static Color XnaColorToDrawingColor(Microsoft.Xna.Framework.Graphics.Color color)
		{
			return Color.FromArgb(color.A, color.R, color.G, color.B);
		}
	}
}
