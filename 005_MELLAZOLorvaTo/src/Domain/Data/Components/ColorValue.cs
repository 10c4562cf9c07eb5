/*
 * Holds one RGB color as three bytes, built from bytes, byte arrays, or float channels scaled by
 * 255. It also offers scaling by a float intensity and white and black factory helpers.
 */
using System;

namespace MELLAZO.LorvaTo.Domain.Data.Components
{
	/// <summary>
	/// Entity consisting of 3 byte RGB color
	/// </summary>
	[Serializable]
	public class ColorValue
	{
		public byte Red { get; set; }
		public byte Green { get; set; }
		public byte Blue { get; set; }

		public ColorValue()
		{
		}

		public ColorValue(byte r, byte g, byte b)
		{
			Red = r;
			Green = g;
			Blue = b;
		}

		public ColorValue(byte[] rgb)
			: this(rgb[0], rgb[1], rgb[2])
		{
		}

		public ColorValue(float r, float g, float b)
		{
			// Each float channel is scaled to 0–255 and truncated toward zero, so 0.5 gives 127.5
			// and then 127.
			Red = (byte)(r * 255.0f);
			Green = (byte)(g * 255.0f);
			Blue = (byte)(b * 255.0f);
		}

		public ColorValue(float[] rgb)
			: this(rgb[0], rgb[1], rgb[2])
		{
		}

		public static ColorValue operator *(ColorValue c, float intensity)
		{
			// Each channel is multiplied and then truncated, so Red 200 at intensity 0.5 becomes
			// 100, and Red 255 becomes 127.
			return new ColorValue((byte)(c.Red * intensity), (byte)(c.Green * intensity), (byte)(c.Blue * intensity));
		}

		public static ColorValue operator *(float intensity, ColorValue c)
		{
			return new ColorValue((byte)(c.Red * intensity), (byte)(c.Green * intensity), (byte)(c.Blue * intensity));
		}

		public static ColorValue White()
		{
			return new ColorValue(255, 255, 255);
		}

		public static ColorValue Null()
		{
			return new ColorValue(0, 0, 0);
		}

		public virtual ColorValue CloneForSerialisation()
		{
			ColorValue c = new ColorValue();
			c.Red = Red;
			c.Green = Green;
			c.Blue = Blue;

			return c;
		}
	}
}
