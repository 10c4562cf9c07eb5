/*
 * Stores a georeference made of a center, per-axis scale, a yaw angle in degrees and a
 * displacement, and applies it to vertices in place. Transform first converts X and Y between
 * spatial reference IDs when both static IDs are set and differ. It then subtracts the center,
 * scales and rotates about Z, and adds the displacement. The two-point constructor derives yaw, a
 * uniform scale and the offsets from a pair of points before and after transformation. SaveToFile
 * and LoadFromFile exchange the fields as Key=value text lines in invariant culture.
 */
namespace Shared.Classes
{
    using Shared.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    [Serializable]
    public class GeoReference
    {
        private const string CENTERX = "CenterX";
        private const string CENTERY = "CenterY";
        private const string CENTERZ = "CenterZ";
        private const string SCALEX = "ScaleX";
        private const string SCALEY = "ScaleY";
        private const string SCALEZ = "ScaleZ";
        private const string YAW = "Yaw";
        private const string DISPLACEMENTX = "DisplacementX";
        private const string DISPLACEMENTY = "DisplacementY";
        private const string DISPLACEMENTZ = "DisplacementZ";
        /// <summary>
        /// The fields are public so that the loader can parse directly into them through out
        /// arguments.
        /// </summary>
        public decimal m_CenterX;
        public decimal m_CenterY;
        public decimal m_CenterZ;
        public decimal m_DisplacementX;
        public decimal m_DisplacementY;
        public decimal m_DisplacementZ;
        public float m_fYaw;
        public decimal m_mScaleX;
        public decimal m_mScaleY;
        public decimal m_mScaleZ;
        public GeoReference(IVertex scale_rotationCenter, double scaleX, double scaleY, double scaleZ, float yaw, decimal displacement_x, decimal displacement_y, decimal displacement_z)
        {
            // With a null center, the center fields keep their default of zero.
            if (scale_rotationCenter != null)
            {
                this.m_CenterX = scale_rotationCenter.X;
                this.m_CenterY = scale_rotationCenter.Y;
                this.m_CenterZ = scale_rotationCenter.Z;
            }
            // The double to decimal cast throws OverflowException for NaN, infinity or values
            // outside the decimal range.
            this.m_mScaleX = (decimal)scaleX;
            this.m_mScaleY = (decimal)scaleY;
            this.m_mScaleZ = (decimal)scaleZ;
            this.m_fYaw = yaw;
            this.m_DisplacementX = displacement_x;
            this.m_DisplacementY = displacement_y;
            this.m_DisplacementZ = displacement_z;
        }
        public GeoReference(IVertex scale_rotationCenter, double scaleXYZ, float yaw, decimal displacement_x, decimal displacement_y, decimal displacement_z) : this(scale_rotationCenter, scaleXYZ, scaleXYZ, scaleXYZ, yaw, displacement_x, displacement_y, displacement_z)
        {
        }
        public GeoReference()
        {
            this.m_CenterX = this.m_CenterY = this.m_CenterZ = 0m;
            this.m_mScaleX = this.m_mScaleY = this.m_mScaleZ = 1m;
            this.m_fYaw = 0f;
            this.m_DisplacementX = this.m_DisplacementY = this.m_DisplacementZ = 0m;
        }
        public GeoReference(IVertex p1_orig, IVertex p2_orig, IVertex p1_trans, IVertex p2_trans)
        {
            // Copies of the four points are passed in, so the caller's vertices are never touched
            // by the setup.
            InitTwoRefPointTransform(new GeoVector3(p1_orig), new GeoVector3(p2_orig), new GeoVector3(p1_trans), new GeoVector3(p2_trans));
        }
        public void InitTwoRefPointTransform(IVertex p1_orig, IVertex p2_orig, IVertex p1_trans, IVertex p2_trans)
        {
            GeoVector3 vec_A = new GeoVector3(p2_orig.X - p1_orig.X, p2_orig.Y - p1_orig.Y, p2_orig.Z - p1_orig.Z);
            GeoVector3 vec_B = new GeoVector3(p2_trans.X - p1_trans.X, p2_trans.Y - p1_trans.Y, p2_trans.Z - p1_trans.Z);
            double len_A = vec_A.Length_double();
            double len_B = vec_B.Length_double();
            // Angle_double's result is converted from radians to degrees, because Transform
            // expects the yaw in degrees.
            this.m_fYaw = (float)(GeoVector3.Angle_double(vec_A, vec_B) * 180 / Math.PI);
            // If both original points coincide, len_A is zero and the quotient is infinity or NaN,
            // so the decimal cast throws OverflowException.
            decimal scaleFactor = (decimal)(len_B / len_A);
            this.m_mScaleX = this.m_mScaleY = this.m_mScaleZ = scaleFactor;
            this.m_CenterX = p1_orig.X;
            this.m_CenterY = p1_orig.Y;
            this.m_CenterZ = p1_orig.Z;
            // p2_trans minus vec_B equals p1_trans. Since the center is p1_orig, Transform maps
            // p1_orig exactly onto p1_trans.
            this.m_DisplacementX = p2_trans.X - vec_B.X;
            this.m_DisplacementY = p2_trans.Y - vec_B.Y;
            this.m_DisplacementZ = p2_trans.Z - vec_B.Z;
        }
        public void SaveToFile(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                StreamWriter sw = new StreamWriter(fs);
                // The center block is written only if any part is nonzero, the scale block only if
                // any factor differs from 1, and yaw only if nonzero. The displacement lines are
                // always written. Omitted keys leave the loader's current values in place.
                if ((this.m_CenterX != 0m) || (this.m_CenterY != 0m) || (this.m_CenterZ != 0m))
                {
                    sw.WriteLine("CenterX=" + this.m_CenterX.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("CenterY=" + this.m_CenterY.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("CenterZ=" + this.m_CenterZ.ToString(CultureInfo.InvariantCulture));
                }
                if ((this.m_mScaleX != 1m) || (this.m_mScaleY != 1m) || (this.m_mScaleZ != 1m))
                {
                    sw.WriteLine("ScaleX=" + this.m_mScaleX.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("ScaleY=" + this.m_mScaleY.ToString(CultureInfo.InvariantCulture));
                    sw.WriteLine("ScaleZ=" + this.m_mScaleZ.ToString(CultureInfo.InvariantCulture));
                }
                if (this.m_fYaw != 0f)
                {
                    sw.WriteLine("Yaw=" + this.m_fYaw.ToString(CultureInfo.InvariantCulture));
                }
                sw.WriteLine("DisplacementX=" + this.m_DisplacementX.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("DisplacementY=" + this.m_DisplacementY.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("DisplacementZ=" + this.m_DisplacementZ.ToString(CultureInfo.InvariantCulture));
                // Closing the writer flushes the buffered text and closes the underlying stream;
                // the using block then disposes the already closed stream.
                sw.Close();
            }
        }

        public void LoadFromFile(string path)
        {
            Dictionary<string, string> keyValues = new Dictionary<string, string>();
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                StreamReader sr = new StreamReader(fs);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    if (!string.IsNullOrEmpty(line))
                    {
                        // Only lines that split into exactly two parts are kept. Keys are matched
                        // case-sensitively and without trimming, so "CenterX =" does not match.
                        string[] keyValue = line.Split('=');
                        if (keyValue.Length == 2)
                        {
                            // Add throws ArgumentException when a key appears twice in the file.
                            keyValues.Add(keyValue[0], keyValue[1]);
                        }
                    }
                }
            }
            string value;
            if (keyValues.TryGetValue(CENTERX, out value))
            {
                // If parsing fails, TryParse writes zero into the field, so a malformed value
                // overwrites the previous one instead of leaving it.
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_CenterX);
            }
            if (keyValues.TryGetValue(CENTERY, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_CenterY);
            }
            if (keyValues.TryGetValue(CENTERZ, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_CenterZ);
            }
            if (keyValues.TryGetValue(SCALEX, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_mScaleX);
            }
            if (keyValues.TryGetValue(SCALEY, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_mScaleY);
            }
            if (keyValues.TryGetValue(SCALEZ, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_mScaleZ);
            }
            if (keyValues.TryGetValue(YAW, out value))
            {
                float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_fYaw);
            }
            if (keyValues.TryGetValue(DISPLACEMENTX, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_DisplacementX);
            }
            if (keyValues.TryGetValue(DISPLACEMENTY, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_DisplacementY);
            }
            if (keyValues.TryGetValue(DISPLACEMENTZ, out value))
            {
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out this.m_DisplacementZ);
            }
        }

