/*
 * Describes a shared geometry placed in an inventory set. The constructor derives pkId from the
 * set, the id and the level of detail, and the object then stores a 4x4 transformation as a
 * 128-byte array plus separate offset, scale and yaw/pitch/roll values. SetTransformation packs a
 * jagged matrix into bytes row by row, and Transformation reads one element back, falling back to
 * the identity matrix while nothing has been stored. Scale reads as 1 on every axis while none has
 * been set.
 */
using System;

using GeoAPI.Geometries;

using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public class ImplicitGeometry : AbstractParentObject
    {
        /// <summary>
        /// Leaves every member at its default, including a null pkId and Set.
        /// </summary>
        protected ImplicitGeometry() {}
    
        /// <summary>
        /// Checks set before assigning anything, so a null set leaves no half-built object; Id and
        /// m_Lod are assigned before GetPkId because the key is derived from both.
        /// </summary>
        public ImplicitGeometry(InventorySetCommon set, string id, string type, short lod) : this()
        {
            if (set == null)
                throw new ArgumentNullException("set");

            Id = id;
            m_Lod = lod;
            pkId = GetPkId(set, Id, m_Lod);
            Set = set;
            Type = type;
        }

        /// <summary>
        /// Hashes obj through the parent's GetChildId, then hashes that result with lod appended,
        /// folding the level of detail in as a second step; id "a" with lod 2 yields
        /// GetChildId(GetChildId("a") + "2").
        /// </summary>
        private static string GetPkId(AbstractParentObjectLong parent, object obj, short lod)
        {
            string strHashedId = parent.GetChildId(obj);
            strHashedId = parent.GetChildId(strHashedId + lod);
            return strHashedId;
        }

        private short m_Lod;

        /// <summary>
        /// Read element by element by Transformation while no matrix has been stored.
        /// </summary>
        private static readonly double[][] s_identity = 
            {
                new [] {1.0, 0.0, 0.0, 0.0},
                new [] {0.0, 1.0, 0.0, 0.0},
                new [] {0.0, 0.0, 1.0, 0.0},
                new [] {0.0, 0.0, 0.0, 1.0}
            };

        public virtual string Id { get; protected set; }
        public virtual InventorySetCommon Set { get; protected set; }
        public virtual string Type { get; set; }
        public virtual ImplicitGeometryType ImplicitType { get; set; }
        public virtual short Lod { get { return m_Lod; } set { m_Lod = value; } }
        public virtual IGeometry ReferencePoint { get; set; }
        /// <summary>
        /// Holds 16 doubles, 8 bytes each in BitConverter's machine byte order, row after row; null
        /// means the identity matrix.
        /// </summary>
        protected virtual byte[] bytesTransform { get; set; }

        public virtual double Transformation(int i, int j)
        {
            if (bytesTransform == null)
                return s_identity[i][j];

            // Byte offset of element (i, j): each row spans 32 bytes and each column 8, so i = 2,
            // j = 3 gives 64 + 24 = 88.
            int n = 4 * 8 * i + j * 8;

            if (i < 0 || i > 3)
                throw new IndexOutOfRangeException("i");

            if (j < 0 || j > 3)
                throw new IndexOutOfRangeException("j");

            double d = BitConverter.ToDouble(bytesTransform, n);
            return d;
        }

        /// <summary>
        /// A null matrix is ignored and keeps any earlier transform; m must be 4 by 4, and because
        /// the new buffer is stored only after every row has been copied, a bad shape throws
        /// without changing the stored transform.
        /// </summary>
        public virtual void SetTransformation(double[][] m)
        {
            if (m == null)
                return;

            byte[] btrans1 = new byte[128];
            if (m.Length != 4)
                throw new IndexOutOfRangeException("i");

            int n = 0;

            for (int i = 0; i < 4; i++)
            {
                if (m[i].Length != 4)
                    throw new IndexOutOfRangeException("i");

                for (int j = 0; j < 4; j++)
                {
                    byte[] bytes = BitConverter.GetBytes(m[i][j]);
                    Array.Copy(bytes, 0, btrans1, n, 8);
                    n += 8;
                }
            }

            bytesTransform = btrans1;

            return;
        }

        protected virtual double OffsetX { get; set; }
        protected virtual double OffsetY { get; set; }
        protected virtual double OffsetZ { get; set; }

        protected virtual double ScaleX { get; set; }
        protected virtual double ScaleY { get; set; }
        protected virtual double ScaleZ { get; set; }

        public virtual ImplicitGeometryScaleType Scaletype { get; protected set; }

        protected virtual double RotateYaw { get; set; }
        protected virtual double RotatePitch { get; set; }
        protected virtual double RotateRoll { get; set; }

        public virtual void SetOffset(double x, double y, double z)
        {
            OffsetX = x;
            OffsetY = y;
            OffsetZ = z;
        }

        public virtual IVertex GetOffset()
        {
            return new GeoVector3(OffsetX, OffsetY, OffsetZ);
        }

        public virtual void SetScale(double x, double y, double z, ImplicitGeometryScaleType type)
        {
            ScaleX = x;
            ScaleY = y;
            ScaleZ = z;
            Scaletype = type;
        }

        public virtual void GetScale(out double scaleX, out double scaleY, out double scaleZ)
        {
            // An all-zero scale counts as unset and is reported as 1 on each axis; any other mix,
            // such as (0, 0, 2), is returned unchanged.
            if (ScaleX == 0 && ScaleY == 0 && ScaleZ == 0)
                scaleX = scaleY = scaleZ = 1;
            else
            {
                scaleX = ScaleX;
                scaleY = ScaleY;
                scaleZ = ScaleZ;
            }
        }

        public virtual void SetYawPitchRoll(double yaw, double pitch, double roll)
        {
            RotateYaw = yaw;
            RotatePitch = pitch;
            RotateRoll = roll;
        }

        public virtual void GetYawPitchRoll(out double yaw, out double pitch, out double roll)
        {
            yaw = RotateYaw;
            pitch = RotatePitch;
            roll = RotateRoll;
        }

        /// <summary>
        /// The setter is protected, so outside code changes the overlay only through SetOverlay.
        /// </summary>
        public virtual OverlayPrototype Overlay { get; protected set; }
        public virtual void SetOverlay(OverlayPrototype proto)
        {
            Overlay = proto;
        }
    }

}
