/*
 * Holds an array of curves and a level of detail, and serializes both through GetObjectData and a
 * matching serialization constructor.
 */
using Microsoft.Xna.Framework;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    [System.Serializable]
    public class DTerrainIntersection : DGml, ITerrainIntersection
    {
        private ICurve[] curves;

        #region serialize

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The curve array is stored as an object graph and the level of detail as a byte; the
            // constructor reads them back under the same keys.
            info.AddValue("cur", this.curves);
            info.AddValue("lod", (byte)this.LodType);
        }

        public DTerrainIntersection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.curves = (ICurve[])info.GetValue("cur", typeof(ICurve[]));
            this.LodType = (LodType)info.GetByte("lod");
        }

        #endregion

        public DTerrainIntersection()
        {
            curves = new ICurve[0];
        }

        public LodType LodType { get; set; }

        public ICurve[] Curves
        {
            get { return curves; }
            set { curves = value; }
        }
    }
}
