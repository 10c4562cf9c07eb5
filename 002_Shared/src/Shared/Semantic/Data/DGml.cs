/*
 * Holds the descriptive members that derived data classes inherit (id, name, description, dates,
 * external references, generics and a bounding box) and serializes them through ISerializable with
 * a one-byte presence mask. GetObjectData writes only members that hold a value and sets one bit
 * for each one. The deserialization constructor reads the mask first and then reads only the keys
 * whose bits are set, so the bit assignments and key names on both sides must stay in step. An
 * object with an id also registers itself in the shared deserialization context while it is being
 * read.
 */
using System.Runtime.Serialization;

namespace Shared.Semantic.Data
{
    using Shared.Semantic;
    using Intf = Shared.Semantic;
    using System;

    [Serializable]
    public class DGml : DProperty, Intf.IGml, Intf.IProperty
    {
        #region Fields private

        private Intf.IEnvelope _bbox;
        /// <summary>
        /// DateTime.MinValue marks an unset date. Such a date is not written, and it needs nothing
        /// on read because the field then keeps its default, which is MinValue.
        /// </summary>
        private DateTime creationDate;
        private string description;
        private Intf.IGeneric[] generics;
        private string id;
        private string name;
        private Intf.IExternalReference[] refs;
        private DateTime terminationDate;

        #endregion Fields private

        #region Instance Constructor(s)

        /// <summary>
        /// Runs instead of the parameterless constructor, so members whose bits are clear keep
        /// their defaults: null for the arrays and strings, and DateTime.MinValue for the dates. An
        /// empty generics array set by the default constructor therefore comes back as null.
        /// </summary>
        public DGml(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // Example: a mask of 0x85 (0x1 | 0x4 | 0x80) means only id, creationDate and name were
            // written.
            Byte mask = info.GetByte("mask");
            if ((mask & 0x1) != 0)
            {
                id = info.GetString("id");

                // Registers this object under its id in the context shared by the whole
                // deserialization; objects with a null or empty id are not registered.
                getContext(context).idList.Add(id, this);
            }
            if ((mask & 0x2) != 0)
                refs = (Intf.IExternalReference[])info.GetValue("refs", typeof(Intf.IExternalReference[]));
            if ((mask & 0x4) != 0)
                creationDate = info.GetDateTime("creationDate");
            if ((mask & 0x8) != 0)
                terminationDate = info.GetDateTime("terminationDate");

            if ((mask & 0x10) != 0)
                generics = (Intf.IGeneric[])info.GetValue("generics", typeof(Intf.IGeneric[]));
            if ((mask & 0x20) != 0)
                _bbox = (Intf.IEnvelope)info.GetValue("bbox", typeof(Intf.IEnvelope));
            if ((mask & 0x40) != 0)
                description = info.GetString("description");
            if ((mask & 0x80) != 0)
                name = info.GetString("name");
        }

        /// <summary>
        /// Starts with an empty generics array, which GetObjectData skips like null.
        /// </summary>
        public DGml()
        {
            generics = new Intf.IGeneric[0];
        }

        #endregion Instance Constructor(s)

        #region Instance method(s) 'Public'

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            Byte mask = 0x0;
            // Null and empty ids are both skipped, whereas description and name are skipped only
            // when null, so an empty name or description survives the round trip.
            if (id != "" && id != null)
            {
                mask |= 0x1;
                info.AddValue("id", id);
            }
            if (refs == null || refs.Length != 0)
            {
                mask |= 0x2;
                info.AddValue("refs", refs);
            }
            if (creationDate != DateTime.MinValue)
            {
                mask |= 0x4;
                info.AddValue("creationDate", creationDate);
            }
            if (terminationDate != DateTime.MinValue)
            {
                mask |= 0x8;
                info.AddValue("terminationDate", terminationDate);
            }
            // Generics are written only when the array is non-null and non-empty.
            if (generics != null && generics.Length != 0)
            {
                mask |= 0x10;
                info.AddValue("generics", generics);
            }
            if (_bbox != null)
            {
                mask |= 0x20;
                info.AddValue("bbox", _bbox);
            }
            if (description != null)
            {
                mask |= 0x40;
                info.AddValue("description", description);
            }
            if (name != null)
            {
                mask |= 0x80;
                info.AddValue("name", name);
            }

            // The mask is added after the members, but SerializationInfo looks values up by name,
            // so the constructor can still read it first.
            info.AddValue("mask", mask);
        }

        #endregion Instance method(s) 'Public'

        #region signatures from Interface 'IGml'

        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Returns and stores the array reference itself, so callers share that array with this
        /// object.
        /// </summary>
        public Intf.IGeneric[] Generics
        {
            get
            {
                return generics;
            }

            set
            {
                generics = value;
            }
        }

        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public Intf.IEnvelope BoundingBox
        {
            get
            {
                return _bbox;
            }
            set
            {
                _bbox = value;
            }
        }

        public DateTime TerminationDate
        {
            get
            {
                return terminationDate;
            }
            set
            {
                terminationDate = value;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                return creationDate;
            }
            set
            {
                creationDate = value;
            }
        }

        public Intf.IExternalReference[] ExternalReferences
        {
            get
            {
                return refs;
            }
            set
            {
                refs = value;
            }
        }

        /// <summary>
        /// The setter only assigns the field, so changing the id after deserialization leaves the
        /// context registration made in the constructor unchanged.
        /// </summary>
        public string ID
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        #endregion signatures from Interface 'IGml'
    }
}
