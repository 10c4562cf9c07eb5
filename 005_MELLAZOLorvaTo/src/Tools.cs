/*
 * Gathers unrelated static helpers under nested classes of Tools: counting characters, MD5 hex
 * digests, a decimal to byte round trip, list search and copy, NetTopologySuite rectangles and
 * points built from IVertex values, reading one key from a "key=value;..." string, file system
 * checks with a recursive folder merge, and reshaping 16 decimals into a 4x4 array. The only
 * shared state is the MD5 provider and the ASCII encoder inside MD5Hash, and both are guarded by
 * locks. Every geometry built here gets SRID -1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;

using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.Geometries;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo
{
    public static class Tools
    {

        /// <summary>
        /// Counts occurrences of ch with a linear scan using ordinal char comparison. For "a;b;c"
        /// and ';' it returns 2, and an empty string gives 0.
        /// </summary>
        public static int GetCharCount(string strInput, char ch) {
            int iCount = 0;
            for (int i = 0; i < strInput.Length; i++) {
                if (ch == strInput[i]) iCount++;
            }
            return iCount;
        }

        /// <summary>
        /// Returns MD5 digests as 32 uppercase hex characters with no separators. All overloads go
        /// through one shared provider, so each hash runs under a lock on it.
        /// </summary>
        public static class MD5Hash
        {
            /// <summary>
            /// Defines a _md5Provider as a static read-only field, because MD5 is an expensive class to instantiate
            /// and we generally don't require thread-safety on it. Should you, lock the instance at the appropriate place...
            /// </summary>
            static readonly MD5 s_md5Provider = new MD5CryptoServiceProvider();
            /// <summary>
            /// Used by the string overload. Characters outside ASCII are encoded as '?', so two
            /// strings that differ only there hash equal.
            /// </summary>
            static readonly ASCIIEncoding m_Encoding = new ASCIIEncoding();

            public static string ComputeHash(byte[] arrBytes)
            {
                string strHash;

                lock (s_md5Provider)
                {
                    byte[] arrHash = s_md5Provider.ComputeHash(arrBytes);

                    // System.BitConverter is written out because inside Tools the name
                    // BitConverter resolves to the nested class below. ToString yields pairs like
                    // "AB-01-...", and removing the dashes leaves plain uppercase hex.
                    strHash = System.BitConverter.ToString(arrHash).Replace("-", "");
                }

                return strHash;
            }

            public static string ComputeHash(System.IO.Stream stream)
            {
                string strHash;

                lock (s_md5Provider)
                {
                    // Reads the stream from its current position to its end.
                    byte[] arrHash = s_md5Provider.ComputeHash(stream);

                    strHash = System.BitConverter.ToString(arrHash).Replace("-", "");
                }

                return strHash;
            }

            public static string ComputeHash(string strText)
            {
                string strHash = "";

                // The encoder lock is taken before the provider lock inside the byte overload, so
                // these two locks are always acquired in that order.
                lock (m_Encoding)
                {
                    strHash = ComputeHash(m_Encoding.GetBytes(strText)).Replace("-", "");
                }

                return strHash;
            }
        }

        public static class BitConverter
        {
            /// <summary>
            /// Rebuilds a decimal from the layout GetBytes writes. The first 16 bytes become four
            /// ints in the lo, mid, hi, flags order that the decimal(int[]) constructor expects.
            /// Extra bytes are ignored, and fewer than 16 make BlockCopy throw.
            /// </summary>
            public static decimal ToDecimal(byte[] bytes)
            {
                const int iSize = sizeof(decimal) * 8; // 128 bits total; 32 bits per int; 4 int
                const int iBits = 32;
                // 128 / 32 gives 4 ints, and iSize / 8 gives the 16 bytes copied.
                int[] bits = new int[iSize / iBits];
                Buffer.BlockCopy(bytes, 0, bits, 0, iSize / 8);
                decimal value = new decimal(bits);
                return value;
            }

            public static byte[] GetBytes(decimal d)
            {
                // using decimal.GetBits
                // idea from http://www.codeproject.com/Articles/10376/How-to-generate-machine-independent-binary-files
                // this will keep the FULL precision of decimal.
                // BitConverter.GetBytes(decimal) from .NET seems to loose precision and cukks up values.

                const int iSize = sizeof(decimal); // * 8 // 128 bits total; 32 bits per int; 4 int; 16 byte
                byte[] result = new byte[iSize];
                // GetBits returns lo, mid, hi and flags, which hold the sign and scale, so the
                // scale survives the round trip; for example, 1.10m comes back with scale 2.
                // BlockCopy copies raw memory, so the byte order follows the machine's endianness.
                int[] bits = decimal.GetBits(d);
                Buffer.BlockCopy(bits, 0, result, 0, iSize);
                return result;
            }

            public static void GetBytes(byte[] bytes, int offset, decimal d)
            {
                // using decimal.GetBits
                // idea from http://www.codeproject.com/Articles/10376/How-to-generate-machine-independent-binary-files
                // this will keep the FULL precision of decimal.
                // BitConverter.GetBytes(decimal) from .NET seems to loose precision and cukks up values.

                int[] bits = decimal.GetBits(d);
                // Writes the same 16 bytes as the overload above into an existing buffer, which
                // must hold at least offset + 16 elements.
                Buffer.BlockCopy(bits, 0, bytes, offset, 16);
            }
        }


        /// <summary>
        /// Inside Tools this class name hides System.Collections.Generic.IList&lt;T&gt;, which is
        /// why the parameters spell out the full namespace.
        /// </summary>
        public static class IList<T>
        {
            public static int LastIndexOf(System.Collections.Generic.IList<T> list, T item)
            {
                // A List<T> uses its own LastIndexOf. Other lists are scanned from the end with
                // Equals, so the first hit is the last match, and an absent item or an empty list
                // gives -1.
                if (list is List<T>)
                {
                    List<T> l = (List<T>) list;
                    return l.LastIndexOf(item);
                }
                else
                {
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (list[i].Equals(item))
                            return i;
                    }

                    return -1;
                }
            }

            /// <summary>
            /// Appends src to dest in enumeration order. dest is not cleared, so existing items and
            /// duplicates are kept, and the overloads below behave the same way.
            /// </summary>
            public static void Copy(System.Collections.Generic.IList<T> src, System.Collections.Generic.IList<T> dest)
            {
                foreach (T t in src)
                {
                    dest.Add(t);
                }
            }

            public static void Copy(List<T> src, System.Collections.Generic.IList<T> dest)
            {
                foreach (T t in src)
                {
                    dest.Add(t);
                }
            }

            public static void Copy(System.Collections.Generic.IList<T> src, List<T> dest)
            {
                foreach (T t in src)
                {
                    dest.Add(t);
                }
            }
        }

        public static class Geomtry {

            /// <summary>
            /// Returns false only when SRID lies in the AbstractSet UTM range and the point fails a
            /// check. Any other SRID is reported as consistent, and coordinates are truncated to
            /// int first.
            /// </summary>
            public static bool CheckCoordinateConsistency(IVertex p, int SRID) {
                // check if coordinates are consistent with SRID definition
                // gk input validation

                if (SRID >= Domain.Data.AbstractSet.SRID_UTM_min && SRID <= Domain.Data.AbstractSet.SRID_UTM_max) {
                    // for these EPSG codes a definiton exists that is named gauss kruege and/or has a 500km false northing
                    int x = (int) p.X;
                    int y = (int) p.Y;
                    int z = (int) p.Z;
                    // zone starts at 28 for SRID_UTM_min and grows by one for each SRID step above
                    // it.
                    int zone = 28 + (SRID - Domain.Data.AbstractSet.SRID_UTM_min); // 28-38

                    if (x < 1000000) {
                        x = x + (zone * 1000000);
                    }

                    if (x < 0 || y < 0) { // world co-ordinates will not fall in the given range / or might be m vs km issue
                        return false; 
                    }

                    if (x < y) { // as per definiton into san zones points will always have an x that is higher than the y
                        return false;
                    }

                    if (z > x || z > y) { // the northing value is 500km so z will always be smaller than x,y
                        return false;
                    }

                    // An x that came with another zone's prefix ends up outside 100000..899999 and
                    // fails; for example, 31512345 becomes 1512345.
                    x = x - (zone * 1000000); // subtract northing for 1000's digit range check

                    if (x < 100000 || x > 899999) { // assumes that x lies somewhere in UMT, would be likely to happen if value entered is wrong
                        return false;
                    }
                }

                return true; // consistent not not possible to assess
            }

            /// <summary>
            /// Casting BBinput to Polygon throws InvalidCastException for other geometry types.
            /// UpdateBoundinBoxSize is applied to the fresh min and max vertices once per polygon
            /// coordinate, including the closing repeat of the first one.
            /// </summary>
            public static void GetBoundingBox(IGeometry BBinput, out IVertex min, out IVertex max) {

                Polygon bb = (Polygon) BBinput;
                min = GeoVector3.CreateMax();
                max = GeoVector3.CreateMin();

                foreach (ICoordinate coordinate in bb.Coordinates) {
                    MelnoNo.Shared.Tools.UpdateBoundinBoxSize(
                        min,
                        max,
                        (Decimal) coordinate.X,
                        (Decimal) coordinate.Y,
                        Double.IsNaN(coordinate.Z) ? 0 : (Decimal) coordinate.Z);
                }
            }

            public static IPolygon GetPolygon3D(IVertex min, IVertex max) {
                return GetPolygon(min, max, true);
            }

            public static IPolygon GetPolygon2D(IVertex min, IVertex max) {
                return GetPolygon(min, max, false);
            }

            /// <summary>
            /// Builds the closed ring a, b, c, d, a, going counterclockwise from (minx, miny). In
            /// 3D the two corners at miny take minz and the two at maxy take maxz, so the face
            /// slopes along Y.
            /// </summary>
            private static IPolygon GetPolygon(IVertex min, IVertex max, bool b3D) {

                double minx = (double)min.X;
                double maxx = (double)max.X;
                double miny = (double)min.Y;
                double maxy = (double)max.Y;
                double minz = (double)min.Z;
                double maxz = (double)max.Z;

                Coordinate a = b3D ? new Coordinate(minx, miny, minz) : new Coordinate(minx, miny);
                Coordinate b = b3D ? new Coordinate(maxx, miny, minz) : new Coordinate(maxx, miny);
                Coordinate c = b3D ? new Coordinate(maxx, maxy, maxz) : new Coordinate(maxx, maxy);
                Coordinate d = b3D ? new Coordinate(minx, maxy, maxz) : new Coordinate(minx, maxy);

                // The first corner is repeated because a LinearRing must be closed.
                ICoordinate[] coordarr = new Coordinate[] {a,b,c,d,a};

                LinearRing lr = new LinearRing(coordarr);
               
                IPolygon p = new Polygon(lr);
                p.SRID = -1;

                return p;
            }

            /// <summary>
            /// Builds the same 2D rectangle as GetPolygon2D, wrapped as the only member of a
            /// MultiPolygon. The inner polygon and the collection both get SRID -1.
            /// </summary>
            public static IMultiPolygon GetMultiPolygon2D(IVertex min, IVertex max) {

                double minx = (double)min.X;
                double maxx = (double)max.X;
                double miny = (double)min.Y;
                double maxy = (double)max.Y;

                
                Coordinate a = new Coordinate(minx, miny);
                Coordinate b = new Coordinate(maxx, miny);
                Coordinate c = new Coordinate(maxx, maxy);
                Coordinate d = new Coordinate(minx, maxy);

                ICoordinate[] coordarr = new Coordinate[] { a, b, c, d, a };

                LinearRing lr = new LinearRing(coordarr);

                IPolygon p = new Polygon(lr);
                p.SRID = -1;


                IMultiPolygon mp = new MultiPolygon(new IPolygon[]{p});
                mp.SRID = -1;
                
                return mp;
            }

            public static Point GetPoint3D(IVertex v) {

                double x = (double)v.X;
                double y = (double)v.Y;
                double z = (double)v.Z;

                Point p = new Point(x,y,z);
                p.SRID = -1;
                return p;
            }

            public static Point GetPoint3D(double x, double y, double z) {
                Point p = new Point(x, y, z);
                p.SRID = -1;
                return p;
            }

            /// <summary>
            /// Z is dropped, so the point is 2D.
            /// </summary>
            public static Point GetPoint2D(IVertex v) {

                double x = (double)v.X;
                double y = (double)v.Y;

                Point p = new Point(x, y);
                p.SRID = -1;
                return p;
            }

            /// <summary>
            /// Formats the point as "x y z" with "F", which uses the current culture's decimal
            /// separator and default digit count.
            /// </summary>
            public static string GetPointString(IPoint p) {
                double x = p.X;
                double y = p.Y;
                
                return x.ToString("F") + " " + 
                       y.ToString("F") + " " +
                        p.Z.ToString("F");
            }

        }

        public static class MELLAZO
        {
            /// <summary>
            /// For "a=1;b=2" and property "b" this returns "2". Parts without exactly one '=' are
            /// skipped, so "c=x=y" never matches. Keys compare exactly with no trimming, the first
            /// match wins, and a missing key returns "".
            /// </summary>
            public static string GetPropertyFromString(string propertyString, string property)
            {
                string[] spl = propertyString.Split(';');

                foreach (string part in spl)
                {
                    string[] kvp = part.Split('=');

                    if (kvp.Length == 2)
                    {
                        string k = kvp[0];
                        string v = kvp[1];

                        if (k == property)
                        {
                            return v;
                        }
                    }
                }
                return "";
            }
        }

        public static class Path
        {
            /* http://stackoverflow.com/questions/222435/how-to-test-if-path-is-a-directory-or-a-file-in-c-cross-platform */
            public static bool IsDirectory(string path)
            {
                // A missing file throws FileNotFoundException and gives false; other exceptions
                // reach the caller.
                try
                {
                    return (File.GetAttributes(path) & FileAttributes.Directory)
                      == FileAttributes.Directory;
                }
                catch (System.IO.FileNotFoundException)
                {
                    return false;
                }
            }

            public static bool IsFile(string path)
            {
                // Unlike IsDirectory, any exception here gives false.
                try
                {
                    return !((File.GetAttributes(path) & FileAttributes.Directory)
                      == FileAttributes.Directory);
                }
                catch (System.Exception)
                {
                    return false;
                }
            }

            /// <summary>
            /// Moves each file into destFolder and then recurses into each subfolder, merging the
            /// tree. Source folders stay in place. With bOverwrite false, File.Move throws on an
            /// existing name and leaves the merge half done.
            /// </summary>
            public static void MergeMove(string sourceFolder, string destFolder, bool bOverwrite)
            {
                if (!Directory.Exists(destFolder))
                    Directory.CreateDirectory(destFolder);

                string[] files = Directory.GetFiles(sourceFolder);
                foreach (string file in files)
                {
                    string name = System.IO.Path.GetFileName(file);
                    string dest = System.IO.Path.Combine(destFolder, name);

                    // The existing target is deleted first because File.Move does not replace
                    // files.
                    if (bOverwrite)
                        if (System.IO.File.Exists(dest))
                            System.IO.File.Delete(dest);

                    File.Move(file, dest);
                }

                string[] folders = Directory.GetDirectories(sourceFolder);
                foreach (string folder in folders)
                {
                    string name = System.IO.Path.GetFileName(folder);
                    string dest = System.IO.Path.Combine(destFolder, name);
                    MergeMove(folder, dest, bOverwrite);
                }
            }
        }

        public static class Matrix
        {
            /// <summary>
            /// Fills rows in order, so t[0..3] become row 0. A null array or any length other than
            /// 16 returns null.
            /// </summary>
            public static double[][] Decimal16ToDouble4x4(decimal[] t)
            {
                if (t != null)
                {
                    if (t.Length == 16)
                    {
                        double[][] md = new double[4][];
                        int iCount = 0;
                        for (int i = 0; i < 4; i++)
                        {
                            md[i] = new double[4];

                            for (int j = 0; j < 4; j++)
                            {
                                md[i][j] = (double)t[iCount++];
                            }
                        }
                        return md;
                    }
                }
                return null;
            }

        }
    }
}
