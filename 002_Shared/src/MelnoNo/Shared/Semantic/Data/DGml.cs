/*
 * Adds the common descriptive attributes (id, name, description, dates, bounding box, generic
 * attributes and external references) and stores them compactly. Only members that hold a value
 * are written, and a one-byte key records which ones. Loading reads the key first and fetches only
 * the flagged entries. An object with an id is also registered in the shared wrapper's id list,
 * which the root building later uses for lookups.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    [Serializable()]
    public class DGml : DProperty,IGml

    {
        string description;
        IEnvelope _bbox;

        IGeneric[] generics;

        DateTime creationDate;
        DateTime terminationDate;

        IExternalReference[] refs;
        string id;
        string name;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Bit flags: 0x01 id, 0x02 references, 0x04 creation date, 0x08 termination date, 0x10
            // generics, 0x20 bounding box, 0x40 description, 0x80 name. Example: with only id and
            // name set, the key is 0x81.
            byte key = 00;

            if (id != "" && id != null) { key = (byte)(key | 0x01); info.AddValue("id", id); }
            // References are written when they are null or non-empty; an empty array is left out
            // and therefore loads as null.
            if (refs == null || refs.Length > 0) { key = (byte)(key | 0x02); info.AddValue("re", refs); }
            // DateTime.MinValue counts as unset and is not written, so after loading the date
            // keeps its default.
            if (creationDate != DateTime.MinValue) { key = (byte)(key | 0x04); info.AddValue("crd", creationDate); }
            if (terminationDate != DateTime.MinValue) { key = (byte)(key | 0x08); info.AddValue("ted", terminationDate); }
            // Generics are written only when non-empty; otherwise the loaded object has null
            // generics, because only the parameterless constructor creates the empty array.
            if (generics != null && generics.Length > 0) { key = (byte)(key | 0x10); info.AddValue("gen", generics); }
            if (_bbox != null) { key = (byte)(key | 0x20); info.AddValue("env", _bbox); }
            if(description!=null){key = (byte)(key | 0x40); info.AddValue("des", description);}
            if(name!=null){key = (byte)(key | 0x80); info.AddValue("nam", name);}
            info.AddValue("key", key);
        }

        public DGml(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            
            byte key = info.GetByte("key");
            // Registering requires the context to carry a BuildingWrapper, and a second object
            // with the same id in one load makes Dictionary.Add throw ArgumentException.
            if ((key & 0x01) != 0) { id = info.GetString("id"); getContext(context).idList.Add(id, this); }
            if ((key & 0x02) != 0) { refs = (IExternalReference[])info.GetValue("re", typeof(IExternalReference[])); }
            if ((key & 0x04) != 0) { creationDate = info.GetDateTime("crd"); }
            if ((key & 0x08) != 0) { terminationDate =  info.GetDateTime("ted"); }
            if ((key & 0x10) != 0) { generics = (IGeneric[])info.GetValue("gen", typeof(IGeneric[])); }
            if ((key & 0x20) != 0) { _bbox =  (IEnvelope)info.GetValue("env", typeof(IEnvelope)); }
            if ((key & 0x40) != 0) { description = info.GetString("des"); }
            if ((key & 0x80) != 0) { name = info.GetString("nam"); }
        }

        public DGml()
        {
            generics = new IGeneric[0];

        }

       public string Name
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


       public IGeneric[] Generics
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

        public string Description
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

        public IEnvelope BoundingBox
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

        public IExternalReference[] ExternalReferences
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

        public string ID
        {
            get
            {
                return id;
            }
            set{

               id = value;
            }
            }

    }
}
