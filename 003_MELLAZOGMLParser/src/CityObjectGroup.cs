/*
 * Models a city object group and its members so they can be written back as XML. A CityObjectGroup
 * owns a list of GroupMember entries, and each GroupMember wraps at most one other city object. On
 * the group, Serialize writes the cityObjectMember wrapper and the group tag. Between the saved
 * pre- and post-objects it calls Serialize on every member in list order, and each member then
 * serializes the object it wraps.
 */
using System;
using System.Collections.Generic;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    public class CityObjectGroup : CityObjectMember
    {
        protected readonly List<GroupMember> m_GroupMember;

        public CityObjectGroup(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
            : base(parent, qname, attrs, bHasSimpleObjects)
        {
            // The list starts empty and is never replaced, so it is never null; callers fill it
            // through the GroupMember property.
            m_GroupMember = new List<GroupMember>();
        }

        public List<GroupMember> GroupMember
        {
            get { return m_GroupMember; }
        }

        public override void Serialize(System.IO.TextWriter write)
        {
            // Writing needs the XML saved during parsing, so without it the exception is thrown
            // before anything reaches the writer.
            if (!HasSimpleObjects)
            {
                throw new GMLParserException("Object can not be serialized. There are no objects saved");
            }
            write.Write("<cityObjectMember>\n");

            write.Write("<" + QName);
            if (Attributes != null)
            {
                write.Write(Attributes);
            }
            write.Write(">\n");

            if (PreObjects != null)
            {
                write.Write(PreObjects);
            }
            foreach (GroupMember member in m_GroupMember)
            {
                member.Serialize(write);
            }
            if (PostObjects != null)
            {
                write.Write(PostObjects);
            }

            write.Write("</" + QName + ">\n");
            write.Write("</cityObjectMember>\n");
        }
    }

    public class GroupMember : CityObjectMember
    {
        /// <summary>
        /// Set from within the assembly; while it is null, Serialize writes only the member tag and
        /// its saved content.
        /// </summary>
        internal CityObjectMember m_GMLObject;

        public GroupMember(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
            : base(parent, qname, attrs, bHasSimpleObjects)
        {
        }

        public CityObjectMember GMLObject
        {
            get { return m_GMLObject; }
        }

        /// <summary>
        /// Writes the member tag around its wrapped object. The object is written only when it is
        /// set.
        /// </summary>
        public override void Serialize(System.IO.TextWriter write)
        {
            if (!HasSimpleObjects)
            {
                throw new GMLParserException("Object can not be serialized. There are no objects saved");
            }

            write.Write("<" + QName);
            if (Attributes != null)
            {
                write.Write(Attributes);
            }
            write.Write(">\n");

            if (PreObjects != null)
            {
                write.Write(PreObjects);
            }

            if (m_GMLObject != null)
            {
                m_GMLObject.Serialize(write);
            }

            if (PostObjects != null)
            {
                write.Write(PostObjects);
            }

            write.Write("</" + QName + ">\n");
        }
    }
}