        /// <summary>
        /// These statics are shared by every instance. A value of -1 turns the coordinate
        /// conversion off.
        /// </summary>
        public static int GeoCoordinateTransform_InputSRID = -1;
        public static int GeoCoordinateTransform_OutputSRID = -1;

        public void Transform(IVertex v)
        {
            decimal x = v.X;
            decimal y = v.Y;
            decimal z = v.Z;
            if (GeoCoordinateTransform_InputSRID != -1 && GeoCoordinateTransform_OutputSRID != -1)
            {
                // Only X and Y pass through the conversion; Z keeps its value.
                if (GeoCoordinateTransform_InputSRID != GeoCoordinateTransform_OutputSRID)
                {
                    double dx = (double)x;
                    double dy = (double)y;
                    GeoTransformation.Transform(ref dx, ref dy, GeoCoordinateTransform_InputSRID, GeoCoordinateTransform_OutputSRID);
                    x = (decimal)dx;
                    y = (decimal)dy;
                }
            }
            // The center is always taken off, since the displacement is added relative to it;
            // scale and rotation run only when not identity.
            x -= this.m_CenterX;
            y -= this.m_CenterY;
            z -= this.m_CenterZ;
            // Scale and rotation are skipped only when all scale factors are 1 and yaw is 0.
            if ((m_mScaleX != 1m) || (m_mScaleY != 1m) || (m_mScaleZ != 1m) || (m_fYaw != 0f))
            {
                // This rotates counter-clockwise in the XY plane after scaling. For example, with
                // yaw 90 and scale 1, the relative point (1,0) becomes roughly (0,1). Double
                // cosine leaves a tiny residue instead of an exact 0.
                double fYaw = ((double)this.m_fYaw) * Math.PI / 180;
                decimal tempX = this.m_mScaleX * x;
                decimal tempY = this.m_mScaleY * y;
                x = (decimal)Math.Cos(fYaw) * tempX - (decimal)Math.Sin(fYaw) * tempY;
                y = (decimal)Math.Sin(fYaw) * tempX + (decimal)Math.Cos(fYaw) * tempY;
                z = this.m_mScaleZ * z;
            }
            if (((this.m_DisplacementX != 0m) || (this.m_DisplacementY != 0m)) || (this.m_DisplacementZ != 0m))
            {
                x += this.m_DisplacementX;
                y += this.m_DisplacementY;
                z += this.m_DisplacementZ;
            }
            // The result is written back into the vertex passed in. A read-only pooled vertex
            // throws NotSupportedException here.
            v.X = x;
            v.Y = y;
            v.Z = z;
        }
    }
}
