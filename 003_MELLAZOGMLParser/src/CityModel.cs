/*
 * Holds the root of a parsed city model: its name, description, namespaces, level-of-detail flags,
 * appearance themes and the city objects read so far. When a chunk receiver is set,
 * AddToCityObjects hands objects over in chunks through FlushCityObjects, which fills appearances
 * first and then empties the list. Serialize writes the model back as XML from the saved
 * surrounding text.
 */
using System.Collections.Generic;
using System.IO;

namespace MELLAZO.GMLParser
{
    public class CityModel : SimpleGMLObject
    {
        #region Attributes
        /// <summary>
        /// Five level-of-detail flags, indexed 0 to 4. All start as false.
        /// </summary>
        protected readonly bool[] m_LOD;
        
        public bool[] LOD { get { return m_LOD; } }

        protected string m_sDescription, m_sName;

        internal string m_sNamespaces;

        /// <summary>
        /// When a receiver is set, this holds only the current chunk. Flushed objects are removed
        /// from it.
        /// </summary>
        protected List<CityObjectMember> m_CityObjects;
        internal List<AppearanceMember> m_AppearanceMembers;

        /// <summary>
        /// The distinct appearance theme names, filled by AppearanceMemberHandler.
        /// </summary>
        internal readonly List<string> m_AppearanceThemes;

        public List<string> AppearanceThemes { get { return m_AppearanceThemes; } }

        protected readonly IGMLParserChunkReceiver m_ParserChunkReceiver;
        internal readonly IAppearanceDataProvider m_AppearanceDataProvider;

        #region Public Properties

        protected readonly List<string> m_SrsNames;

        public string Name
        {
            set { this.m_sName = value; }
            get { return this.m_sName; }
        }
        public string Description
        {
            set { this.m_sDescription = value; }
            get { return this.m_sDescription; }
        }
        public string Namespaces
        {
            get { return this.m_sNamespaces; }
        }
        public List<CityObjectMember> CityObjects
        {
            get { return this.m_CityObjects; }
        }
        public List<AppearanceMember> AppearanceMembers
        {
            get { return this.m_AppearanceMembers; }
        }
        public List<string> SrsNames
        {
            get { return m_SrsNames; }
        }
        #endregion



        #endregion

        public CityModel(IGMLParserChunkReceiver parserChunkReceiver, IAppearanceDataProvider appearanceDataProvider, SimpleGMLObject parent, string qname, Org.System.Xml.Sax.IAttributes attrs, bool bHasSimpleObjects)
            : base(parent, qname, attrs, bHasSimpleObjects)
        {
            m_ParserChunkReceiver = parserChunkReceiver;
            m_AppearanceDataProvider = appearanceDataProvider;
            this.m_CityObjects = new List<CityObjectMember>();
            this.m_AppearanceThemes = new List<string>();
            m_SrsNames = new List<string>();
            m_LOD = new bool[5];
            for (int i = 0; i < m_LOD.Length; i++)
            {
                m_LOD[i] = false;
            }
        }
        /// <summary>
        /// Without a receiver, no flush happens and every object stays in the list.
        /// </summary>
        internal void AddToCityObjects(CityObjectMember obj)
        {
            if (m_ParserChunkReceiver != null)
            {
                if (CityObjects.Count > 0)
                {
                    bool bFlush = false;
                    // The check is for reaching the chunk size, so with a chunk size of 100 the flush happens
                    // when the 101st object arrives.
                    if (CityObjects.Count >= m_ParserChunkReceiver.CityObjectMemberChunkSize)
                    {
                        bFlush = true;
                    }
                    else if (m_ParserChunkReceiver.FlushOnReliefFeature &&
                        CityObjects[CityObjects.Count - 1] is ReliefFeature)
                    {
                        bFlush = true;
                    }
                    if (bFlush)
                    {
                        // A flush waits while some implicit geometry instances still lack mapped
                        // prototypes. The list can then grow past the chunk size until a later
                        // call succeeds.
                        if (!ImplicitGeometryPool.AllInstancesHaveMappedPrototypes(this))
                        {
                            bFlush = false;
                        }
                    }
                    if (bFlush)
                    {
                        FlushCityObjects();
                    }
                }
            }
            CityObjects.Add(obj);
        }
        /// <summary>
        /// Requires a receiver. Appearances are filled before handing the chunk over, and the same
        /// list instance is cleared afterward, so a receiver that keeps the reference sees it
        /// emptied.
        /// </summary>
        internal void FlushCityObjects()
        {
            if (m_AppearanceDataProvider != null)
            {
                foreach (var item in CityObjects)
                {
                    if (item is Generic3DObject)
                    {
                        ((Generic3DObject)item).FillAppearanceMember(this, m_AppearanceDataProvider);
                    }
                }
            }
            m_ParserChunkReceiver.OnCityObjectMemberChunkParsed(this, CityObjects);
            CityObjects.Clear();
        }
        /// <summary>
        /// Requires HasSimpleObjects. Writes the XML declaration, the root tag with namespaces and
        /// attributes, PreObjects, each remaining city object, PostObjects and the closing tag.
        /// </summary>
        public override void Serialize(TextWriter write)
        {
            //Serialize this object
            if (!HasSimpleObjects)
            {
                throw new GMLParserException("Object can not be serialized. There are no objects saved");
            }
            write.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
            write.Write("<" + QName);
            write.Write(" " + m_sNamespaces);
            if (Attributes != null)
            {
                write.Write(" " + Attributes);
            }
            write.Write(">\n");
            //Write preObjects
            write.Write(PreObjects);

            //Do Serialize
            foreach (var item in CityObjects)
            {
                item.Serialize(write);
            }
            //Write PostObjects
            if (PostObjects != null)
            {
                write.Write(PostObjects);
            }
            write.Write("</" + QName + ">\n");
        }
    }
}
