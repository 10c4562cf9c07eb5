/*
 * Holds a serializable city furniture object with an array of additional element strings and an
 * array of level-of-detail geometries. Both arrays are written and read through custom
 * serialization on top of the base class. The serialization constructor reads the same two keys
 * that GetObjectData writes, so their names must stay matched.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// A city furniture.
    /// </summary>
    /// <remarks>
    /// <para>Ok.</para>
    /// </remarks>
    [Serializable()]
    public class DCityFurniture : DGml, ICityFurniture
    {
        /// <summary>
        /// The key "_aditionalElements" uses this spelling for both reading and writing, so
        /// changing it on one side only breaks reading stored data.
        /// </summary>
        private String[] _aditionalElements;
        private ILodXGeometry[] geometries;

        /// <summary>
        /// Leaves both arrays null until they are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DCityFurniture(): base()
        {
        }

        /// <summary>
        /// The base constructor runs first, so base fields are restored before the two arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DCityFurniture(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this._aditionalElements = (String[])info.GetValue("_aditionalElements", typeof(string[]));
            this.geometries = (ILodXGeometry[])info.GetValue("geometries", typeof(ILodXGeometry[]));
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base values are added first, so they share this info object with this class's two
            // keys.
            base.GetObjectData(info, context);
            info.AddValue("_aditionalElements", this._aditionalElements);
            info.AddValue("geometries", geometries);
        }

        /// <summary>
        /// Returns and stores the array itself, so callers who change its elements change this
        /// object's geometries.
        /// </summary>
        public ILodXGeometry[] Geometries
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return geometries;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                geometries = value;
            }
        }

        public String[] AdditionalElements {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this._aditionalElements;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this._aditionalElements = value;
            }
        }
    }
}
