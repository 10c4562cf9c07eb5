/*
 * Holds a length as a size plus a unit string and always serializes both after the base property
 * data. The unit is exposed through the Oem property but stored under the key "unit".
 */
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    using System;

    [Serializable]
    public class DLength : DProperty, ILength, IProperty, global::Shared.Semantic.ILength
    {
        #region Fields private

        private String unit;
        private Double size;

        #endregion Fields private

        #region Instance Constructor(s)

        public DLength(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // Goes through the property setters. Both keys must be present, because
            // SerializationInfo throws a SerializationException for a missing name.
            Oem = info.GetString("unit");
            Size = info.GetDouble("size");
        }

        public DLength()
        {
        }

        #endregion Instance Constructor(s)

        #region Instance method(s) 'Public'

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("unit", Oem);
            info.AddValue("size", Size);
        }

        #endregion Instance method(s) 'Public'

        #region signatures from Interface 'ILength'

        /// <summary>
        /// Backs the "unit" serialization key. Renaming this property leaves stored data readable,
        /// but renaming the key does not.
        /// </summary>
        public String Oem
        {
            get
            {
                return unit;
            }

            set
            {
                unit = value;
            }
        }

        public Double Size
        {
            get
            {
                return size;
            }

            set
            {
                size = value;
            }
        }

        #endregion signatures from Interface 'ILength'
    }
}
