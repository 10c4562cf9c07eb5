/*
 * Converts between text and numbers, vectors, colors and enum values, mostly by pulling numeric
 * tokens out of free-form strings with one shared regex, and also renders doubles and floats as
 * their exact decimal expansion. The parsers run FloatRegex over the input and read the matches by
 * position, so the count and order of numbers in the text decide which component each one fills.
 * Too few matches make the MatchCollection indexer throw unless the method catches it. Each vector
 * and color writer emits the ordering its matching reader expects. ToExactString splits an IEEE
 * 754 value into an integer mantissa and a binary exponent and leaves the decimal scaling to the
 * nested ArbitraryDecimal digit buffer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GeoVector3 = MelnoNo.Shared.GeoVector3;
using SlimMath;
// ReSharper disable InconsistentNaming

namespace Shared.Classes
{
    public class Converter
    {
        /// <summary>
        /// Shared by every numeric parser here; several of them lock on this instance while
        /// matching.
        /// </summary>
        protected static Regex FloatRegex;

        static Converter()
        {
            // Matches an optional sign followed by either digits with an optional point and
            // fraction, or a point with digits, then an optional exponent. A lone sign or point
            // never matches, and any other character separates numbers, so "x=1.5;y=-2e3" yields
            // "1.5" and "-2e3".
            FloatRegex = new Regex(@"(\+|-)?([0-9]+\.?[0-9]*|\.[0-9]+)([eE][-+]?[0-9]+)?", RegexOptions.Singleline);
        }

        public static float StringToFloat(string str)
        {
            // Only the first number counts, so "12.5,3" gives 12.5. Text with no number makes the
            // indexer throw.
            return Convert.ToSingle(FloatRegex.Matches(str)[0].Value, CultureInfo.InvariantCulture);
        }

        public static decimal[] StringToDecimals(string str)
        {
            List<decimal> list = new List<decimal>();

            // Convert.ToDecimal parses with NumberStyles.Number, which has no exponent flag, so a
            // match such as "1e5" throws FormatException here and in every other decimal reader.
            foreach (Match m in FloatRegex.Matches(str))
            {
                list.Add(Convert.ToDecimal(m.ToString(), CultureInfo.InvariantCulture));
            }

            return list.ToArray();
        }

        public static IList<MelnoNo.Shared.Common_Classes.Pair<string>> NamedLinksToList(string strNamedLinks)
        {
            IList<MelnoNo.Shared.Common_Classes.Pair<string>> listLink = new List<MelnoNo.Shared.Common_Classes.Pair<string>>();

            if (string.IsNullOrEmpty(strNamedLinks))
            {
                return listLink;
            }

            // The leading ^ without Multiline allows at most one match, taken at the very start.
            // The greedy .+ runs to the last ">%" in the text.
            Regex regex = new Regex(@"^\<.+\>\%");

            foreach (Match m in regex.Matches(strNamedLinks))
            {
                if (string.IsNullOrEmpty(m.Value)) continue;
                // Splitting "<name><url>%" on both brackets gives "", "name", "", "url", "%", so
                // indices 1 and 3 hold the two parts. Text with only one bracketed part leaves
                // pair[3] out of range.
                string[] pair = m.Value.Split('<', '>');
                listLink.Add(new MelnoNo.Shared.Common_Classes.Pair<string>(pair[1], pair[3]));
            }

            return listLink;
        }

        public static float[] ParseFloats(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                // Null or empty input gives null, not an empty array. Text with no numbers gives
                // an empty array.
                return null;
            }

            MatchCollection matches;
            lock (FloatRegex)
            {
                matches = FloatRegex.Matches(str);
            }
            float[] values = new float[matches.Count];

            for (int i = 0; i < matches.Count; i++)
            {
                values[i] = Convert.ToSingle(matches[i].ToString(), CultureInfo.InvariantCulture);
            }

            return values;
        }

        public static decimal[] ParseDecimals(string str)
        {
            MatchCollection matches;
            lock (FloatRegex)
            {
                // Null input is not checked here, so it reaches Regex.Matches.
                matches = FloatRegex.Matches(str);
            }
            decimal[] values = new decimal[matches.Count];

            for (int i = 0; i < matches.Count; i++)
            {
                values[i] = Convert.ToDecimal(matches[i].ToString(), CultureInfo.InvariantCulture);
            }

            return values;
        }

        public static GeoVector3 StringToGeoVector(string str)
        {
            return new GeoVector3(str);
        }

        public static Location StringToTarget(Location start, string str)
        {
            MatchCollection matches;
            lock (FloatRegex)
            {
                matches = FloatRegex.Matches(str);
            }

            // The first three numbers, read as decimals, decide whether the text is an absolute
            // position or an offset from start.
            GeoVector3 geo = new GeoVector3(
                Convert.ToDecimal(matches[0].ToString(), CultureInfo.InvariantCulture),
                Convert.ToDecimal(matches[1].ToString(), CultureInfo.InvariantCulture),
                Convert.ToDecimal(matches[2].ToString(), CultureInfo.InvariantCulture)
                );

            // If GeoVector3.Length() is below 10, the text is reparsed as an offset.
            // StringToVector reads it as X, Z, Y, and dest becomes (-X, Z, Y), so "1,2,3" moves
            // start by (-1, 2, 3).
            if (geo.Length() < 10)
            {
                Vector3 vec = StringToVector(str);
                Vector3 dest = new Vector3(-vec.X, vec.Z, vec.Y);
                return new Location(start.Geo.X + (decimal) dest.X, start.Geo.Y + (decimal) dest.Y, start.Geo.Z + (decimal) dest.Z);
            }

            return new Location(geo);
        }

        public static Vector3 StringToVector(string str)
        {
            Vector3 vec = new Vector3();

            MatchCollection matches;
            lock (FloatRegex)
            {
                matches = FloatRegex.Matches(str);
            }
            // The text holds x, z, y in that order, so "1,2,3" gives X=1, Y=3, Z=2. VectorToString
            // writes the same order, so the two round-trip.
            vec.X = Convert.ToSingle(matches[0].ToString(), CultureInfo.InvariantCulture);
            vec.Z = Convert.ToSingle(matches[1].ToString(), CultureInfo.InvariantCulture);
            vec.Y = Convert.ToSingle(matches[2].ToString(), CultureInfo.InvariantCulture);

            return vec;
        }

        public static Vector3 StringToVectorEx(string str)
        {
            Vector3 vec = new Vector3();

            MatchCollection matches;
            lock (FloatRegex)
            {
                matches = FloatRegex.Matches(str);
            }
            // Unlike StringToVector, components are read in plain X, Y, Z order. VectorToStringEx
            // is the matching writer.
            vec.X = Convert.ToSingle(matches[0].ToString(), CultureInfo.InvariantCulture);
            vec.Y = Convert.ToSingle(matches[1].ToString(), CultureInfo.InvariantCulture);
            vec.Z = Convert.ToSingle(matches[2].ToString(), CultureInfo.InvariantCulture);

            return vec;
        }

        public static string VectorToString(Vector3 vec)
        {
            // Writes X, Z, Y to match the order StringToVector reads.
            return vec.X.ToString(CultureInfo.InvariantCulture) + "," + vec.Z.ToString(CultureInfo.InvariantCulture) + "," + vec.Y.ToString(CultureInfo.InvariantCulture);
        }

        public static string VectorToStringEx(Vector3 vec)
        {
            return vec.X.ToString(CultureInfo.InvariantCulture) + "," + vec.Y.ToString(CultureInfo.InvariantCulture) + "," + vec.Z.ToString(CultureInfo.InvariantCulture);
        }

        public static string ColorToString(System.Drawing.Color color)
        {
            // Each channel becomes a 0..1 fraction in A, R, G, B order, and the commas are widened
            // to ", ", so opaque red becomes "1, 1, 0, 0".
            return (color.A / 255f + "," + color.R / 255f + "," + color.G / 255f + "," + color.B / 255f).Replace(",", ", ");
        }

        public static string ColorToStringUnscaled(System.Drawing.Color color)
        {
            // Raw byte values in A, R, G, B order, so opaque red is "255,255,0,0".
            return color.A + "," + color.R + "," + color.G + "," + color.B;
        }

        public static System.Drawing.Color StringToColor(string str)
        {
            try
            {
                // Undoes the spacing that ColorToString adds. The regex treats the space as a
                // separator either way.
                str = str.Replace(", ", ",");

                MatchCollection matches;
                lock (FloatRegex)
                {
                    matches = FloatRegex.Matches(str);
                }
                float a = Convert.ToSingle(matches[0].ToString(), CultureInfo.InvariantCulture);
                float r = Convert.ToSingle(matches[1].ToString(), CultureInfo.InvariantCulture);
                float g = Convert.ToSingle(matches[2].ToString(), CultureInfo.InvariantCulture);
                float b = Convert.ToSingle(matches[3].ToString(), CultureInfo.InvariantCulture);
                // Each fraction is scaled back by 255. Convert.ToInt32 rounds halves to even, so
                // 0.5 gives 127.5, which becomes 128.
                return System.Drawing.Color.FromArgb(Convert.ToInt32(a * 255), Convert.ToInt32(r * 255), Convert.ToInt32(g * 255), Convert.ToInt32(b * 255));
            }
            catch (Exception)
            {
                // Do nothing, exception handled below
            }

            // Reached after any failure, such as null text, fewer than four numbers, or a channel
            // outside 0..255 rejected by FromArgb.
            return System.Drawing.Color.Black;
        }

        public static System.Drawing.Color StringToColorRgbUnscaled(string str)
        {

            MatchCollection matches;
            lock (FloatRegex)
            {
                matches = FloatRegex.Matches(str);
            }
            float r = Convert.ToSingle(matches[0].ToString(), CultureInfo.InvariantCulture);
            float g = Convert.ToSingle(matches[1].ToString(), CultureInfo.InvariantCulture);
            float b = Convert.ToSingle(matches[2].ToString(), CultureInfo.InvariantCulture);
            // Three raw 0..255 values in R, G, B order. The three-argument FromArgb makes the
            // color fully opaque. Errors are not caught.
            return System.Drawing.Color.FromArgb(Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
        }

        public static System.Drawing.Color StringToColorUnscaled(string str)
        {
            str = str.Replace(", ", ",");

            MatchCollection matches;
            lock (FloatRegex)
            {
                matches = FloatRegex.Matches(str);
            }
            float a = Convert.ToSingle(matches[0].ToString(), CultureInfo.InvariantCulture);
            float r = Convert.ToSingle(matches[1].ToString(), CultureInfo.InvariantCulture);
            float g = Convert.ToSingle(matches[2].ToString(), CultureInfo.InvariantCulture);
            float b = Convert.ToSingle(matches[3].ToString(), CultureInfo.InvariantCulture);
            // Four raw 0..255 values in A, R, G, B order, the reverse of ColorToStringUnscaled.
            // Errors propagate to the caller.
            return System.Drawing.Color.FromArgb(Convert.ToInt32(a), Convert.ToInt32(r), Convert.ToInt32(g), Convert.ToInt32(b));
        }

        public static T StringToEnum<T>(Type type, string strValue)
        {
            // GetNames and GetValues come back in the same order, so index i pairs a name with its
            // value.
            string[] strNames = Enum.GetNames(type);
            Array values = Enum.GetValues(type);
            int i = 0;
            foreach (string strName in strNames)
            {
                // The match is exact and case-sensitive. T must be the enum type itself, or the
                // cast throws.
                if (strName == strValue)
                {
                    return (T)values.GetValue(i);
                }
                i++;
            }
            throw new Exception("Illegal type");
        }

        /// <summary>
        /// iIndex is a position in GetValues, not an underlying value. For an enum {A=1, B=5},
        /// index 1 gives B, and an out-of-range index falls back to the first member.
        /// </summary>
        public static T IntToEnum<T>(Type type, int iIndex)
        {
            Array values = Enum.GetValues(type);
            if ((iIndex >= 0) && (iIndex < values.GetLength(0)))
            {
                return (T)values.GetValue(iIndex);
            }
            return (T)values.GetValue(0);
        }

        /// <summary>
        /// Inverse of IntToEnum: returns the position of value in GetValues, or -1 when it is
        /// absent or the lookup throws. Equals needs a boxed value of the same enum type, so a
        /// plain int never matches.
        /// </summary>
        public static int EnumToInt(Type type, object value)
        {
            try
            {
                Array values = Enum.GetValues(type);
                for (int i = 0; i < values.GetLength(0); i++)
                {
                    if (values.GetValue(i).Equals(value))
                    {
                        return i;
                    }
                }
            }
            catch (Exception)
            {
                // A failure, such as a non-enum type, stops an attached debugger before -1 is
                // returned.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            return -1;
        }

        public static int MakeFourCC(int ch0, int ch1, int ch2, int ch3)
        {
            // Each argument is cut to its low byte, and ch0 goes in the lowest byte, so (1,2,3,4)
            // gives 0x04030201. A ch3 of 128 or more sets the sign bit and the result is negative.
            return (byte)ch0 | ((byte)ch1 << 8) | ((byte)ch2 << 16) | ((byte)ch3 << 24);
        }

        public static string ToExactString(double d)
        {
            if (double.IsPositiveInfinity(d))
            {
                return "Infinity";
            }

            if (double.IsNegativeInfinity(d))
            {
                return "-Infinity";
            }

            if (double.IsNaN(d))
            {
                return "NaN";
            }

            // The IEEE 754 layout is one sign bit, an 11-bit biased exponent and a 52-bit
            // fraction.
            long bits = BitConverter.DoubleToInt64Bits(d);
            bool negative = (bits < 0);
            int exponent = (int)((bits >> 52) & 0x7ffL);
            long mantissa = bits & 0xfffffffffffffL;

            // A zero exponent field marks zero or a subnormal. These use exponent 1 with no
            // implicit leading bit, while normal numbers get bit 52 set.
            if (exponent == 0)
            {
                exponent++;
            }
            else
            {
                mantissa = mantissa | (1L << 52);
            }

            // 1075 is the 1023 bias plus the 52 fraction bits, so the value now equals mantissa ×
            // 2^exponent exactly. Both +0 and -0 then return "0".
            exponent -= 1075;

            if (mantissa == 0)
            {
                return "0";
            }

            // Dropping trailing zero bits keeps the value the same while shortening the multiply
            // loops. For 0.5 the mantissa shrinks from 2^52 to 1 and the exponent rises from -53
            // to -1.
            while ((mantissa & 1) == 0)
            {
                mantissa >>= 1;
                exponent++;
            }

            ArbitraryDecimal ad = new ArbitraryDecimal(mantissa);

            if (exponent < 0)
            {
                // m × 2^-k equals m × 5^k / 10^k, so multiplying by 5 k times and moving the point
                // k places stays exact. For 0.5 that is 1×5 = 5, shifted once to give "0.5".
                for (int i = 0; i < -exponent; i++)
                {
                    ad.MultiplyBy(5);
                }
                ad.Shift(-exponent);
            }
            else
            {
                // For a non-negative exponent the value is an integer: 8.0 reduces to mantissa 1,
                // exponent 3, doubled three times.
                for (int i = 0; i < exponent; i++)
                {
                    ad.MultiplyBy(2);
                }
            }

            if (negative)
            {
                return "-" + ad;
            }

            return ad.ToString();
        }

        public static string ToExactString(float f)
        {
            if (float.IsPositiveInfinity(f))
            {
                return "Infinity";
            }

            if (float.IsNegativeInfinity(f))
            {
                return "-Infinity";
            }

            if (float.IsNaN(f))
            {
                return "NaN";
            }

            // The float is widened to double, which is exact, so the double decomposition applies
            // unchanged.
            long bits = BitConverter.DoubleToInt64Bits(f);
            bool negative = (bits < 0);
            int exponent = (int)((bits >> 52) & 0x7ffL);
            long mantissa = bits & 0xfffffffffffffL;

            if (exponent == 0)
            {
                exponent++;
            }
            else
            {
                mantissa = mantissa | (1L << 52);
            }

            exponent -= 1075;

            if (mantissa == 0)
            {
                return "0";
            }

            while ((mantissa & 1) == 0)
            {
                mantissa >>= 1;
                exponent++;
            }

            ArbitraryDecimal ad = new ArbitraryDecimal(mantissa);

            if (exponent < 0)
            {
                for (int i = 0; i < -exponent; i++)
                {
                    ad.MultiplyBy(5);
                }
                ad.Shift(-exponent);
            }
            else
            {
                for (int i = 0; i < exponent; i++)
                {
                    ad.MultiplyBy(2);
                }
            }

            if (negative)
            {
                return "-" + ad;
            }

            return ad.ToString();
        }

        /// <summary>
        /// Exact non-negative decimal held as base-10 digits, most significant first. decimalPoint
        /// counts the digits after the point, and a negative value means that many zeros follow the
        /// stored digits.
        /// </summary>
        class ArbitraryDecimal
        {
            int decimalPoint;
            byte[] digits;

            internal ArbitraryDecimal(long x)
            {
                string tmp = x.ToString(CultureInfo.InvariantCulture);
                digits = new byte[tmp.Length];
                for (int i = 0; i < tmp.Length; i++)
                {
                    digits[i] = (byte)(tmp[i] - '0');
                }
                // Normalize expects at least one nonzero digit. Callers return "0" before
                // constructing with a zero mantissa.
                Normalize();
            }

            /// <summary>
            /// Schoolbook multiplication by a single-digit factor, done right to left. tmp has one
            /// extra slot for the final carry, and each carry waits in tmp[i+1] until the next
            /// higher digit adds it. For example, [2,5]×5 gives [1,2,5].
            /// </summary>
            internal void MultiplyBy(int amount)
            {
                byte[] tmp = new byte[digits.Length + 1];
                for (int i = digits.Length - 1; i >= 0; i--)
                {
                    int temp = digits[i] * amount + tmp[i + 1];
                    tmp[i] = (byte)(temp / 10);
                    tmp[i + 1] = (byte)(temp % 10);
                }
                // Without a top carry the product has the same length, so it is copied back into
                // digits without the leading zero.
                if (tmp[0] != 0)
                {
                    digits = tmp;
                }
                else
                {
                    Array.Copy(tmp, 1, digits, 0, digits.Length);
                }
                Normalize();
            }

            internal void Shift(int amount)
            {
                // A positive amount moves the point left, dividing by 10^amount.
                decimalPoint += amount;
            }

            internal void Normalize()
            {
                int first;
                for (first = 0; first < digits.Length; first++)
                {
                    if (digits[first] != 0)
                    {
                        break;
                    }
                }
                int last;
                for (last = digits.Length - 1; last >= 0; last--)
                {
                    if (digits[last] != 0)
                    {
                        break;
                    }
                }

                // Leading and trailing zeros are trimmed. Each trailing zero removed lowers
                // decimalPoint by one, so [1,2,0,0] with point 0 becomes [1,2] with point -2,
                // which still prints "1200".
                if ((first == 0) && (last == (digits.Length - 1)))
                {
                    return;
                }

                byte[] tmp = new byte[last - first + 1];
                for (int i = 0; i < tmp.Length; i++)
                {
                    tmp[i] = digits[i + first];
                }
                decimalPoint -= digits.Length - (last + 1);
                digits = tmp;
            }

            public override string ToString()
            {
                char[] tmp = new char[digits.Length];
                for (int i = 0; i < digits.Length; i++)
                {
                    tmp[i] = (char)(digits[i] + '0');
                }

                if (decimalPoint == 0)
                {
                    return new string(tmp);
                }
                else if (decimalPoint < 0)
                {
                    // A negative point restores the trimmed trailing zeros.
                    return new string(tmp) + new string('0', -decimalPoint);
                }
                else if (decimalPoint >= tmp.Length)
                {
                    // All digits are fractional: [1,2,5] with point 4 prints "0.0125".
                    return "0." + new string('0', (decimalPoint - tmp.Length)) + new string(tmp);
                }
                else
                {
                    // The point falls inside the digits: [1,2,5] with point 1 prints "12.5".
                    return (new string(tmp, 0, tmp.Length - decimalPoint) +
                                   "." +
                                   new string(tmp, tmp.Length - decimalPoint, decimalPoint));
                }
            }
        }
    }
}
