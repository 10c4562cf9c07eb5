/*
 * Root of the serializable semantic data classes. It gives subclasses an empty GetObjectData and
 * serialization constructor to chain to, access to the BuildingWrapper carried in the streaming
 * context, and a check of whether coordinates can be stored as floats relative to an offset.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;


using System.Xml.Serialization;
using System.Xml.Serialization;


namespace MelnoNo.Shared.Semantic.Data
{
    [Serializable()]
    public abstract class DProperty : IProperty, ISerializable
    {

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }

        public DProperty(SerializationInfo info, StreamingContext context)
        {
        }

        public DProperty()
        {
        }
        protected BuildingWrapper getContext(StreamingContext context){
                // The cast throws if Context holds another type; a null Context yields null.
                return (BuildingWrapper)context.Context;
            
        }

        /// <summary>
        /// Returns true when every location, shifted by offset, fits in a float on each axis within
        /// minDelta; an empty array returns true. Example: with offset 0, X = 1234567.891 becomes
        /// 1234567.875 as a float, an error of 0.016, so a minDelta of 0.001 gives false.
        /// </summary>
        protected bool needFloat(GeoVector3 offset, Location[] loc, decimal minDelta)
        {
            bool isFloatable = true;

            float customfX;
            float customfY;
            float customfZ;
            decimal dx;
            decimal dy;
            decimal dz;

            foreach (Location x in loc)
            {
                customfX = (float)(x.Geo.X - offset.X);
                customfY = (float)(x.Geo.Y - offset.Y);
                customfZ = (float)(x.Geo.Z - offset.Z);
                
                dx = (x.Geo.X - offset.X);
                dy = (x.Geo.Y - offset.Y);
                dz = (x.Geo.Z - offset.Z);

                // Stops at the first axis whose rounding error exceeds the tolerance.
                if ((Math.Abs(dx - (decimal)customfX) > minDelta)) { isFloatable = false; break; }
                if ((Math.Abs(dy - (decimal)customfY) > minDelta)) { isFloatable = false; break; }
                if ((Math.Abs(dz - (decimal)customfZ) > minDelta)) { isFloatable = false; break; }
         
            }
            return isFloatable;
        }
       

    }
}
