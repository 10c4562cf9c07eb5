/*
 * Parses the content of a city object group. Each groupMember element becomes a GroupMember added
 * to the group, and a 3D object type listed in Generic3DObjectHandler.Implemented3DObjects inside
 * it is parsed by one reused Generic3DObjectHandler with XML saving switched on. After the first
 * groupMember, any other element is skipped, with its text, until an end tag with the same
 * qualified name. A warning count keyed by that name is kept in the shared statistics.
 * resetHandler clears this per-group state, so it has to run before each new group.
 */
using MELLAZO.LorvaTo.Interfaces.Import;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    internal class CityObjectGroupHandler : SimpleGMLHandler
    {
        protected readonly Generic3DObjectHandler m_Generic3DObjectHandler;
        protected bool m_bIgnoring;
        protected bool m_bSeenGroupMember;
        protected GroupMember m_curGroupMember;
        protected string m_IgnoredQName;
        protected readonly GMLStatistics m_GMLStatistics;

        public CityObjectGroupHandler(GMLStatistics GMLStatistics, CityModel model, IGMLParserChunkReceiver receiver, IMetaDataReceiver metaReceiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
                :
                        base(model, receiver, switcher, bSaveOtherTags)
        {
            m_GMLStatistics = GMLStatistics;
            m_Generic3DObjectHandler = new Generic3DObjectHandler(GMLStatistics, model, receiver, metaReceiver, switcher, bSaveOtherTags);
            // A placeholder until a real group is set through resetHandler or the CityObjectGroup
            // setter; while it is in place the CityObjectGroup getter returns null.
            m_curObject = new AbstractGMLDummy(m_Model, "CityObjectGroup", null, bSaveOtherTags);
        }

        public CityObjectGroup CityObjectGroup
        {
            get { return m_curObject as CityObjectGroup; }
            set { m_curObject = value; }
        }

        public override void resetHandler(SimpleGMLHandler newParent, SimpleGMLObject newObject, string qNameForEnd)
        {
            // Clears the per-group flags so ignoring or a current member from the previous group
            // cannot carry over.
            m_bSeenGroupMember = false;
            m_bIgnoring = false;
            m_IgnoredQName = null;
            m_curGroupMember = null;
            base.resetHandler(newParent, newObject, qNameForEnd);
        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, IAttributes attrs)
        {
            switch (localname)
            {
                case "groupMember":
                {
                    m_bSeenGroupMember = true;
                    // The content before the first groupMember is saved only once, while
                    // PreObjects is still null.
                    if (m_curObject.PreObjects == null)
                    {
                        SaveCurrentPreObjects();
                    }

                    var tmpGroupMember = new GroupMember(curObject, qname, attrs, m_bSaveOtherTags);
                    m_curGroupMember = tmpGroupMember;
                    // Requires the current object to be a CityObjectGroup, since the getter yields
                    // null otherwise.
                    CityObjectGroup.GroupMember.Add(tmpGroupMember);
                    return this;
                }
                default:
                {
                    // A 3D object is attached to the latest groupMember, so it needs a groupMember
                    // start before it for m_curGroupMember to be set.
                    if (Generic3DObjectHandler.Implemented3DObjects.Contains(localname))
                    {
                        var Generic3DObj = new Generic3DObject(m_curObject, qname, attrs, m_bSaveOtherTags);
                        m_curGroupMember.m_GMLObject = Generic3DObj;
                        m_Generic3DObjectHandler.resetHandler(this, Generic3DObj, qname);

                        // Saving is switched on for the 3D object and switched off again when its
                        // groupMember closes.
                        m_Switcher.SaveXML(true);
                        return m_Generic3DObjectHandler;
                    }

                    if (m_bSeenGroupMember)
                    {
                        if (!m_bIgnoring)
                        {
                            // The first ignored element named "bldg:Foo" adds the key with count
                            // 1, and each later one raises it, so two such elements give a count
                            // of 2.
                            string key = "Warning: groupMember \"" + qname + "\" was ignored";
                            if (!m_GMLStatistics.Warnings.ContainsKey(key))
                            {
                                m_GMLStatistics.Warnings.Add(key, 1);
                            }
                            else
                            {
                                m_GMLStatistics.Warnings[key]++;
                            }
                            // Only the outer ignored element's name is recorded; nested elements
                            // under it are skipped without new warnings.
                            m_IgnoredQName = qname;
                        }
                        m_bIgnoring = true;
                        return this;
                    }
                    return base.StartElement(uri, localname, qname, attrs);
                }
            }
        }

        public override bool EndElement(string uri, string localname, string qname)
        {
            // While skipping, end tags are consumed here and never reach the base class, including
            // the matching end tag that stops the skipping.
            if (m_bIgnoring && m_bSeenGroupMember)
            {
                if (qname == m_IgnoredQName)
                {
                    m_bIgnoring = false;
                    m_IgnoredQName = null;
                }
                return false;
            }
            if (localname == "groupMember")
            {
                m_Switcher.SaveXML(false);
            }
            return base.EndElement(uri, localname, qname);
        }

        public override void Characters(char[] chars, int start, int length)
        {
            // Text is dropped only while skipping after a groupMember; otherwise it goes to the
            // base class.
            if (!m_bIgnoring || !m_bSeenGroupMember)
            {
                base.Characters(chars, start, length);
            }
        }
    }
}
