/*
 * Holds a property with a list of storey heights and an Oem string, serialized by name so that the
 * constructor reads back exactly the keys GetObjectData writes.
 */
using System;

namespace Shared.Semantic.Data
{
    [Serializable]
    public class DStoreyHeigths : DProperty, IStoreyHeigths, IProperty
    {
        double[] heights;

        public double[] Heights
        {
            get { return heights; }
            set { heights = value; }
        }

        public DStoreyHeigths(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            Oem = info.GetString("Oem");
            Heights = (double[])info.GetValue("_heights", typeof(double[]));
        }

        /// <summary>
        /// Leaves both Heights and Oem null until they are set.
        /// </summary>
        public DStoreyHeigths()
        {

        }

        string oem;

        public string Oem
        {
            get { return oem; }
            set { oem = value; }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Oem", Oem);
            // Stored under "_heights" while the property is named Heights, and the reading
            // constructor uses the same key.
            info.AddValue("_heights", Heights);
        }
    }
}
