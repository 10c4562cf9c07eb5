/*
 * Reads, builds, writes and queries six-value world files that georeference raster images, plus a
 * 4×4 decimal matrix and a three-component double vector. Lookup starts at GetWorldFile, which
 * derives candidate sidecar paths from an image path, remembers in a static field which naming
 * scheme last succeeded, and parses the first existing file through the Stream constructor.
 * WorldFile keeps its six values in a double array and also holds the pixel sizes and origin in
 * decimal fields, and the A, D, E and F setters write both. Bounding boxes and WKT polygons are
 * derived from those decimals and an image size in pixels. GeoMatrix multiplies and inverts in
 * decimal, and Vector3double offers add, subtract, cross product and exact equality.
 */
using System;
using System.IO;
using Shared.Interfaces;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Shared.MatrixMath.usingDouble;

namespace Shared.Classes
{
    /// <summary>
    /// Holds the six affine values of a world file: A and D are the pixel sizes, B and C the two
    /// terms read between them, and E and F the origin. Coordinate arithmetic in GetBoundingBox
    /// uses the decimal copies of A, D, E and F.
    /// </summary>
    public class WorldFile
    {
        // last Usage of worldFile extension
        // This information will later be used to determine a worldfile
        // first try to find worldFile by the last used extension
        private enum WorldFileExtension
        {
            /// <summary>
            /// Naming schemes for a sidecar file, shown for image map.tif: FIRST_LAST_W gives
            /// map.tfw, REPLACE_LAST map.tiw, APPEND_END map.tifw and WLD map.wld; UNKNOWN means no
            /// scheme is remembered.
            /// </summary>
            UNKNOWN,
            FIRST_LAST_W,
            REPLACE_LAST,
            APPEND_END,
            WLD
        };
        /// <summary>
        /// Static, so the remembered scheme is shared by every lookup in the process;
        /// TryGetWorldFile sets it after each successful parse and resets it to UNKNOWN when all
        /// four schemes miss.
        /// </summary>
        private static WorldFileExtension m_LastWFExtUsage;

        /// <summary>
        /// Builds the first-and-last-letter extension: for photo.JPEG the lowered extension .jpeg
        /// gives '.', 'j', 'g', 'w', so .jgw. A path without an extension throws
        /// IndexOutOfRangeException because x has no second character.
        /// </summary>
        public static string GetWorldExtensionFromTexture(string pathTexture)
        {
            var x = System.IO.Path.GetExtension(pathTexture).ToLower().ToCharArray();
            return new string(new char[] { '.', x[1], x[x.Length-1],'w' });
        }


        /// <summary>
        /// Tries the remembered scheme first and, when it misses, runs the full search in fixed
        /// order; returns null if no sidecar exists. A sidecar that exists but cannot be parsed
        /// raises WorldFileException rather than falling through to the next scheme.
        /// </summary>
        public static WorldFile GetWorldFile(string texturePath)
        {
            WorldFile wf;

            switch (m_LastWFExtUsage)
            {
                case WorldFileExtension.UNKNOWN: // first try for worldFile!
                    wf = TryGetWorldFile(texturePath);
                    break;
                case WorldFileExtension.FIRST_LAST_W:
                    wf = TryGetWorldFile(texturePath, WorldFileExtension.FIRST_LAST_W);
                    if (wf == null)
                    {
                        wf = TryGetWorldFile(texturePath);
                    }
                    break;
                case WorldFileExtension.REPLACE_LAST:
                    wf = TryGetWorldFile(texturePath, WorldFileExtension.REPLACE_LAST);
                    if (wf == null)
                    {
                        wf = TryGetWorldFile(texturePath);
                    }
                    break;
                case WorldFileExtension.APPEND_END:
                    wf = TryGetWorldFile(texturePath, WorldFileExtension.APPEND_END);
                    if (wf == null)
                    {
                        wf = TryGetWorldFile(texturePath);
                    }
                    break;
                case WorldFileExtension.WLD:
                    wf = TryGetWorldFile(texturePath, WorldFileExtension.WLD);
                    if (wf == null)
                    {
                        wf = TryGetWorldFile(texturePath);
                    }
                    break;
                default:
                    // Reached only by an integer cast to the enum outside its five declared
                    // values.
                    throw new Exception();
            }
            return wf;
        }

        /// <summary>
        /// Full search in the order FIRST_LAST_W, REPLACE_LAST, APPEND_END, WLD; the first existing
        /// file wins, so when both map.tfw and map.wld exist next to map.tif, map.tfw is used.
        /// </summary>
        private static  WorldFile TryGetWorldFile(string texturePath)
        {

            WorldFile wf = null;

            // first try for worldFile!
            wf = TryGetWorldFile(texturePath, WorldFileExtension.FIRST_LAST_W);
            if (wf != null) return wf;

            wf = TryGetWorldFile(texturePath, WorldFileExtension.REPLACE_LAST);
            if (wf != null) return wf;

            wf = TryGetWorldFile(texturePath, WorldFileExtension.APPEND_END);
            if (wf != null) return wf;

            wf = TryGetWorldFile(texturePath, WorldFileExtension.WLD);
            if (wf != null) return wf;

            // Clears the remembered scheme so the next call also starts with the full search.
            m_LastWFExtUsage = WorldFileExtension.UNKNOWN;
            return null;    
        }

