using System;
using Shared.Classes;
using GeoVector3 = MelnoNo.Shared.GeoVector3;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// An envelope.
    /// </summary>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [Serializable()]
    public class DEnvelope : DProperty, IEnvelope
    {
        private Location upper;
        private Location lower;

        /// <summary>
        /// Creates a new <see cref="DEnvelope"/>.
        /// </summary>
        /// <param name="info">The serialization info instance.</param>
        /// <param name="context">The streaming context instance.</param>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DEnvelope(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Stored coordinates are relative to the offset from the shared context, so the offset
            // is added back on load. For example, a stored x of 12.5 with an offset X of 500000
            // gives 500012.5.
            var offset = this.getContext(context).offset;
            var geoVetorForUse = new GeoVector3();
            // The flag "f" records whether doubles or singles were written; reading with the wrong
            // getter would fail, so this branch must match the write side.
            if (info.GetBoolean("f"))
            {
                //gml:lowerCorner
                geoVetorForUse.X = (decimal)info.GetDouble("x") + offset.X;
                geoVetorForUse.Y = (decimal)info.GetDouble("y") + offset.Y;
                geoVetorForUse.Z = (decimal)info.GetDouble("z") + offset.Z;
                // The same vector object is refilled for the upper corner; this works only if
                // Location keeps its own copy of the values.
                this.Lower = new Location(geoVetorForUse);

                //gml:upperCorner
                geoVetorForUse.X = (decimal)info.GetDouble("x1") + offset.X;
                geoVetorForUse.Y = (decimal)info.GetDouble("y1") + offset.Y;
                geoVetorForUse.Z = (decimal)info.GetDouble("z1") + offset.Z;
                this.Upper = new Location(geoVetorForUse);
            }
            else
            {
                //gml:lowerCorner
                geoVetorForUse.X = (decimal)info.GetSingle("x") + offset.X;
                geoVetorForUse.Y = (decimal)info.GetSingle("y") + offset.Y;
                geoVetorForUse.Z = (decimal)info.GetSingle("z") + offset.Z;
                this.Lower = new Location(geoVetorForUse);

                //gml:upperCorner
                geoVetorForUse.X = (decimal)info.GetSingle("x1") + offset.X;
                geoVetorForUse.Y = (decimal)info.GetSingle("y1") + offset.Y;
                geoVetorForUse.Z = (decimal)info.GetSingle("z1") + offset.Z;
                this.Upper = new Location(geoVetorForUse);
            }
        }

       
        /// <summary>
        /// Creates a new <see cref="DEnvelope"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DEnvelope()
            : base()
        {
        }

        /// <summary>
        /// When overridden in a derived class, populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization.</param>
        /// <remarks>
        /// <para>This method is necessary, as the serialization system can not correctly serialize an object with <see langword="private"/> members from a base class.</para>
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            var contexto = this.getContext(context);
            var offset = contexto.offset;
            // Doubles are written only when needFloat reports that single precision is not enough
            // for the offset, the corners and the context's minimumDelta; otherwise singles are
            // written to keep the data small.
            var writeDouble = !needFloat(offset, new[] { this.Lower, this.Upper }, contexto.minimumDelta);
            info.AddValue("f", writeDouble);
            if (writeDouble)
            {
                // Lower and Upper must be set before saving; a null corner throws here.
                info.AddValue("x", Convert.ToDouble(this.Lower.Geo.X - offset.X));
                info.AddValue("y", Convert.ToDouble(this.Lower.Geo.Y - offset.Y));
                info.AddValue("z", Convert.ToDouble(this.Lower.Geo.Z - offset.Z));
                info.AddValue("x1", Convert.ToDouble(this.Upper.Geo.X - offset.X));
                info.AddValue("y1", Convert.ToDouble(this.Upper.Geo.Y - offset.Y));
                info.AddValue("z1", Convert.ToDouble(this.Upper.Geo.Z - offset.Z));
            }
            else
            {
                info.AddValue("x", Convert.ToSingle(this.Lower.Geo.X - offset.X));
                info.AddValue("y", Convert.ToSingle(this.Lower.Geo.Y - offset.Y));
                info.AddValue("z", Convert.ToSingle(this.Lower.Geo.Z - offset.Z));
                info.AddValue("x1", Convert.ToSingle(this.Upper.Geo.X - offset.X));
                info.AddValue("y1", Convert.ToSingle(this.Upper.Geo.Y - offset.Y));
                info.AddValue("z1", Convert.ToSingle(this.Upper.Geo.Z - offset.Z));
            }
        }

        /// <summary>
        /// Gets or sets the upper <see cref="Location">bound</see> of the envelope.
        /// </summary>
        /// <value>the upper <see cref="Location">bound</see> of the envelope.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        public Location Upper
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.upper;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.upper = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower <see cref="Location">bound</see> of the envelope.
        /// </summary>
        /// <value>the lower <see cref="Location">bound</see> of the envelope.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        public Location Lower
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.lower;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.lower = value;
            }
        }
    }
}
