using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using MelnoNo.Shared.Common_Interfaces;

namespace MelnoNo.Shared
{
    /// <summary>
    /// Helpers shared by the MelnoNo programs: bounding boxes, number lists, file names, streams
    /// and the attributes of an assembly.
    /// </summary>
    public static class Tools
    {
        #region bounding box
        /// <summary>
        /// Widens min and max so that they hold v; true when one of them changed.
        /// </summary>
        public static bool UpdateBoundinBoxSize(IVertex min, IVertex max, IVertex v)
        {
            return UpdateBoundinBoxSize(min, max, v.X, v.Y, v.Z);
        }

        public static bool UpdateBoundinBoxSize(IVertex min, IVertex max, double x, double y, double z)
        {
            return UpdateBoundinBoxSize(min, max, (decimal)x, (decimal)y, (decimal)z);
        }

        public static bool UpdateBoundinBoxSize(IVertex min, IVertex max, decimal x, decimal y, decimal z)
        {
            bool bChanged = false;
            if (x < min.X) { min.X = x; bChanged = true; }
            if (y < min.Y) { min.Y = y; bChanged = true; }
            if (z < min.Z) { min.Z = z; bChanged = true; }
            if (x > max.X) { max.X = x; bChanged = true; }
            if (y > max.Y) { max.Y = y; bChanged = true; }
            if (z > max.Z) { max.Z = z; bChanged = true; }
            return bChanged;
        }
        #endregion

        #region numbers
        private const NumberStyles PlainStyle = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
        private const NumberStyles ExponentStyle = PlainStyle | NumberStyles.AllowExponent;

        /// <summary>
        /// The parse mode: plain numbers until a number in exponent notation (1.5E-05) is met,
        /// then exponent notation for the rest of the parse.
        /// </summary>
        private static NumberStyles s_ParseStyle = PlainStyle;

        /// <summary>
        /// Back to plain numbers, for a new parse.
        /// </summary>
        public static void ResetParseMode()
        {
            s_ParseStyle = PlainStyle;
        }

        /// <summary>
        /// Reads the numbers of a whitespace separated list ("1.5 2 -3", invariant culture).
        /// </summary>
        public static void GetDecimals(string str, out decimal[] values)
        {
            GetDecimals(str, out values, false);
        }

        /// <param name="bSkipInvalid">true: a token that is no number is left out; false: it throws a FormatException</param>
        public static void GetDecimals(string str, out decimal[] values, bool bSkipInvalid)
        {
            string[] tokens = str.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<decimal> list = new List<decimal>(tokens.Length);
            foreach (string token in tokens)
            {
                decimal d;
                if (!decimal.TryParse(token, s_ParseStyle, CultureInfo.InvariantCulture, out d))
                {
                    if (s_ParseStyle != ExponentStyle && decimal.TryParse(token, ExponentStyle, CultureInfo.InvariantCulture, out d))
                    {
                        s_ParseStyle = ExponentStyle;
                    }
                    else if (bSkipInvalid)
                    {
                        continue;
                    }
                    else
                    {
                        throw new FormatException("Not a number: " + token);
                    }
                }
                list.Add(d);
            }
            values = list.ToArray();
        }
        #endregion

        #region file names
        /// <summary>
        /// Umlauts and ß written out (ä -> ae, ß -> ss), characters not allowed in a file name
        /// (\ / : * ? " &lt; &gt; | and control characters) replaced by '_'.
        /// </summary>
        public static string MakeValidFilenameWithoutUmlauts(string strName)
        {
            StringBuilder sb = new StringBuilder(strName.Length);
            foreach (char ch in strName)
            {
                switch (ch)
                {
                    case 'ä': sb.Append("ae"); break;
                    case 'ö': sb.Append("oe"); break;
                    case 'ü': sb.Append("ue"); break;
                    case 'Ä': sb.Append("Ae"); break;
                    case 'Ö': sb.Append("Oe"); break;
                    case 'Ü': sb.Append("Ue"); break;
                    case 'ß': sb.Append("ss"); break;
                    default:
                        sb.Append(ch < ' ' || "\\/:*?\"<>|".IndexOf(ch) >= 0 ? '_' : ch);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// A date and time usable in a file name, e.g. 20240131_154500.
        /// </summary>
        public static string MakeValidDateTime(DateTime dt)
        {
            return dt.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }
        #endregion

        #region streams
        /// <summary>
        /// Copies the rest of input to output.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            CopyStream(input, output, int.MaxValue);
        }

        /// <summary>
        /// Copies len bytes (fewer if input ends before) from input to output.
        /// </summary>
        public static void CopyStream(Stream input, Stream output, int len)
        {
            byte[] buffer = new byte[32768];
            int read;
            while (len > 0 && (read = input.Read(buffer, 0, Math.Min(buffer.Length, len))) > 0)
            {
                output.Write(buffer, 0, read);
                len -= read;
            }
        }
        #endregion

        #region assembly attributes
        private static T GetAssemblyAttribute<T>(Assembly assembly) where T : Attribute
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0 ? (T)attributes[0] : null;
        }

        public static string GetAssemblyProduct(Assembly assembly)
        {
            AssemblyProductAttribute a = GetAssemblyAttribute<AssemblyProductAttribute>(assembly);
            return a != null ? a.Product : "";
        }

        public static string GetAssemblyCompany(Assembly assembly)
        {
            AssemblyCompanyAttribute a = GetAssemblyAttribute<AssemblyCompanyAttribute>(assembly);
            return a != null ? a.Company : "";
        }

        public static string GetAssemblyCopyright(Assembly assembly)
        {
            AssemblyCopyrightAttribute a = GetAssemblyAttribute<AssemblyCopyrightAttribute>(assembly);
            return a != null ? a.Copyright : "";
        }

        public static string GetAssemblyDescription(Assembly assembly)
        {
            AssemblyDescriptionAttribute a = GetAssemblyAttribute<AssemblyDescriptionAttribute>(assembly);
            return a != null ? a.Description : "";
        }

        public static string GetAssemblyVersion(Assembly assembly)
        {
            return assembly.GetName().Version.ToString();
        }
        #endregion
    }
}
