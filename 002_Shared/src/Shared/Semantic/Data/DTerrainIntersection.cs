/*
 * Records the curves where an object meets the terrain, along with a level of detail, and saves
 * and restores them under the keys "curves" and "LodType".
 */
using System;

namespace Shared.Semantic.Data
{
    [Serializable]
    public class DTerrainIntersection : DGml, ITerrainIntersection, IGml, IProperty
    {
        ICurve[] curves;

        public ICurve[] Curves
        {
            get { return curves; }
            set { curves = value; }
        }

        LodType _lod;

        public LodType LodType
        {
            get { return _lod; }
            set { _lod = value; }
        }

        public DTerrainIntersection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            curves = (ICurve[])info.GetValue("curves", typeof(ICurve[]));

            // The level of detail is written with a (byte) cast in GetObjectData, so both sides
            // must keep this one-byte form.
            this.LodType = (LodType)info.GetByte("LodType");
        }

        public DTerrainIntersection()
        {
            // Starts with an empty array rather than null, so callers can loop over Curves on a
            // new instance.
            curves = new ICurve[0];
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("curves", curves);
            info.AddValue("LodType", (byte)this.LodType);
        }
    }
}
