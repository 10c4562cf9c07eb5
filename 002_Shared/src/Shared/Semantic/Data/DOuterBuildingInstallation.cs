/*
 * Adds an outer building installation's data on top of DBuildingInstallation: a creation time
 * stamp, generic attributes, LoD geometries and bounding envelopes. The parameterless constructor
 * starts with empty arrays. The deserialization constructor restores the same four values from the
 * SerializationInfo. GetObjectData writes them after the base data, under keys that match the
 * constructor's, so both sides must keep their key names in step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Shared.Geo.Common;
using Shared.Core.Library;

namespace Shared.Semantic.Data
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    [Serializable]
    public class DOuterBuildingInstallation : DBuildingInstallation, IOuterBuildingInstallation, IBuildingInstallation, IGml, IProperty
    {
        /// <summary>
        /// The BoundedByBoxes property returns and replaces this very array, so changes made
        /// through a returned array change the object itself.
        /// </summary>
        protected IEnvelope[] boxes;
        protected DateTime creationDate;
        protected IGeneric[] generics;
        protected ILodXGeometry[] geometries;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DOuterBuildingInstallation(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Each key must exist in the stream, or GetValue throws a SerializationException. An
            // array that was null when GetObjectData wrote it comes back as null.
            creationDate = (DateTime)info.GetValue("CreationDate", typeof(DateTime));
            generics = (IGeneric[])info.GetValue("Generics", typeof(IGeneric[]));
            geometries = (ILodXGeometry[])info.GetValue("Geometries", typeof(ILodXGeometry[]));
            boxes = (IEnvelope[])info.GetValue("BoundedByBoxes", typeof(IEnvelope[]));
 
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DOuterBuildingInstallation()
        {
            // Empty arrays rather than null let a new instance be enumerated and serialized at
            // once, while creationDate keeps the default DateTime value.
            generics = new IGeneric[0];
            geometries = new ILodXGeometry[0];
            boxes = new IEnvelope[0];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("CreationDate", creationDate);
            info.AddValue("Generics", generics);
            info.AddValue("Geometries", geometries);
            info.AddValue("BoundedByBoxes", boxes);
        }
        public IEnvelope[] BoundedByBoxes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return boxes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { boxes = value; }
        }
        public ILodXGeometry[] Geometries
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return geometries; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { geometries = value; }
        }
        public DateTime CreationDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return creationDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { creationDate = value; }
        }
        public IGeneric[] Generics
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return generics; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { generics = value; }
        }

    }
}
