using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// A generic.
    /// </summary>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [Serializable()]
    public class DGeneric : DProperty, IGeneric
    {
        /// <summary>
        /// The base class never saves these fields; only Generic&lt;T&gt; writes and reads them.
        /// </summary>
        protected String _identifierString;
        protected Object value;

        /// <summary>
        /// Creates a new <see cref="DGeneric"/>.
        /// </summary>
        /// <param name="info">The serialization info instance.</param>
        /// <param name="context">The streaming context instance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DGeneric(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Creates a new <see cref="DGeneric"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DGeneric()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the identifier string.
        /// </summary>
        /// <value>The identifier string.</value>
        public String Name
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this._identifierString;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this._identifierString = value;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public Object Value { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return this.value; } }
    }

    /// <summary>
    /// A generic.
    /// </summary>
    /// <typeparam name="T">type of value holded by generic</typeparam>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [Serializable()]
    public class Generic<T> : DGeneric, IGeneric<T>
    {
        /// <summary>
        /// This field hides the base value, so DGeneric.Value on a Generic&lt;T&gt; returns the
        /// base field, which stays null; IGeneric.Value is mapped to this field instead.
        /// </summary>
        protected new T value;

        Object IGeneric.Value
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public new T Value
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.value;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Creates a new <see cref="Generic{T}"/>.
        /// </summary>
        /// <param name="info">The serialization info instance.</param>
        /// <param name="context">The streaming context instance.</param>
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase", Justification = "Architectural flaws"), MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Generic(SerializationInfo info, StreamingContext context):base(info,context)
        {
            this._identifierString = info.GetString("identifierString");
            String typeFullName = info.GetString("typeFullName");
            // A null type name means no value was written, so "value" must not be read.
            if (typeFullName != null)
            {
                // The type is looked up by its full name only, without the assembly, so
                // Type.GetType finds only types in the calling assembly or mscorlib; otherwise it
                // returns null and T is used instead.
                this.value = (T)info.GetValue("value", Type.GetType(typeFullName) ?? typeof(T));
            }
        }

        /// <summary>
        /// Creates a new <see cref="Generic{T}"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Generic()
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
            info.AddValue("identifierString", this.Name);
            if (this.value == null)
            {
                // A null type name marks an absent value so the reading side skips the "value"
                // key.
                info.AddValue("typeFullName", null);
            }
            else
            {
                info.AddValue("typeFullName", this.value.GetType().FullName);
                info.AddValue("value", this.value);
            }
        }
    }
}
