/*
 * Finds, reads, writes and adjusts the six affine parameters of a world file that georeferences a
 * raster texture. GetWorldFile builds candidate sidecar paths from the texture path under four
 * naming schemes, tries the scheme that last succeeded first, and parses the first file it finds
 * with the Stream constructor. The parameters live in a double array used for geometry math, and
 * A, D, E and F also have decimal copies used for text output. The A and D setters write only the
 * array, while E, F and SetResolution update both forms. Instances can also be built from a
 * six-number string or from a GML reference point plus orientation, and GetInfo turns the
 * parameters into a footprint polygon for a texture of a given size.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared.MatrixMath.usingDouble;

namespace MELLAZO.LorvaTo.Import
{
    /// <summary>
    /// Enthält die sechs Parameter eines worldfile.
    /// Erlaubt die Verrechnung mit einem GeoReference-Objekt, um Verschiebungen durchzuführen.
    /// </summary>
    public class WorldFile
    {
        /// <summary>
        /// Naming schemes for the sidecar file next to a texture; UNKNOWN means no scheme has
        /// succeeded yet or the last full search found nothing.
        /// </summary>
        enum WorldFileExtension
        {
            UNKNOWN, FIRST_LAST_W, REPLACE_LAST, APPEND_END, WLD
        }

        /// <summary>
        /// Shared by all callers: records which scheme located the most recent world file so
        /// GetWorldFile tries it first; TryGetWorldFile sets it on each success and resets it to
        /// UNKNOWN when all four schemes fail.
        /// </summary>
        private static WorldFileExtension m_LastWFExtUsage = WorldFileExtension.UNKNOWN;

        /// <summary>
        /// Bildet die Dateiendung der worldfile aus der Endung der Textur:
        /// erster und letzter Buchstabe der Endung, gefolgt von 'w'.
        /// </summary>
        /// <param name="pathTexture"></param>
        /// <returns></returns>
        public static string GetWorldExtensionFromTexture(string pathTexture)
        {
            // Example: 'scene.TIFF' gives '.tiff', chars '.','t','i','f','f', result '.tfw'; the
            // extension needs at least one character after the dot for chars[1] to exist.
            char[] chars = System.IO.Path.GetExtension(pathTexture).ToLower().ToCharArray();
            char[] ret = new char[4] { '.', chars[1], chars[chars.Length - 1], 'w' };

            return new string(ret);
        }

        /// <summary>
        /// Checkt die möglichen Dateiendungen für die worldfile.
        /// Siehe auch: http://en.wikipedia.org/wiki/World_file
        /// </summary>
        /// <param name="texturePath"></param>
        /// <returns></returns>
        public static WorldFile GetWorldFile(string texturePath)
        {
            WorldFile wf;
            // A remembered scheme is tried alone first; if it misses, the full search runs, which
            // tries all four schemes in fixed order, including the one that just missed.
            switch (m_LastWFExtUsage)
            {
                case WorldFileExtension.UNKNOWN: {
                        //noch keine datei mit worldfile gefunden
                        wf = TryGetWorldFile(texturePath);
                    } break;
                case WorldFileExtension.FIRST_LAST_W: {
                        //bei vorigen texturen wurde mit first last w die worldfile gefunden
                        wf = TryGetWorldFile(texturePath, WorldFileExtension.FIRST_LAST_W);
                        if (wf == null)
                        {
                            wf = TryGetWorldFile(texturePath);
                        }
                    } break;

                case WorldFileExtension.REPLACE_LAST: {
                        wf = TryGetWorldFile(texturePath, WorldFileExtension.REPLACE_LAST);
                        if (wf == null)
                        {
                            wf = TryGetWorldFile(texturePath);
                        }
                    } break;
                case WorldFileExtension.APPEND_END: {
                        wf = TryGetWorldFile(texturePath, WorldFileExtension.APPEND_END);
                        if (wf == null)
                        {
                            wf = TryGetWorldFile(texturePath);
                        }
                    } break;
                case WorldFileExtension.WLD: {
                        wf = TryGetWorldFile(texturePath, WorldFileExtension.WLD);
                        if (wf == null)
                        {
                            wf = TryGetWorldFile(texturePath);
                        }
                    } break;
                default:
                    // Not reached for any declared enum value.
                    throw new Exception();
            }

            return wf;
        }

        /// <summary>
        /// Tries first+last+w, replace-last, append-w and .wld in that order and returns the first
        /// world file found; the two-argument overload records which scheme found it.
        /// </summary>
        private static WorldFile TryGetWorldFile(string texturePath)
        {
            WorldFile wf = null;

            wf = TryGetWorldFile(texturePath, WorldFileExtension.FIRST_LAST_W);
            if (wf != null)
            {
                return wf;
            }

            wf = TryGetWorldFile(texturePath, WorldFileExtension.REPLACE_LAST);
            if (wf != null)
            {
                return wf;
            }

            wf = TryGetWorldFile(texturePath, WorldFileExtension.APPEND_END);
            if (wf != null)
            {
                return wf;
            }

            wf = TryGetWorldFile(texturePath, WorldFileExtension.WLD);
            if (wf != null)
            {
                return wf;
            }

            // Forget the remembered scheme so the next GetWorldFile call starts with the full
            // search.
            m_LastWFExtUsage = WorldFileExtension.UNKNOWN;
            return null;
        }

        /// <summary>
        /// Builds one candidate path and, if that file exists, parses it and records the scheme;
        /// for 'map.tif' the candidates are 'map.tfw', 'map.tiw', 'map.tifw' and 'map.wld'. Letters
        /// keep the case of the texture path, unlike GetWorldExtensionFromTexture. Returns null
        /// when the candidate is missing; a file that exists but cannot be parsed throws from the
        /// constructor.
        /// </summary>
        private static WorldFile TryGetWorldFile(string texturePath, WorldFileExtension extType)
        {
            // The last dot splits base name and extension; sLastLetter is the final character of
            // the whole path. Without any dot, i is -1, so sStart is empty and sFirstLetter is the
            // first character of the path.
            int i = texturePath.LastIndexOf(".");
            string sStart = texturePath.Substring(0, i + 1);
            string sFirstLetter = texturePath.Substring(i + 1, 1);
            string sLastLetter = texturePath.Substring(texturePath.Length - 1, 1);

            switch (extType)
            {
                case WorldFileExtension.FIRST_LAST_W: {
                        string wldPath = sStart + sFirstLetter + sLastLetter + "w";
                        if (File.Exists(wldPath))
                        {
                            WorldFile wf = GetWorldFile_helper(wldPath);
                            m_LastWFExtUsage = WorldFileExtension.FIRST_LAST_W;
                            return wf;
                        }
                    } break;
                case WorldFileExtension.REPLACE_LAST: {
                        string path = texturePath.Substring(0, texturePath.Length - 1) + "w";

                        if (File.Exists(path))
                        {
                            WorldFile wf = GetWorldFile_helper(path);
                            m_LastWFExtUsage = WorldFileExtension.REPLACE_LAST;
                            return wf;
                        }
                    } break;
                case WorldFileExtension.APPEND_END: {
                        string path = texturePath + "w";

                        if (File.Exists(path))
                        {
                            WorldFile wf = GetWorldFile_helper(path);
                            m_LastWFExtUsage = WorldFileExtension.APPEND_END;
                            return wf;
                        }
                    } break;
                case WorldFileExtension.WLD: {
                        string path = sStart + "wld";

                        if (File.Exists(path))
                        {
                            WorldFile wf = GetWorldFile_helper(path);
                            m_LastWFExtUsage = WorldFileExtension.WLD;
                            return wf;
                        }
                    } break;
                default:
                    throw new ArgumentOutOfRangeException("extType");
            }

            return null;
        }

        /// <summary>
        /// Reads a worldFile and returns a WorldFile object read from the worldfile.
        /// </summary>
        /// <param name="worldFilePath">Path to the worldfile.</param>
        /// <returns>WorldFile object representing worldfile.</returns>
        private static WorldFile GetWorldFile_helper(string worldFilePath)
        {
            // FileShare.ReadWrite lets the file be opened while another process still has it open
            // for writing; the constructor reads all six lines before the stream is closed.
            FileStream fs = new FileStream(worldFilePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            WorldFile result = new WorldFile(fs);
            fs.Close();
            return result;
        }

        /// <summary>
        /// Index 0 of transform; setting it does not change the decimal a, which ToString and
        /// SaveWorldFile write.
        /// </summary>
        public double A
        {
            get { return this.transform[0]; }
            set { this.transform[0] = value; }
        }

        /// <summary>
        /// Index 1; B and C exist only as doubles, so they are always written with double
        /// formatting.
        /// </summary>
        public double B
        {
            get { return this.transform[1]; }
            set { this.transform[1] = value; }
        }

        /// <summary>
        /// Index 2 of transform.
        /// </summary>
        public double C
        {
            get { return this.transform[2]; }
            set { this.transform[2] = value; }
        }

        /// <summary>
        /// Index 3 of transform; setting it does not change the decimal d, which GetResolution,
        /// ToString and SaveWorldFile use.
        /// </summary>
        public double D
        {
            get { return this.transform[3]; }
            set { this.transform[3] = value; }
        }

        /// <summary>
        /// Index 4; the setter writes both the decimal e and its double copy, so the two forms stay
        /// equal.
        /// </summary>
        public decimal E
        {
            get { return this.e; }
            set
            {
                this.e = value;
                this.transform[4] = (double)value;
            }
        }

        /// <summary>
        /// Index 5; like E, the setter keeps f and transform[5] in step.
        /// </summary>
        public decimal F
        {
            get { return this.f; }
            set
            {
                this.f = value;
                this.transform[5] = (double)value;
            }
        }

        /// <summary>
        /// Set by callers; RepairCPABug resets it to false after adjusting the parameters.
        /// </summary>
        public bool NeedsToBeRepaired { get; set; }

        /// <summary>
        /// Projektionsparameter.
        /// </summary>
        private readonly double[] transform = new double[6];

        //Hintergrund der doppelten Repräsentation infolge double transform[6]:
        //double Operationen zum Berechnen in WorldFileRead.
        //decimal für korrekte Rundung beim Schreiben. Da kein World-Programm laut http://en.wikipedia.org/wiki/World_file
        //signifikant mehr als sieben Nachkommastellen bei den Parametern e und f braucht, ist decimal erstmal unnötig.
        decimal a;
        decimal d;

        /// <summary>
        /// e and f hold the reference-point coordinates from lines five and six in their decimal
        /// form.
        /// </summary>
        decimal e;
        decimal f;

        /// <summary>
        /// Leaves all six parameters at zero.
        /// </summary>
        public WorldFile()
        { }

        /// <summary>
        /// Konstruktor mit allen sechs Parametern.
        /// </summary>
        public WorldFile(decimal a, double b, double c, decimal d, decimal e, decimal f)
        {
            // a and d get their decimal and double forms separately; b and c have only the double
            // form.
            this.a = a;
            this.A = (double)a;
            this.B = b;
            this.C = c;

            this.d = d;
            this.D = (double)d;

            this.e = e;
            // this.e is already set, so E = E only copies it into transform[4] through the setter.
            E = E;

            this.f = f;
            // Going through the F setter stores f again and copies it into transform[5].
            F = f;
        }

        /// <summary>
        /// Liest worldFile ein, wenn eine Zeile pro Wert vorhanden ist.
        /// 6 Zeilen notwendig.
        /// </summary>
        /// <param name="worldFile"></param>
        public WorldFile(Stream worldFile)
        {
            // The reader is never disposed, so the stream stays open and its owner must close it,
            // as GetWorldFile_helper does.
            StreamReader r = new StreamReader(worldFile);

            // pixel x size 5.9399999999718562E-2
            // rotation about y axis 0
            // rotation about x axis 0
            // pixel y size -5.9399999999718562E-2
            // x-coordinate of the upper-left corner of the upper-left pixel 680242.48100009991
            // y-coordinate of the upper-left corner of the upper-left pixel 5243524.1819999991

            // Nimmt den ersten Wert als decimal,
            // falls einer reingeschrieben wurde, den der Benutzer so will.

            string line = r.ReadLine();
            // decimal.Parse with AllowExponent accepts values such as 5.9399999999718562E-2 and
            // keeps the digits as written for output; the double copy is used for computation.
            this.a = decimal.Parse(line, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            A = Convert.ToDouble(line, CultureInfo.InvariantCulture);

            line = r.ReadLine();
            this.B = Convert.ToDouble(line, CultureInfo.InvariantCulture);

            line = r.ReadLine();
            this.C = Convert.ToDouble(line, CultureInfo.InvariantCulture);

            line = r.ReadLine();

            this.d = decimal.Parse(line, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            this.D = Convert.ToDouble(line, CultureInfo.InvariantCulture);

            line = r.ReadLine();
            // Convert.ToDecimal parses with NumberStyles.Number, which rejects exponent notation,
            // so a value like 6.8E5 fails here and is parsed as a double and cast instead; text
            // that fails both parses throws from the fallback.
            try
            {
                this.E = Convert.ToDecimal(line, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                this.E = (decimal)Convert.ToDouble(line, CultureInfo.InvariantCulture);
            }

            line = r.ReadLine();
            try
            {
                // Same decimal-then-double fallback as for E.
                this.F = Convert.ToDecimal(line, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                this.F = (decimal)Convert.ToDouble(line, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Liest worldFile ein, wenn alle Werte in worldFileValues sind.
        /// 6 Werte notwendig.
        /// </summary>
        /// <param name="worldFileValues"></param>
        public WorldFile(string worldFileValues)
        {
            // Every numeric token in the text counts, whatever the separators; for '0.5 0 0 -0.5
            // 1000 2000' the six matches map in order to A, B, C, D, E and F, and forms such as
            // 1e3 match as one token.
            MatchCollection regexResult = Regex.Matches(
                worldFileValues,
                @"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?",
                RegexOptions.Singleline);

            // Text with more or fewer than six numbers is rejected, including text whose labels
            // contain digits.
            if (regexResult.Count != 6)
            {
                throw new ArgumentException(
                    "worldFile does not contain 6 valid values: " + worldFileValues);
            }

            this.a = decimal.Parse(regexResult[0].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            A = Convert.ToDouble(regexResult[0].ToString(), CultureInfo.InvariantCulture);
            B = Convert.ToDouble(regexResult[1].ToString(), CultureInfo.InvariantCulture);
            C = Convert.ToDouble(regexResult[2].ToString(), CultureInfo.InvariantCulture);

            this.d = decimal.Parse(regexResult[3].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            D = Convert.ToDouble(regexResult[3].ToString(), CultureInfo.InvariantCulture);
            try
            {
                E = Convert.ToDecimal(regexResult[4].ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                E = (decimal)Convert.ToDouble(regexResult[4].ToString(), CultureInfo.InvariantCulture);
            }
            try
            {
                F = Convert.ToDecimal(regexResult[5].ToString(), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                F = (decimal)Convert.ToDouble(regexResult[5].ToString(), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The reference point supplies E and F, and the orientation supplies the four pixel-size
        /// and rotation terms.
        /// </summary>
        public WorldFile(string gmlReferencePoint, string gmlOrientation)
        {
            //enthält nur die e und f Werte. Koordinaten der oberen linken Ecke (dort wo die Texture anfängt)

            decimal[] referencePoint;
            MelnoNo.Shared.Tools.GetDecimals(gmlReferencePoint, out referencePoint);
            // A two- or three-component point is accepted, and any third component is ignored.
            if (referencePoint.Length != 3 && referencePoint.Length != 2)
            {
                throw new ArgumentException(
                    "gmlReference does not contain valid values: " + gmlReferencePoint);
            }

            this.E = referencePoint[0];
            this.F = referencePoint[1];

            //enthält 13|31 möglichst 32|23 -> pixelX,refPoint.X; pixelY,refPoint.Y
            //also wie man von pixel(0,0) und pixel(1,1) aus kommt

            MatchCollection regexResult = Regex.Matches(
                gmlOrientation,
                @"[-+]?([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?",
                RegexOptions.Singleline);

            // The orientation must hold exactly four numbers.
            if (regexResult.Count != 4)
            {
                throw new ArgumentException(
                    "gmlOrientation does not contain 4 valid values: " + gmlOrientation);
            }

            this.a = decimal.Parse(regexResult[0].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            A = Convert.ToDouble(regexResult[0].ToString(), CultureInfo.InvariantCulture);
            // The second orientation number goes to C and the third to B, so this order differs
            // from the world-file line order of B then C.
            C = Convert.ToDouble((regexResult[1].ToString()), CultureInfo.InvariantCulture);
            B = Convert.ToDouble(regexResult[2].ToString(), CultureInfo.InvariantCulture);

            this.d = decimal.Parse(regexResult[3].ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            D = Convert.ToDouble(regexResult[3].ToString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Emits the six values separated by spaces, in the order the string constructor expects;
        /// A, D, E and F come from the decimal fields, B and C from the doubles.
        /// </summary>
        public override string ToString()
        {
            return a.ToString(CultureInfo.InvariantCulture) + " "
                + B.ToString(CultureInfo.InvariantCulture) + " "
                + C.ToString(CultureInfo.InvariantCulture) + " "
                + d.ToString(CultureInfo.InvariantCulture) + " "
                + E.ToString(CultureInfo.InvariantCulture) + " "
                + F.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the label, then each row of the evaluated expression to the console, with entries
        /// separated by spaces.
        /// </summary>
        private static void PrintExpr(string s, Expr e)
        {
            Console.WriteLine(s);
            OpSize oSize = e.Size;
            for (int r = 0; r < oSize.rows; r++)
            {
                for (int c = 0; c < oSize.cols; c++)
                {
                    Console.Write("{0} ", e.Eval(r, c));
                }
                Console.WriteLine("");
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. Lines follow world-file order, and as in
        /// ToString, A, D, E and F come from their decimal fields, so they keep the digits they
        /// were given.
        /// </summary>
        public void SaveWorldFile(string path)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(this.a.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(B.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(C.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(d.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(e.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(f.ToString(CultureInfo.InvariantCulture));

                // Closing the writer flushes its buffered lines; the finally block still disposes
                // the stream if a write throws.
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
        /// Erstellt ein Polygon, sowie Min- und Max-Vertices aus dem WorldFile.
        /// </summary>
        /// <param name="height">Höhe der Textur.</param>
        /// <param name="width">Breite der Textur.</param>
        /// <param name="poly">Polygon der Texturfläche.</param>
        /// <param name="min">Min-Point.</param>
        /// <param name="max">Max-Point.</param>
        /// <param name="squareMeters">Größe laut World-File.</param>
        /// <remarks>Achtung! Nur ein Wert je Attribut, nicht für alle Texturen!</remarks>
        public void GetInfo(
            int height,
            int width,
            out GeoAPI.Geometries.IGeometry poly,
            out IVertex min,
            out IVertex max,
            out int squareMeters)
        {
            // The far pixel index is size minus one, so the extent reaches the corner of the last
            // pixel rather than its outer edge.
            double maxWidth = width - 1;
            double maxHeight = height - 1;

            double minX = transform[4];
            double minY = transform[5];

            // Affine mapping of pixel (width-1, height-1). Example: width 101, height 51, A 0.5, D
            // -0.5, B and C 0, E 1000, F 2000 gives maxX 1050 and maxY 1975.
            double maxX = transform[4] + maxWidth * transform[0] + maxHeight * transform[1];
            double maxY = transform[5] + maxWidth * transform[2] + maxHeight * transform[3];

            //getestet und ohnehin leicht abzusehen. links unten -> max x, min y; rechts oben min x, max y
            min = new GeoVector3((decimal)minX, (decimal)maxY, 0);
            // In the example, min is (1000, 1975) and max is (1050, 2000), because a negative D
            // makes maxY the smaller y.
            max = new GeoVector3((decimal)maxX, (decimal)minY, 0);

            GisSharpBlog.NetTopologySuite.Geometries.Coordinate c0 = new GisSharpBlog.NetTopologySuite.Geometries.Coordinate(minX, maxY);
            GisSharpBlog.NetTopologySuite.Geometries.Coordinate c1 = new GisSharpBlog.NetTopologySuite.Geometries.Coordinate(maxX, maxY);
            GisSharpBlog.NetTopologySuite.Geometries.Coordinate c2 = new GisSharpBlog.NetTopologySuite.Geometries.Coordinate(maxX, minY);
            GisSharpBlog.NetTopologySuite.Geometries.Coordinate c3 = new GisSharpBlog.NetTopologySuite.Geometries.Coordinate(minX, minY);

            // c0 repeats at the end because a LinearRing must be closed.
            GeoAPI.Geometries.ICoordinate[] coords =
            {
                 c0,
                 c1,
                 c2,
                 c3,
                 c0
            };

            GisSharpBlog.NetTopologySuite.Geometries.LinearRing shell = new GisSharpBlog.NetTopologySuite.Geometries.LinearRing(coords);
            poly = new GisSharpBlog.NetTopologySuite.Geometries.Polygon(shell);
            poly.SRID = -1;
            // Positive when maxY is below minY, as with a negative D; the example gives 50 * 25 =
            // 1250, and the product is truncated to int.
            squareMeters = (int)((maxX - minX) * (minY - maxY));
        }

        /// <summary>
        /// Returns the decimal copies, which can differ from A and D if those were set directly.
        /// </summary>
        public void GetResolution(out decimal geoResolutionX, out decimal geoResolutionY)
        {
            geoResolutionX = a;
            geoResolutionY = d;
        }

        /// <summary>
        /// Sets both forms of a and d together, unlike the A and D setters.
        /// </summary>
        public void SetResolution(decimal geoResolutionX, decimal geoResolutionY)
        {
            a = geoResolutionX;
            d = geoResolutionY;

            A = (double)geoResolutionX;
            D = (double)geoResolutionY;
        }

        /// <summary>
        /// F is shifted by the old d before d is rescaled, so the order of steps matters. Example:
        /// width 100, height 50, a 200, d 100: F grows by 100, a becomes 2 and d becomes -2, and A
        /// and D go through the same steps. A width or height of zero throws on the decimal
        /// division.
        /// </summary>
        public void RepairCPABug(int textureWidth, int textureHeight)
        {
            //ursprünglicher geo referenzpunkt leicht verschieben - pixel 0,0
            decimal geoResolutionY = d;
            F += geoResolutionY;

            //nun wie in Problembeschreibung beschrieben die Auflösung neu kalkulieren
            a /= textureWidth;
            A /= textureWidth;
            d = -d / textureHeight;
            D = -D / textureHeight;

            NeedsToBeRepaired = false;
        }

        /// <summary>
        /// Going through the E and F setters moves the decimal and double forms together.
        /// </summary>
        public void TransformGeoReference(GeoReference geoReference)
        {
            E += geoReference.m_DisplacementX;
            F += geoReference.m_DisplacementY;
        }
    }
}
