/*
 * Holds an axis-aligned box as two corner vertices and derives Width, Depth and Height as
 * differences between the UpperRight and LowerLeft coordinates. A box can be built in several
 * ways: from two given corners, from a center plus full extents, or as the per-axis union of two
 * boxes. The bool constructor can also seed LowerLeft from CreateMax and UpperRight from
 * CreateMin. GetCenter takes the per-axis midpoint, but leaves Z at zero when any Z corner holds
 * decimal.MaxValue or decimal.MinValue.
 */
namespace Shared.Classes
{
    using Shared.Interfaces;
    using GeoVector3 = MelnoNo.Shared.GeoVector3;
    using System;

    public class GeoBox : IGeoBox
    {
        private IVertex m_LowerLeft;
        private IVertex m_UpperRight;

        public GeoBox()
        {
            this.m_LowerLeft = new GeoVector3();
            this.m_UpperRight = new GeoVector3();
        }

        public decimal Width
        {
            get
            {
                // The corners can only become null through the setters or the two-corner
                // constructor; in that case -1 is returned instead of throwing.
                if (m_LowerLeft != null && m_UpperRight != null)
                    return m_UpperRight.X - m_LowerLeft.X;
                else
                    return -1M;
            }
        }
        public decimal Depth
        {
            get
            {
                if (m_LowerLeft != null && m_UpperRight != null)
                    return m_UpperRight.Y - m_LowerLeft.Y;
                else
                    return -1M;
            }
        }
        public decimal Height
        {
            get
            {
                if (m_LowerLeft != null && m_UpperRight != null)
                    return m_UpperRight.Z - m_LowerLeft.Z;
                else
                    return -1M;
            }
        }

        /// <summary>
        /// With bminMaxBox true, the corners get opposite extreme values, so the box starts
        /// reversed rather than as a zero-size box at the origin.
        /// </summary>
        public GeoBox(bool bminMaxBox)
        {
            if (bminMaxBox)
            {
                this.m_LowerLeft = GeoVector3.CreateMax();
                this.m_UpperRight = GeoVector3.CreateMin();
            }
            else
            {
                this.m_LowerLeft = new GeoVector3();
                this.m_UpperRight = new GeoVector3();
            }
        }

        public GeoBox(IVertex center, decimal xWidth, decimal ydepth, decimal zheight)
        {
            // The extents are full widths, so each side gets half. For example, a center X of 10
            // with xWidth 4 gives X from 8 to 12.
            this.m_LowerLeft = new GeoVector3(center.X - (xWidth / 2m), center.Y - (ydepth / 2m), center.Z - (zheight / 2m));
            this.m_UpperRight = new GeoVector3(center.X + (xWidth / 2m), center.Y + (ydepth / 2m), center.Z + (zheight / 2m));
        }

        public GeoBox(IVertex min, IVertex max)
        {
            // The vertices are stored by reference, not copied, so later changes to min or max
            // move this box.
            this.m_LowerLeft = min;
            this.m_UpperRight = max;
        }
        public GeoBox(IGeoBox boxA, IGeoBox boxB)
        {
            // Takes the smaller lower and the larger upper value per axis. For example, X ranges
            // 0..2 and 1..5 give 0..5.
            this.m_LowerLeft = new GeoVector3(Math.Min(boxA.LowerLeft.X, boxB.LowerLeft.X), Math.Min(boxA.LowerLeft.Y, boxB.LowerLeft.Y), Math.Min(boxA.LowerLeft.Z, boxB.LowerLeft.Z));
            this.m_UpperRight = new GeoVector3(Math.Max(boxA.UpperRight.X, boxB.UpperRight.X), Math.Max(boxA.UpperRight.Y, boxB.UpperRight.Y), Math.Max(boxA.UpperRight.Z, boxB.UpperRight.Z));
        }

        public IVertex LowerLeft
        {
            get
            {
                return m_LowerLeft;
            }
            set
            {
                m_LowerLeft = value;
            }
        }

        public IVertex UpperRight
        {
            get
            {
                return m_UpperRight;
            }
            set
            {
                m_UpperRight = value;
            }
        }

        public static IVertex GetCenter(IGeoBox box)
        {
            decimal x = box.LowerLeft.X + (box.UpperRight.X - box.LowerLeft.X) / 2m;
            decimal y = box.LowerLeft.Y + (box.UpperRight.Y - box.LowerLeft.Y) / 2m;
            decimal z = 0m;
            // A Z corner still at a decimal extreme would make the subtraction overflow, so the
            // center keeps Z at zero then.
            if ((box.LowerLeft.Z != decimal.MaxValue) && (box.LowerLeft.Z != decimal.MinValue) && (box.UpperRight.Z != decimal.MaxValue) && (box.UpperRight.Z != decimal.MinValue))
            {
                z = box.LowerLeft.Z + (box.UpperRight.Z - box.LowerLeft.Z) / 2m;
            }
            return new GeoVector3(x, y, z);
        }

        public override string ToString()
        {
            return "(" + this.m_LowerLeft?.ToString() + "), (" + this.m_UpperRight?.ToString() + ")";
        }
    }
}
