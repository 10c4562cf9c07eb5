/*
 * Represents a TIN vertex as a position without a normal. Coordinates live in a GeoVector3 behind
 * Position, and X, Y and Z read and write through it. Equality and hashing go by that position.
 * Any attempt to give the point a normal throws, so IsNormalSet stays false unless a subclass
 * overrides Normal.
 */
using System;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public class GeomTinPoint : IVertexWithNormal, IEquatable<IVertex>
    {
        #region Konstruktoren
        /// <summary>
        /// Leaves Position null, so X, Y and Z throw NullReferenceException until Position is set.
        /// </summary>
        public GeomTinPoint() { }
        public GeomTinPoint(decimal x, decimal y, decimal z)
        {
            Position = new GeoVector3(x, y, z);
        }
        public GeomTinPoint(IVertex pos)
        {
            // Copies the three coordinates into a new GeoVector3, so later changes to pos do not
            // reach this point.
            Position = new GeoVector3(pos.X, pos.Y, pos.Z);
        }
        public GeomTinPoint(IVertex pos, IVertex normal)
        {
            throw new NotImplementedException("TINPoint haben in der DB keine Normalen. Sicher, dass dies der richtige Konstruktor ist?");
        }
        #endregion

        #region Vergleichsmethoden
        public Boolean Equals(IVertex obj)
        {
            GeomTinPoint pp = (obj as GeomTinPoint);
            if (pp == null)
            {
                // For any other IVertex implementation, this falls back to object equality, which
                // is reference identity.
                return base.Equals(obj);
            }
            else
            {
                Boolean b = Position.Equals(pp.Position);
                // Normals are compared only when this point has one. Because the Normal getter
                // here returns null, two GeomTinPoints are equal exactly when their positions are
                // equal.
                if (b && IsNormalSet())
                {
                    if (pp.IsNormalSet())
                        b = Normal.Equals(pp.Normal);
                    else
                        b = false;
                }
                return b;
            }
        }

        public decimal X
        {
            get
            {
                return Position.X;
            }
            set
            {
                Position.X = value;
            }
        }
        public decimal Y
        {
            get
            {
                return Position.Y;
            }
            set
            {
                Position.Y = value;
            }
        }
        public decimal Z
        {
            get
            {
                return Position.Z;
            }
            set
            {
                Position.Z = value;
            }
        }

        public override Boolean Equals(Object obj)
        {
            return obj is IVertex && Equals((IVertex)obj);
        }

        /// <summary>
        /// Berechnung des HashCodes.
        /// </summary>
        public override int GetHashCode()
        {
            int iResult = Position.GetHashCode();
            if (IsNormalSet())
            {
                // The normal is mixed in only when set, mirroring Equals so that equal points hash
                // alike.
                iResult = 29 * iResult + Normal.GetHashCode();
            }
            return iResult;
        }
        #endregion

        public virtual IVertex Position { get; set; }

        public virtual IVertex Normal
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotImplementedException("TINPoint haben in der DB keine Normalen. Sicher, dass dieses Property gesetzt werden soll?");
            }
        }

        public virtual Boolean IsNormalSet()
        {
            return Normal != null;
        }
    }
}
