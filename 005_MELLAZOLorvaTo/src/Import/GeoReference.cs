/*
 * Stores a similarity transform and applies it to vertices in place. Transform takes off the
 * center, rotates in the XY plane by m_fYaw degrees, scales each axis and then adds the
 * displacement. The constructors fill the fields directly, set a uniform scale, set identity
 * values, or derive everything from two pairs of matching points through InitTwoRefPointTransform.
 */
using System;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Import
{
    [Serializable]
    public class GeoReference
    {
        /// <summary>
        /// Center used for rotation and scaling. It is subtracted before the other steps.
        /// </summary>
        public decimal m_CenterX;
        public decimal m_CenterY;
        public decimal m_CenterZ;
        public decimal m_mScaleX;
        public decimal m_mScaleY;
        public decimal m_mScaleZ;
        /// <summary>
        /// Rotation about the Z axis, in degrees.
        /// </summary>
        public float m_fYaw;
        /// <summary>
        /// Added after rotation and scaling, so it is where the center ends up.
        /// </summary>
        public decimal m_DisplacementX;
        public decimal m_DisplacementY;
        public decimal m_DisplacementZ;

        public GeoReference(IVertex scale_rotationCenter, double scaleX, double scaleY, double scaleZ, 
                            float yaw, decimal displacement_x, decimal displacement_y, decimal displacement_z)
        {
            // A null center leaves the center at decimal's default of zero.
            if (scale_rotationCenter != null)
            {
                m_CenterX = scale_rotationCenter.X;
                m_CenterY = scale_rotationCenter.Y;
                m_CenterZ = scale_rotationCenter.Z;
            }
            // Casting a NaN, an infinity or an out-of-range double to decimal throws
            // OverflowException.
            m_mScaleX = (decimal)scaleX;
            m_mScaleY = (decimal)scaleY;
            m_mScaleZ = (decimal)scaleZ;
            m_fYaw = yaw;
            m_DisplacementX = displacement_x;
            m_DisplacementY = displacement_y;
            m_DisplacementZ = displacement_z;
        }
        
        public GeoReference(IVertex scale_rotationCenter, double scaleXYZ, 
                            float yaw, decimal displacement_x, decimal displacement_y, decimal displacement_z) 
                            : this(scale_rotationCenter, scaleXYZ, scaleXYZ, scaleXYZ, yaw, displacement_x, displacement_y, displacement_z)
        {
        }

        /// <summary>
        /// Identity values, so Transform leaves every vertex unchanged.
        /// </summary>
        public GeoReference()
        {
            m_CenterX = 
            m_CenterY = 
            m_CenterZ = 0;

            m_mScaleX = 
            m_mScaleY = 
            m_mScaleZ = 1;

            m_fYaw = 0; 

            m_DisplacementX = 
            m_DisplacementY = 
            m_DisplacementZ = 0;
        }

        public GeoReference(IVertex p1_orig, IVertex p2_orig, IVertex p1_trans, IVertex p2_trans)
        {
            InitTwoRefPointTransform(new GeoVector3(p1_orig), new GeoVector3(p2_orig), new GeoVector3(p1_trans), new GeoVector3(p2_trans));
        }

        /// <summary>
        /// Maps p1_orig exactly onto p1_trans and makes the direction and length of p1_orig to
        /// p2_orig match those of p1_trans to p2_trans. Scale is uniform. For example (0,0,0) and
        /// (1,0,0) mapped to (10,10,0) and (12,10,0) give scale 2, yaw 0 and displacement
        /// (10,10,0), so (1,0,0) goes to (12,10,0).
        /// </summary>
        public void InitTwoRefPointTransform(IVertex p1_orig, IVertex p2_orig, IVertex p1_trans, IVertex p2_trans)
        {
            // let's us assume we have points p1orig and p2orig in original coordinate system; 
            // now we want to know how these have to be transformed into given points p1_trans and p2_trans 
            // so that all other points will be transformed properly

            GeoVector3 vOrigDistance = new GeoVector3(p2_orig.X - p1_orig.X, p2_orig.Y - p1_orig.Y, p2_orig.Z - p1_orig.Z);
            GeoVector3 vTransDist = new GeoVector3(p2_trans.X - p1_trans.X, p2_trans.Y - p1_trans.Y, p2_trans.Z - p1_trans.Z);

            double dOrigLength = vOrigDistance.Length_double();
            double dTransLength = vTransDist.Length_double();

            // display angle in degrees
            m_fYaw = (float)(GeoVector3.Angle_double(vOrigDistance, vTransDist) * 180 / Math.PI);

            // The two original points must differ. With zero original length the quotient is an
            // infinity or NaN, and the decimal cast throws.
            decimal scale = (decimal)(dTransLength / dOrigLength);

            m_mScaleX = m_mScaleY = m_mScaleZ = scale;

            // transform orig point p1 to p1_trans
            m_CenterX = p1_orig.X;
            m_CenterY = p1_orig.Y;
            m_CenterZ = p1_orig.Z;
            // calc required displacement
            m_DisplacementX = p2_trans.X - vTransDist.X;
            // p2_trans minus the trans vector equals p1_trans. The center p1_orig therefore maps
            // to p1_trans.
            m_DisplacementY = p2_trans.Y - vTransDist.Y;
            m_DisplacementZ = p2_trans.Z - vTransDist.Z;
        }

        public void Transform(IVertex v)
        {
            decimal x = v.X;
            decimal y = v.Y;
            decimal z = v.Z;

            // The center is always taken off, since the displacement is added relative to it.
            // The rotate and scale step is skipped for the identity case, which avoids
            // decimal/double rounding on the untransformed path.
            x -= m_CenterX;
            y -= m_CenterY;
            z -= m_CenterZ;
            // Only X and Y are rotated. Z is just scaled.
            if(m_mScaleX != 1 || m_mScaleY != 1 || m_mScaleZ != 1 || m_fYaw != 0)
            {
                double dYawRad = (m_fYaw * Math.PI) / 180;
                decimal nx = x, ny = y;
                // Standard 2D rotation by the yaw angle with sine and cosine taken in double,
                // followed by the per-axis scale. nx and ny keep the old x and y, because y still
                // needs the unrotated x.
                x = m_mScaleX * ((decimal)Math.Cos(dYawRad) * nx - (decimal)Math.Sin(dYawRad) * ny);
                y = m_mScaleY * ((decimal)Math.Sin(dYawRad) * nx + (decimal)Math.Cos(dYawRad) * ny);
                z *= m_mScaleZ;
            }

            // Skipping a zero displacement gives the same result as adding it.
            if (m_DisplacementX != 0 || m_DisplacementY != 0 || m_DisplacementZ != 0)
            {
                x += m_DisplacementX;
                y += m_DisplacementY;
                z += m_DisplacementZ;
            }

            // Writes the result back into the passed vertex. Nothing is returned.
            v.X = x;
            v.Y = y;
            v.Z = z;
        }
    }
}