        /// <summary>
        /// Derives one candidate path for extType and parses it if it exists. pathWleft keeps
        /// everything up to and including the last dot, first is the character after that dot and
        /// last the final character of the path. A path ending in a dot makes the Substring for
        /// first throw ArgumentOutOfRangeException.
        /// </summary>
        private static WorldFile TryGetWorldFile(string texturePath, WorldFileExtension extType)
        {
            int lastDot = texturePath.LastIndexOf(".");
            string pathWleft = texturePath.Substring(0, lastDot + 1);
            string first = texturePath.Substring(lastDot + 1, 1);
            string last = texturePath.Substring(texturePath.Length - 1, 1);

            switch (extType)
            {
                case WorldFileExtension.FIRST_LAST_W:
                    string path = string.Concat(pathWleft, first, last, "w");
                    if (File.Exists(path))
                    {
                        WorldFile wrf = GetWorldFile_helper(path);
                        m_LastWFExtUsage = WorldFileExtension.FIRST_LAST_W;
                        return wrf;
                    }
                    break;
                case WorldFileExtension.REPLACE_LAST:
                    // An image path already ending in w would map onto itself, so this scheme
                    // returns null at once for such paths.
                    if (!texturePath.EndsWith("w"))
                    {
                        // Swaps only the final character, e.g. map.tif becomes map.tiw.
                        string worldPath = texturePath.Substring(0, texturePath.Length - 1) + "w";
                        if (File.Exists(worldPath))
                        {
                            WorldFile wrf = GetWorldFile_helper(worldPath);
                            m_LastWFExtUsage = WorldFileExtension.REPLACE_LAST;
                            return wrf;
                        }
                    }
                    else
                    {
                        return null;
                    }
                    break;
                case WorldFileExtension.APPEND_END:
                    // Appends w to the whole path, e.g. map.tif becomes map.tifw.
                    string worldFilePath = texturePath + "w";
                    if (File.Exists(worldFilePath))
                    {
                        WorldFile wrf = GetWorldFile_helper(worldFilePath);
                        m_LastWFExtUsage = WorldFileExtension.APPEND_END;
                        return wrf;
                    }
                    break;
                case WorldFileExtension.WLD:
                    // Replaces the whole extension after the dot, e.g. map.tif becomes map.wld.
                    worldFilePath = pathWleft + "wld";
                    if (File.Exists(worldFilePath))
                    {
                        WorldFile wrf = GetWorldFile_helper(worldFilePath);
                        m_LastWFExtUsage = WorldFileExtension.WLD;
                        return wrf;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("extType");
            }
            return null;
        }

        /// <summary>
        /// The argument here is the sidecar path, not the image. Opens it read-only while allowing
        /// other readers, parses it through the Stream constructor and records the path; the using
        /// block closes the stream before returning.
        /// </summary>
        private static WorldFile GetWorldFile_helper(string texturePath)
        {
            WorldFile wf;
            using (FileStream wfile = new FileStream(texturePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                wf = new WorldFile(wfile);
                wf.Path = texturePath;
            }
            return wf;
        }

        /// <summary>
        /// 0 	A: x-Komponente der Pixelgrˆsse in Einheiten des verwendeten Koordinatensystems 
        /// 1 	D: Rotationsanteil, meist 0
        /// 2 	B: Rotationsanteil, meist 0
        /// 3 	E: y-Komponente der Pixelgrˆsse in Einheiten des verwendeten Koordinatensystems; je nach Ausrichtung des Bildes im Koordinatensystem
        /// 4 	C: x-Koordinate des Lage des mittleren Pixels der oberen linken Ecke
        /// 5 	F: y-Koordinate des Lage des mittleren Pixels der oberen linken Ecke
        /// 
        /// Details siehe http://docs.codehaus.org/pages/viewpage.action?pageId=48758900"
        /// </summary>
        public readonly double[] transform = new double[6];

        /// <summary>
        /// Set only by GetWorldFile_helper in this class; null for instances built any other way.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Setting A also stores its decimal conversion in localIGeoA, so the decimal pixel width
        /// follows the last double written.
        /// </summary>
        public double A//Pixelaufloesung x
        {
            get { return transform[0]; }
            set { localIGeoA = (decimal)value; transform[0] = value; }
        }

        /// <summary>
        /// B and C write only the double array; there is no decimal copy of these terms, and
        /// GetBoundingBox converts transform[1] and transform[2] when it needs them.
        /// </summary>
        public double B//Rotation - Ueblicherweise auf 0 gesetzt
        {
            get { return transform[1]; }
            set { transform[1] = value; }
        }

        public double C
        {
            get { return transform[2]; }
            set { transform[2] = value; }
        }

        /// <summary>
        /// Mirrors A for the pixel height: transform[3] and localIGeoD are written together. The
        /// value is negative for images built by the bounding-box constructor.
        /// </summary>
        public double D //Pixelaufloesung y
        {
            get { return transform[3]; }
            set { localIGeoD = (decimal)value; transform[3] = value; }
        }

        /// <summary>
        /// E and F work the other way round: the decimal field is the source and the getter reads
        /// it, while transform[4] or transform[5] receives a double copy.
        /// </summary>
        public decimal E //Rechtswert der Bildmitte zur oberen linken Ecke
        {
            get { return localIGeoE; }
            set { localIGeoE = value; transform[4] = (double)value; }
        }

        public decimal F //Hochwert in der Bildmitte der oberen linken Ecke
        {
            get { return localIGeoF; }
            set { localIGeoF = value; transform[5] = (double)value; }
        }

        /// <summary>
        /// Leaves all six values at zero and Path null.
        /// </summary>
        public WorldFile() { }

        /// <summary>
        /// Decimal twins of A, D, E and F; ToString, SaveWorldFile, GetResolution and
        /// GetBoundingBox read these rather than the double array.
        /// </summary>
        protected decimal localIGeoA;//Pixelaufloesung x
        protected decimal localIGeoD;//Pixelaufloesung y
        protected decimal localIGeoE;//Rechtswert in der Bildmitte der oberen lunken Ecke
        protected decimal localIGeoF;//Hochwert in der Bildmitte der oberen lunken Ecke

        /// <summary>
        /// only constructs the world-file for the image at image creation time.
        /// </summary>
        public WorldFile(int imagePixelWidth, int imageImageHeight, IGeoBox boundingbox)
        {
            // Pixel width is box width over pixel count; e.g. a box from (1000, 2000) to (1100,
            // 2100) at 200 by 100 pixels gives A = 100 / 200 = 0.5. A zero width throws
            // DivideByZeroException.
            localIGeoA = (boundingbox.UpperRight.X - boundingbox.LowerLeft.X) / (decimal)imagePixelWidth;
            transform[0] = (double)localIGeoA;

            B = 0;
            C = 0;

            // Negated so rows run downwards from the top edge: the same box gives D = -(100) / 100
            // = -1.
            localIGeoD = -(boundingbox.UpperRight.Y - boundingbox.LowerLeft.Y) / (decimal)imageImageHeight;
            // The origin set below is a pixel centre, not a corner: with these numbers E = 1000 +
            // 0.5 / 2 = 1000.25 and F = 2100 + (-1) / 2 = 2099.5.
            transform[3] = (double)localIGeoD;

            //Rechtswert der oberen lunken Ecke des obersten lunken pixels in der Bildmitte
            E = boundingbox.LowerLeft.X + localIGeoA / 2;

            //Hochwert der oberen lunken Ecke des obersten lunken pixels in der Bildmitte
            F = boundingbox.UpperRight.Y + localIGeoD / 2;
        }

        /// <summary>
        /// Takes A, D, E and F as decimals and the two middle terms as doubles; any failure is
        /// rethrown as WorldFileException with the original as inner exception.
        /// </summary>
        public WorldFile(decimal a, double b, double c, decimal d, decimal e, decimal f)
        {
            try
            {
                localIGeoA = a;
                A = (double)localIGeoA;
                B = b;
                C = c;
                localIGeoD = d;
                D = (double)localIGeoD;
                this.localIGeoE = e;
                this.E = this.localIGeoE;
                this.localIGeoF = f;
                this.F = this.localIGeoF;
            }
            catch (Exception err)
            {
                throw new WorldFileException(err.Message, err);
            }
        }

        /// <summary>
        /// Reads the six values one per line in the order A, B, C, D, E, F, replacing commas with
        /// dots first so 0,5 parses as 0.5 under the invariant culture. Fewer than six lines leave
        /// ReadLine returning null, and the resulting exception, like any parse error, is rethrown
        /// as WorldFileException.
        /// </summary>
        public WorldFile(Stream worldFile)
        {
            try
            {
                StreamReader sr = new StreamReader(worldFile);
                String line = sr.ReadLine().Replace(',', '.');
                localIGeoA = decimal.Parse(line, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                // Writing A also overwrites localIGeoA with the decimal conversion of this double,
                // replacing the decimal parsed just above.
                A = Convert.ToDouble(line, CultureInfo.InvariantCulture);

                line = sr.ReadLine().Replace(',', '.');
                B = Convert.ToDouble(line, CultureInfo.InvariantCulture);

                line = sr.ReadLine().Replace(',', '.');
                C = Convert.ToDouble(line, CultureInfo.InvariantCulture);

                line = sr.ReadLine().Replace(',', '.');
                localIGeoD = decimal.Parse(line, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                D = Convert.ToDouble(line, CultureInfo.InvariantCulture);

                line = sr.ReadLine().Replace(',', '.');
                // Convert.ToDecimal rejects exponent notation, so a value such as 3.5E+5 fails
                // here and is read through double instead; a value outside the decimal range still
                // fails in the cast and ends in WorldFileException.
                try { E = Convert.ToDecimal(line, CultureInfo.InvariantCulture); }
                catch (Exception) { E = (decimal)Convert.ToDouble(line, CultureInfo.InvariantCulture); }

                line = sr.ReadLine().Replace(',', '.');
                try { F = Convert.ToDecimal(line, CultureInfo.InvariantCulture); }
                catch (Exception) { F = (decimal)Convert.ToDouble(line, CultureInfo.InvariantCulture); }
            }
            catch (Exception err)
            {
                throw new WorldFileException(err.Message, err);
            }
        }

        /// <summary>
        /// Pulls every number out of free text with a regex for an optional sign, optional fraction
        /// and optional exponent, so "0.5 0 0 -1 1000.25 2099.5" yields six values in A to F order.
        /// Exactly six matches are required: a comma separator such as 0,5 splits into two numbers
        /// and the count check throws.
        /// </summary>
        public WorldFile(string worldFileValues)
        {
            try
            {
                MatchCollection mc = Regex.Matches(worldFileValues, @"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?", RegexOptions.Singleline);
                if (mc.Count != 6)
                {
                    throw new ArgumentException("worldFile does not contain 6 valid values: " + worldFileValues);
                }

                localIGeoA = decimal.Parse(mc[0].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                A = Convert.ToDouble(mc[0].ToString(), CultureInfo.InvariantCulture);
                B = Convert.ToDouble(mc[1].ToString(), CultureInfo.InvariantCulture);
                C = Convert.ToDouble(mc[2].ToString(), CultureInfo.InvariantCulture);

                localIGeoD = decimal.Parse(mc[3].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                D = Convert.ToDouble(mc[3].ToString(), CultureInfo.InvariantCulture);

                // Same decimal-first, double-fallback parsing as the Stream constructor uses for E
                // and F.
                try { E = Convert.ToDecimal(mc[4].ToString(), CultureInfo.InvariantCulture); }
                catch (Exception) { E = (decimal)Convert.ToDouble(mc[4].ToString(), CultureInfo.InvariantCulture); }

                try { F = Convert.ToDecimal(mc[5].ToString(), CultureInfo.InvariantCulture); }
                catch (Exception) { F = (decimal)Convert.ToDouble(mc[5].ToString(), CultureInfo.InvariantCulture); }
            }
            catch (Exception err)
            {
                throw new WorldFileException(err.Message, err);
            }
        }

        /// <summary>
        /// constructor for georeferenced webcontrol images
        /// </summary>
        public WorldFile(string gmlReferencePoint, string gmlOrientation)
        {
            // The origin comes from the reference point, which must yield two or three numbers of
            // which only the first two become E and F; the other four values come from the
            // orientation string.
            try
            {
                decimal[] dec;
                Tools.GetDecimals(gmlReferencePoint, out dec);
                if (dec.Length != 3 && dec.Length != 2)
                {
                    throw new ArgumentException("gmlReference does not contain valid values: " + gmlReferencePoint);
                }
                E = dec[0];
                F = dec[1];

                MatchCollection mc = Regex.Matches(gmlOrientation, @"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?", RegexOptions.Singleline);
                if (mc.Count != 4)
                {
                    throw new ArgumentException("gmlOrientation does not contain 4 valid values: " + gmlOrientation);
                }
                // Orientation values are taken in the order A, C, B, D: the second number goes to
                // C and the third to B, unlike the six-value order used by the other constructors.
                localIGeoA = decimal.Parse(mc[0].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                A = Convert.ToDouble(mc[0].ToString(), CultureInfo.InvariantCulture);
                C = Convert.ToDouble(mc[1].ToString(), CultureInfo.InvariantCulture);
                B = Convert.ToDouble(mc[2].ToString(), CultureInfo.InvariantCulture);
                localIGeoD = decimal.Parse(mc[3].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                D = Convert.ToDouble(mc[3].ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception err)
            {
                throw new WorldFileException(err.Message, err);
            }
        }

        /// <summary>
        /// Space-separated values in A to F order, the order the string constructor expects, so the
        /// output parses back. G29 drops trailing zeros from the decimals, e.g. 1.500 prints as
        /// 1.5.
        /// </summary>
        public override string ToString()
        {
            return localIGeoA.ToString("G29", CultureInfo.InvariantCulture) + " " +
                   B.ToString(CultureInfo.InvariantCulture) + " " +
                   C.ToString(CultureInfo.InvariantCulture) + " " +
                   localIGeoD.ToString("G29", CultureInfo.InvariantCulture) + " " +
                   localIGeoE.ToString("G29", CultureInfo.InvariantCulture) + " " +
                   localIGeoF.ToString("G29", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints the label, then each row of e as space-separated values evaluated cell by cell
        /// through Eval, one console line per row.
        /// </summary>
        static void PrintExpr(String s, Expr e)
        {
            Console.WriteLine(s);
            OpSize sz = e.Size;
            for (int r = 0; r < sz.rows; r++)
            {
                for (int c = 0; c < sz.cols; c++)
                {
                    Console.Write("{0} ", e.Eval(r, c));
                }
                Console.WriteLine("");
            }
        }

        /// <summary>
        /// Writes the six values one per line in the order the Stream constructor reads them, with
        /// invariant formatting so the separator is a dot; FileMode.Create replaces an existing
        /// file. Unlike ToString there is no G29, so a decimal stored as 1.500 is written as 1.500.
        /// The finally block disposes the stream if writing throws before the Close calls.
        /// </summary>
        public void SaveWorldFile(string path)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(localIGeoA.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(B.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(C.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(localIGeoD.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(localIGeoE.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(localIGeoF.ToString(CultureInfo.InvariantCulture));
                sw.Close();
                fs.Close();
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
        }

        /// <summary>
        /// Ermittelt in den Koordinaten des geoReferenzierten Raums die Aufloesung
        /// </summary>
        public void GetResolution(out decimal geoResolutionX, out decimal geoResolutionY)
        {
            // Returns the decimal pixel sizes; the Y value is negative for objects built from a
            // bounding box.
            geoResolutionX = localIGeoA;
            geoResolutionY = localIGeoD;
        }

        /// <summary>
        /// Setzt neue Aufloesungswerte. Darf nur vorgenommen werden, wenn sie denmentsprechend
        /// auch in der geoReferenzierten Grafik eingearbeitet wurden.
        /// </summary>
        public void SetResolution(decimal geoResolutionX, decimal geoResolutionY)
        {
            // E and F are not touched, so the top-left pixel centre stays fixed while the covered
            // area grows or shrinks with the new sizes.
            localIGeoA = geoResolutionX;
            localIGeoD = geoResolutionY;

            A = (double)geoResolutionX;
            D = (double)geoResolutionY;
        }

        public void TransformGeoReference(GeoReference geoReference)
        {
            // Shifts only the origin; pixel sizes and the middle terms stay as they are, e.g. E =
            // 1000.25 with an X displacement of 10 becomes 1010.25.
            E = E + geoReference.m_DisplacementX;
            F = F + geoReference.m_DisplacementY;
        }

        /// <summary>
        /// Turns the pixel-centre origin into the outer edges of a width by height image. With the
        /// earlier numbers, maxX = 1000.25 + 200 * 0.5 = 1100.25 and minY = 2099.5 + 100 * -1 =
        /// 1999.5; taking off half a pixel gives X from 1000 to 1100 and, because D is negative,
        /// adds half a pixel to Y for 2000 to 2100. The middle terms only add height * transform[1]
        /// to maxX and width * transform[2] to minY.
        /// </summary>
        public void GetBoundingBox(int width, int height, out IVertex min, out IVertex max)
        {
            decimal minX = E;
            decimal maxY = F;

            decimal maxX = E + width * localIGeoA + height * (decimal)transform[1];
            decimal minY = F + width * (decimal)transform[2] + height * localIGeoD;

            minX = minX - localIGeoA / 2;
            maxX = maxX - localIGeoA / 2;

            minY = minY - localIGeoD / 2;
            maxY = maxY - localIGeoD / 2;

            min = new GeoVector3(minX, minY, decimal.Zero);
            max = new GeoVector3(maxX, maxY, decimal.Zero);
        }

        public string GetBoundingBoxWKT(int width, int height)
        {
            IVertex min, max;
            GetBoundingBox(width, height, out min, out max);

            // Normalize removes trailing zeros, so 1000.00 prints as 1000.
            var minX = min.X.Normalize().ToString(CultureInfo.InvariantCulture);
            var minY = min.Y.Normalize().ToString(CultureInfo.InvariantCulture);
            var maxX = max.X.Normalize().ToString(CultureInfo.InvariantCulture);
            var maxY = max.Y.Normalize().ToString(CultureInfo.InvariantCulture);


            // Closed ring of five points going counter-clockwise from the lower-left corner and
            // ending where it started, as WKT polygons require.
            string wkt = "POLYGON((" +
                          minX + " " +
                          minY + "," +
                          maxX + " " +
                          minY + "," +
                          maxX + " " +
                          maxY + "," +
                          minX + " " +
                          maxY + "," +
                          minX + " " +
                          minY + "))";

            return wkt;
        }

        /// <summary>
        /// Any failure, from a missing file to a malformed value, is swallowed and gives null, so
        /// callers cannot tell the causes apart.
        /// </summary>
        public static string GetBoundingBoxWKT(string path, int witdh, int height)
        {
            string bbWkt = null;
            try
            {
                using (FileStream wfile = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var wf = new WorldFile(wfile);
                    bbWkt = wf.GetBoundingBoxWKT(witdh, height);
                }
            }
            catch (Exception) { }

            return bbWkt;
        }
    }




    /// <summary>
    /// 4×4 decimal matrix addressed as m[row, column]; the constructors fill it row by row and
    /// Multiply combines two with the row-times-column product.
    /// </summary>
    public class GeoMatrix
    {
        /// <summary>
        /// [z][s]
        /// z=Zeile 0-3
        /// s=Spalte 0-3
        /// 
        /// this is column-major style. We transform the texture image, not the whole 3D space.
        /// 
        /// </summary>
        public decimal[,] m;

        /// <summary>
        /// Zero matrix used as the result holder in Multiply.
        /// </summary>
        private GeoMatrix()
        {
            m = new decimal[4, 4];
        }

        /// <summary>
        /// A null array gives the identity matrix; otherwise exactly 16 values are required, the
        /// first four becoming row 0.
        /// </summary>
        public GeoMatrix(decimal[] valuesRowMajor)
        {
            if (valuesRowMajor != null)
            {
                m = new decimal[4, 4];
                if (valuesRowMajor.Length != 16)
                {
                    throw new Exception("Matrix fehlerhaft");
                }

                int n = 0;
                for (int z = 0; z < 4; z++)
                {
                    for (int s = 0; s < 4; s++)
                    {
                        m[z, s] = valuesRowMajor[n++];
                    }
                }

                return;
            }

            m = new decimal[4, 4];
            m[0, 0] = decimal.One;
            m[1, 1] = decimal.One;
            m[2, 2] = decimal.One;
            m[3, 3] = decimal.One;
        }

        /// <summary>
        /// Parses the numbers in strMat through Tools.GetDecimals and fills the rows in order; any
        /// count other than 16 throws.
        /// </summary>
        public GeoMatrix(string strMat)
        {
            m = new decimal[4, 4];
            decimal[] values;
            Tools.GetDecimals(strMat, out values);

            if (values.Length != 16)
            {
                throw new Exception("Matrix fehlerhaft");
            }

            int i = 0;
            for (int z = 0; z < 4; z++)
            {
                for (int s = 0; s < 4; s++)
                {
                    m[z, s] = values[i++];
                }
            }
        }

        /// <summary>
        /// Expects a 4 by 4 jagged array; each double is cast to decimal, which throws
        /// OverflowException for NaN, infinity or values beyond the decimal range.
        /// </summary>
        public GeoMatrix(double[][] a)
        {
            m = new decimal[4, 4];
            if (a.Length != 4)
            {
                throw new Exception("Matrix fehlerhaft");
            }

            for (int z = 0; z < 4; z++)
            {
                if (a[z].Length != 4)
                {
                    throw new Exception("Matrix fehlerhaft");
                }
                for (int s = 0; s < 4; s++)
                {
                    m[z, s] = (decimal)a[z][s];
                }
            }
        }


        /// <summary>
        /// Computes A · B, each cell being row z of A times column s of B; swapping the operands
        /// generally gives a different matrix. Neither input is modified.
        /// </summary>
        public static GeoMatrix Multiply(GeoMatrix A, GeoMatrix B)
        {
            GeoMatrix C = new GeoMatrix();

            C.m[0, 0] = (A.m[0, 0] * B.m[0, 0]) + (A.m[0, 1] * B.m[1, 0]) + (A.m[0, 2] * B.m[2, 0]) + (A.m[0, 3] * B.m[3, 0]);//z0s0
            C.m[0, 1] = (A.m[0, 0] * B.m[0, 1]) + (A.m[0, 1] * B.m[1, 1]) + (A.m[0, 2] * B.m[2, 1]) + (A.m[0, 3] * B.m[3, 1]);//z0s1
            C.m[0, 2] = (A.m[0, 0] * B.m[0, 2]) + (A.m[0, 1] * B.m[1, 2]) + (A.m[0, 2] * B.m[2, 2]) + (A.m[0, 3] * B.m[3, 2]);//z0s2
            C.m[0, 3] = (A.m[0, 0] * B.m[0, 3]) + (A.m[0, 1] * B.m[1, 3]) + (A.m[0, 2] * B.m[2, 3]) + (A.m[0, 3] * B.m[3, 3]);//z0s3

            C.m[1, 0] = (A.m[1, 0] * B.m[0, 0]) + (A.m[1, 1] * B.m[1, 0]) + (A.m[1, 2] * B.m[2, 0]) + (A.m[1, 3] * B.m[3, 0]);//z1s0
            C.m[1, 1] = (A.m[1, 0] * B.m[0, 1]) + (A.m[1, 1] * B.m[1, 1]) + (A.m[1, 2] * B.m[2, 1]) + (A.m[1, 3] * B.m[3, 1]);//z1s1
            C.m[1, 2] = (A.m[1, 0] * B.m[0, 2]) + (A.m[1, 1] * B.m[1, 2]) + (A.m[1, 2] * B.m[2, 2]) + (A.m[1, 3] * B.m[3, 2]);//z1s2
            C.m[1, 3] = (A.m[1, 0] * B.m[0, 3]) + (A.m[1, 1] * B.m[1, 3]) + (A.m[1, 2] * B.m[2, 3]) + (A.m[1, 3] * B.m[3, 3]);//z1s3

            C.m[2, 0] = (A.m[2, 0] * B.m[0, 0]) + (A.m[2, 1] * B.m[1, 0]) + (A.m[2, 2] * B.m[2, 0]) + (A.m[2, 3] * B.m[3, 0]);//z2s0
            C.m[2, 1] = (A.m[2, 0] * B.m[0, 1]) + (A.m[2, 1] * B.m[1, 1]) + (A.m[2, 2] * B.m[2, 1]) + (A.m[2, 3] * B.m[3, 1]);//z2s1
            C.m[2, 2] = (A.m[2, 0] * B.m[0, 2]) + (A.m[2, 1] * B.m[1, 2]) + (A.m[2, 2] * B.m[2, 2]) + (A.m[2, 3] * B.m[3, 2]);//z2s2
            C.m[2, 3] = (A.m[2, 0] * B.m[0, 3]) + (A.m[2, 1] * B.m[1, 3]) + (A.m[2, 2] * B.m[2, 3]) + (A.m[2, 3] * B.m[3, 3]);//z2s3

            C.m[3, 0] = (A.m[3, 0] * B.m[0, 0]) + (A.m[3, 1] * B.m[1, 0]) + (A.m[3, 2] * B.m[2, 0]) + (A.m[3, 3] * B.m[3, 0]);//z3s0
            C.m[3, 1] = (A.m[3, 0] * B.m[0, 1]) + (A.m[3, 1] * B.m[1, 1]) + (A.m[3, 2] * B.m[2, 1]) + (A.m[3, 3] * B.m[3, 1]);//z3s1
            C.m[3, 2] = (A.m[3, 0] * B.m[0, 2]) + (A.m[3, 1] * B.m[1, 2]) + (A.m[3, 2] * B.m[2, 2]) + (A.m[3, 3] * B.m[3, 2]);//z3s2
            C.m[3, 3] = (A.m[3, 0] * B.m[0, 3]) + (A.m[3, 1] * B.m[1, 3]) + (A.m[3, 2] * B.m[2, 3]) + (A.m[3, 3] * B.m[3, 3]);//z3s3

            return C;
        }

        /// <summary>
        /// Formats rows in parentheses, e.g. the identity prints as (1 0 0 0) (0 1 0 0) (0 0 1 0)
        /// (0 0 0 1).
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int z = 0; z < 4; z++)
            {
                sb.Append("(");
                for (int s = 0; s < 4; s++)
                {
                    sb.Append(m[z, s].ToString(CultureInfo.InvariantCulture));
                    if (s != 3) sb.Append(" ");
                }
                sb.Append(")");
                if (z != 3) sb.Append(" ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Invert the matrix
        /// </summary>
        public void Invert()
        {
            // Gauss-Jordan elimination on a copy: the copy and a starting identity get the same
            // row swaps and operations, so once the copy has become the identity, inv holds the
            // inverse. m is replaced only at the end, so a singular matrix throws and leaves m
            // unchanged.
            decimal[,] a = (decimal[,])m.Clone();
            decimal[,] inv = new decimal[4, 4];
            for (int i = 0; i < 4; i++) inv[i, i] = decimal.One;
            for (int c = 0; c < 4; c++)
            {
                // Picks the row at or below the diagonal with the largest absolute value in this
                // column, which also moves a zero diagonal entry away, e.g. m[0,0] = 0 with m[1,0]
                // = 1 swaps rows 0 and 1.
                int p = c;
                for (int r = c + 1; r < 4; r++)
                {
                    if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                }
                // Only an exact zero pivot counts as singular; a very small pivot is divided by
                // and can throw OverflowException.
                if (a[p, c] == decimal.Zero)
                {
                    throw new Exception("Matrix is singular");
                }
                for (int k = 0; k < 4; k++)
                {
                    decimal tmp = a[c, k]; a[c, k] = a[p, k]; a[p, k] = tmp;
                    tmp = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = tmp;
                }
                // Scales the pivot row so its diagonal becomes 1, then removes this column from
                // every other row, above and below.
                decimal d = a[c, c];
                for (int k = 0; k < 4; k++) { a[c, k] /= d; inv[c, k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    decimal f = a[r, c];
                    for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            m = inv;
        }

    }
    /// <summary>
    /// Basic Vector3 class for all purposes of holding 
    /// coordinates.
    /// </summary>
    public struct Vector3double : IVector3double, IEquatable<IVector3double>
    {
        /// <summary>
        /// Vector of three dimensions
        /// </summary>
        public double[] v;

        /// <summary>
        /// All three components at the most negative finite double.
        /// </summary>
        public static Vector3double CreateMin()
        {
            return new Vector3double(Double.MinValue, Double.MinValue, Double.MinValue);
        }

        /// <summary>
        /// All three components at the largest finite double.
        /// </summary>
        public static Vector3double CreateMax()
        {
            return new Vector3double(Double.MaxValue, Double.MaxValue, Double.MaxValue);
        }

        /// <summary>
        /// Adds a Vector3 to another and returns the result.
        /// </summary>
        /// <param name="v1">Vector1</param>
        /// <param name="v2">Vector2</param>
        /// <returns>Sum of the two vectors</returns>
        public static IVector3double Add(IVector3double v1, IVector3double v2)
        {
            // Accepts any IVector3double implementation and returns a new Vector3double; the
            // inputs are not changed.
            return new Vector3double(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }
        /// <summary>
        /// Substracts a Vector3 from another and returns the result.
        /// </summary>
        /// <param name="v1">Vector1</param>
        /// <param name="v2">Vector2</param>
        /// <returns>Substraction result</returns>
        public static IVector3double Sub(IVector3double v1, IVector3double v2)
        {
            return new Vector3double(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        /// <summary>
        /// Cross product with the usual sign convention: (1, 0, 0) × (0, 1, 0) gives (0, 0, 1), and
        /// swapping the operands negates the result.
        /// </summary>
        public static IVector3double Cross(IVector3double a, IVector3double b)
        {
            return new Vector3double(
                a.Y * b.Z - a.Z * b.Y,
                a.Z * b.X - a.X * b.Z,
                a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// X, Y and Z index the array v; because the struct holds a reference to it, copies of one
        /// Vector3double share the array and a set through one copy shows in the others. A default
        /// value has v null, so these accessors then throw NullReferenceException.
        /// </summary>
        public double X
        {
            get { return v[0]; }
            set { v[0] = value; }
        }
        public double Y
        {
            get { return v[1]; }
            set { v[1] = value; }
        }
        public double Z
        {
            get { return v[2]; }
            set { v[2] = value; }
        }



        /// <summary>
        /// Constructor
        /// Values are x, y and z-points in 3D
        /// space
        /// </summary>
        /// <param name="x">x-Value</param>
        /// <param name="y">y-Value</param>
        /// <param name="z">z-Value</param>
        public Vector3double(double x, double y, double z)
        {
            v = new double[] { x, y, z };
        }
        /// <summary>
        /// Converts each decimal to double, which can drop digits beyond double precision.
        /// </summary>
        public Vector3double(decimal x, decimal y, decimal z)
        {
            v = new double[] { (double)x, (double)y, (double)z };
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="copy">Copy Vector3 object.</param>
        public Vector3double(IVector3double copy)
        {
            // Copies the three components into a new array, so the result does not share storage
            // with the source.
            v = new double[] { copy.X, copy.Y, copy.Z };
        }

        /// <summary>
        /// Exact comparison with no tolerance; a NaN component never equals anything, itself
        /// included. A null other throws NullReferenceException.
        /// </summary>
        public bool Equals(IVector3double other)
        {
            if (X != other.X) return false;
            if (Y != other.Y) return false;
            if (Z != other.Z) return false;

            return true;
        }

        /// <summary>
        /// double.Epsilon is the smallest positive double, so this holds only when each component
        /// is exactly zero, positive or negative.
        /// </summary>
        public bool IsZero()
        {
            return Math.Abs(v[0] - 0.0) < double.Epsilon && Math.Abs(v[1] - 0.0) < double.Epsilon && Math.Abs(v[2] - 0.0) < double.Epsilon;
        }

        /// <summary>
        /// Only a boxed Vector3double matches; another IVector3double implementation with equal
        /// components returns false here, though Equals(IVector3double) would return true for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !typeof(Vector3double).IsAssignableFrom(obj.GetType()))
                return false;
            return Equals((Vector3double)obj);
        }

        /// <summary>
        /// Combines the component hashes in X, Y, Z order with multiplier 29, so the same values in
        /// a different order usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = X.GetHashCode();
            hash = hash * 29 + Y.GetHashCode();
            hash = hash * 29 + Z.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Uses the current culture, unlike the invariant formatting elsewhere in these classes, so
        /// the decimal separator may be a comma; "empty" marks a default value whose array is null.
        /// </summary>
        public override string ToString()
        {
            if (v == null) return "empty";
            return X.ToString() + " " + Y.ToString() + " " + Z.ToString();
        }
    }
}
