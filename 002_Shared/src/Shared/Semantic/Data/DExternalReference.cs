using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// An external reference.
    /// </summary>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [Serializable()]
    public class DExternalReference : DProperty, IExternalReference
    {
        private String informationSystem;
        private String description;

        /// <summary>
        /// Creates a new <see cref="DExternalReference"/>.
        /// </summary>
        /// <param name="info">The serialization info instance.</param>
        /// <param name="context">The streaming context instance.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string"), MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DExternalReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The information system is stored under the key "Information", not under its property
            // name; both this line and GetObjectData depend on that exact key.
            this.Description = info.GetString("description");
            this.System = info.GetString("Information");
        }

        /// <summary>
        /// Creates a new <see cref="DExternalReference"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DExternalReference()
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
            info.AddValue("description", this.Description);
            info.AddValue("Information", this.System);
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public String Description
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.description;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.description = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the information system.
        /// </summary>
        /// <value>The information system.</value>
        /// <remarks>
        /// <para>Ok.</para>
        /// </remarks>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        public String System
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.informationSystem;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.informationSystem = value;
            }
        }
    }
}
