/*
 * A city object member that holds geometry in four level-of-detail slots together with bounded-by
 * surfaces, building parts, implicit geometry and appearance members. Serialize writes it back as
 * XML inside a cityObjectMember wrapper: the start tag with saved attributes, the saved leading
 * content, slots 0 and 1, the bounded-by surfaces, slots 2 and 3, and then the saved trailing
 * content. FillAppearanceMember gathers appearance data from every piece of geometry it can reach.
 * It keeps only members that hold surface data.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MELLAZO.GMLParser
{
    public class Generic3DObject : CityObjectMember
    {
        protected readonly List<BoundedBy> m_LODBoundedBy;
        /// <summary>
        /// Indexed 0 to 3; the array is always four long, and empty slots stay null.
        /// </summary>
        protected readonly LodXObject[] m_LODXObject;

        //building parts
        protected readonly List<Generic3DObject> m_Parts;

        public LodXObject[] LODXObject { get { return m_LODXObject; } }
        public List<BoundedBy> LODBoundedBy { get { return m_LODBoundedBy; } }
        public List<Generic3DObject> Parts { get { return m_Parts; } }
        public ImplicitGeometry[] ImplicitGeometry { get { return m_ImplicitGeometry; } }

        internal List<AppearanceMember> m_AppearanceMember;

        internal ImplicitGeometry[] m_ImplicitGeometry;
        public List<AppearanceMember> AppearanceMember { get { return m_AppearanceMember; } }

        public string GMLType
        {
            get
            {
                // Drops the prefix up to the first colon, so "bldg:Building" gives "Building"; a
                // name without a colon is returned unchanged.
                int pos = QName.IndexOf(":", StringComparison.Ordinal);
                if (pos != -1)
                {
                    return QName.Substring(pos + 1, QName.Length - pos - 1);
                }
                else
                {
                    return QName;
                }
            }
        }

        public Generic3DObject(SimpleGMLObject parent, string qname, Org.System.Xml.Sax.IAttributes attrs, bool bHasSimpleObjects)
                :
                base(parent, qname, attrs, bHasSimpleObjects)
        {
            try
            {
                // The id is read only when gml:id is specified; an ArgumentException from the
                // attribute lookup is swallowed, leaving m_ID as the base set it.
                if (attrs != null && attrs.Length > 0 && attrs.IsSpecified("gml:id"))
                {
                    m_ID = attrs.GetValue("gml:id");
                }
            }
            catch (ArgumentException)
            { }

            m_LODXObject = new LodXObject[4];
            m_LODBoundedBy = new List<BoundedBy>();
            m_Parts = new List<Generic3DObject>();
        }

        public override void Serialize(TextWriter write)
        {
            // Serializing needs saved content, so an object built without it throws
            // GMLParserException.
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
                if (m_AppearanceMember != null)
                {
                    write.Write(PreObjects);
                }
                else
                {
                    write.Write(PreObjects);
                }
            }

            // Slots 0 and 1 are written before the bounded-by surfaces and slots 2 and 3 after
            // them; this order sets where each appears in the output.
            for (int iii = 0; iii < 2; iii++)
            {
                LodXObject lod = m_LODXObject[iii];
                if (lod != null)
                {
                    lod.Serialize(write);
                }
            }

            if (m_LODBoundedBy != null)
            {
                foreach (BoundedBy bb in m_LODBoundedBy)
                {
                    bb.Serialize(write);
                }
            }

            for (int iii = 2; iii < 4; iii++)
            {
                LodXObject lod = m_LODXObject[iii];
                if (lod != null)
                {
                    lod.Serialize(write);
                }
            }
            if (PostObjects != null)
            {
                write.Write(PostObjects);
            }
            write.Write("</" + QName + ">\n");
            write.Write("</cityObjectMember>\n");
        }

        internal void FillAppearanceMember(CityModel model, IAppearanceDataProvider provider)
        {
            // The two dictionaries and the list are passed to every call below, so all geometry of
            // this object fills one shared set of texture and material entries and one list of
            // candidate members.
            Dictionary<ParameterizedTexture, ParameterizedTexture> texDict = new Dictionary<ParameterizedTexture, ParameterizedTexture>();
            Dictionary<X3DMaterial, X3DMaterial> matDict = new Dictionary<X3DMaterial, X3DMaterial>();
            List<AppearanceMember> tmp_app = new List<AppearanceMember>();

            if (m_LODBoundedBy != null)
            {
                foreach (BoundedBy boundedBy in m_LODBoundedBy)
                {
                    // For each bounded-by surface, all four slots are visited, both for the
                    // surface geometry and for each of its openings.
                    for (int ii = 0; ii < 4; ii++)
                    {
                        if (boundedBy.LodXObject[ii] != null)
                        {
                            boundedBy.LodXObject[ii].FillAppearanceMember(provider, texDict, matDict, tmp_app);
                        }

                        if (boundedBy.LodXOpenings[ii] != null)
                        {
                            foreach (LodXObject lodXObject in boundedBy.LodXOpenings[ii])
                            {
                                lodXObject.FillAppearanceMember(provider, texDict, matDict, tmp_app);
                            }
                        }
                    }
                }
            }

            foreach (LodXObject loddy in m_LODXObject)
            {
                if (loddy != null)
                {
                    loddy.FillAppearanceMember(provider, texDict, matDict, tmp_app);
                }
            }

            if (this.ImplicitGeometry != null)
            {
                uint ii = 0;
                foreach (ImplicitGeometry implGeom in ImplicitGeometry)
                {
                    if (implGeom != null)
                    {
                        ii++;
                        // Implicit geometry is resolved through the pool by its xlink against the
                        // model; a reference that yields no object is skipped.
                        LodXObject tmp_lod = ImplicitGeometryPool.GetLodXObject(model, implGeom.ImplicitXLink);
                        if (tmp_lod != null)
                        {
                            tmp_lod.FillAppearanceMember(provider, texDict, matDict, tmp_app);
                        }
                    }
                }
            }

            foreach (AppearanceMember tmp in tmp_app)
            {
                if (tmp != null)
                {
                    // Members without surface data are dropped; the list is created only when one
                    // qualifies, so AppearanceMember stays null otherwise. Calling this again
                    // appends more members rather than replacing them.
                    if (tmp.SurfaceDataMembers.Count > 0)
                    {
                        if (m_AppearanceMember == null)
                        {
                            m_AppearanceMember = new List<AppearanceMember>();
                        }
                        m_AppearanceMember.Add(tmp);
                    }
                }
            }
        }
    }
}
