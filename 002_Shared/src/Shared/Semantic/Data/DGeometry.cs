using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic.Data {
    /// <summary>
    /// A <see cref="IGeometry">geometry</see>.
    /// </summary>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [Serializable()]
    public abstract class DGeometry : DGml, IGeometry
    {
        /// <summary>
        /// The root <see cref="DBuilding">building</see> the geometry belongs to.
        /// </summary>
        protected DBuilding Building;
        /// <summary>
        /// The <see cref="LodType">level of detail</see> of the body.
        /// </summary>
        protected LodType lodType;

        /// <summary>
        /// Creates a new <see cref="DGeometry"/>.
        /// </summary>
        /// <param name="info">The serialization info instance.</param>
        /// <param name="context">The streaming context instance.</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Architectural flaws"), MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DGeometry(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The owning building comes from the shared context, not from the stream, so the
            // context must have it set before geometries are loaded.
            this.Building = this.getContext(context).rootBuilding;
        }

        /// <summary>
        /// Creates a new <see cref="DGeometry"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0", Justification = "Architectural flaws."), MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DGeometry()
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
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Programmed explicitely. Verification process confirms security."), MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IAppearance getAppereance()
        {
            // Building is only set by the deserialization constructor; on an instance made with
            // new it is null unless a subclass assigns it.
            return Building.getAppereance(this);
        }

        /// <summary>
        /// Gets the <see cref="LodType">level of detail</see> of the body.
        /// </summary>
        /// <value>The <see cref="LodType">level of detail</see> of the body.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        public virtual LodType LodType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.lodType;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The base geometry rejects assignment; subclasses that allow it override this
                // setter and write lodType directly.
                throw new NotSupportedException();
            }
        }
    }
}
